using UnityEngine;
using Common.InGame;
using PolevaultEvent;

namespace PolevaultEvent
{
	/// <summary>
	/// Same delegate names as in LongjumpEvent; qualify them when both namespaces are imported.
	/// </summary>
	public delegate void NewJumpInputEventHandler(float angleOfJump);
	public delegate void NewOKButtonPressEventHandler();
	public delegate void NewHeightInputEventHandler(bool up);
	public delegate void NewStrokeInputEventHandler(float length, float time);
}
