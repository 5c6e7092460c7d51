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

	/// <summary>
	/// The pole vault input manager, looked up on the object tagged Managers; it hands strokes,
	/// swipes and jumps straight to the player manager.
	/// </summary>
	public interface IPolevaultInputManager
	{
	}
}
