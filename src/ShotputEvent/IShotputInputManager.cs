/*
 * Shotput input contract: spin gestures move through SpinInputPhase values, each change announced
 * by SpinInputPhaseChanged, and throw-start and swipe inputs are raised as events. The manager
 * exposes spin validity, speed, finger angle and the release point.
 */
using UnityEngine;
using Common.InGame;

namespace ShotputEvent
{
	public delegate void ThrowStartInputEventHandler();
	public delegate void SpinInputPhaseChangedEventHandler(SpinInputPhase phase);

	public enum SpinInputPhase
	{
		MoveToStart,
		Phase1,
		Phase2,
		Phase3,
		PreThrow, 
		Valid,
		TooFar
	}

	public interface IShotputInputManager
	{
		event NewSwipeInputEventHandler NewSwipeInput;
		event ThrowStartInputEventHandler ThrowStartInput;
		event SpinInputPhaseChangedEventHandler SpinInputPhaseChanged;

		SpinInputPhase SpinPhase{get;set;}
		bool SpinIsValid{get;}
		float SpinSpeed{get;}
		float FingerSpinAngle{get;}
		Vector2 FingerThrowReleasePoint{get;}

		float GetAngleBetweenPhaseChangeAndReleasePoint(Vector2 point);
	}
}
