using UnityEngine;
using HundredMetresEvent;

namespace HundredMetresEvent
{
	/// <summary>
	/// The 100m camera manager, looked up on the object tagged MainCamera.
	/// </summary>
	public interface IHundredMetresCameraManager
	{
	}
}
