/*
 * Declares callback signatures for jump angle input and for stroke input with length and time.
 */
using UnityEngine;
using LongjumpEvent;

namespace LongjumpEvent
{
	public delegate void NewJumpInputEventHandler(float angleOfJump);
	public delegate void NewStrokeInputEventHandler(float length, float time);
}
