/*
 * Contracts that the game's managers are written against. Shared interfaces cover game flow,
 * scoring, GUI sprites, networking, equipment and sound. Per-event namespaces follow, each with
 * its own delegates, network message kinds, state enums and manager interfaces. Last come the
 * Bezier interfaces that the positionable curve managers extend. Changes are published as C#
 * events, so listeners subscribe instead of polling. Most event namespaces number their own
 * PlayerStateEnum differently, and the file-level using of Common.InGame makes the shared swipe
 * delegate visible in all of them.
 */
using UnityEngine;
using System.Collections.Generic;
using Common.InGame;

namespace Common.InGameInterfaces
{
	// Game Interfaces
	
	public interface IGameManager
	{	
		/// <summary>
		/// Typed with GameStateChangedEventHandler, so subscribers are handed a GameState value
		/// instead of having to read CurrentGameState themselves.
		/// </summary>
		event GameStateChangedEventHandler GameStateChanged;
		/// <summary>
		/// Has a setter, so the server or client role can be assigned from outside the game
		/// manager.
		/// </summary>
		bool IsServer{ get; set; }
		GameState CurrentGameState { get; }
		/// <summary>
		/// Read-only here: nothing holding only this interface can change which player is current.
		/// </summary>
		CurrentPlayerEnum CurrentPlayer { get; }

		/// <summary>
		/// One bool covers both directions, so pausing and resuming go through the same call.
		/// </summary>
		void ChangePauseStatus(bool pause);
		/// <summary>
		/// Exposed with a setter as well as a getter, so code outside the game manager can raise or
		/// clear this flag.
		/// </summary>
		bool GameInSaveableState { get; set; }
		void TransitionGameState();
		/// <summary>
		/// Read-only, so callers can observe the flag but cannot reset it through this interface.
		/// </summary>
		bool JustChangedState { get; }
		/// <summary>
		/// Two separate routes to the main menu are offered, so callers choose between
		/// ReturnToMainMenu and JustLoadMainMenu explicitly.
		/// </summary>
		void ReturnToMainMenu();
		void JustLoadMainMenu();
		void SaveGameState();

		/// <summary>
		/// Takes no touch data; the call itself is the whole signal.
		/// </summary>
		void NewSingleTouchInput();

		/// <summary>
		/// Two independent ready flags, one named for each side. Both are settable, so the code
		/// that handles incoming messages can raise the remote flag.
		/// </summary>
		bool NetworkHimReadyToContinue { get; set; }
		bool NetworkMeReadyToContinue { get; set; }
		/// <summary>
		/// The same method is also declared on INetworkManager, so each interface's implementation
		/// must provide it separately.
		/// </summary>
		void SendPlayerReadyToContinueMessage();
	}
	
	/// <summary>
	/// Attempts are stored in two shapes: keyed by player and attempt number for multi-attempt
	/// results, or one float per player for single results. Running totals are kept per player.
	/// </summary>
	public interface IScoreManager
	{
		/// <summary>
		/// The attemptNumber parameter becomes the inner key of AttemptsDictionaryMulti for the
		/// given player.
		/// </summary>
		void RegisterNewAttemptMulti(int attemptNumber, ValueSuccessAttempt attempt, CurrentPlayerEnum player);
		/// <summary>
		/// Takes a bare float per player, the same value type that AttemptsDictionarySingle holds.
		/// </summary>
		void RegisterNewAttemptSingle(float attempt, CurrentPlayerEnum player);		
		string GetAttemptString(CurrentPlayerEnum player);
		/// <summary>
		/// The outer key is the player and the inner key the attempt number. For example,
		/// PlayerTwo's attempt passed with attemptNumber 3 sits at [PlayerTwo][3].
		/// </summary>
		Dictionary<CurrentPlayerEnum, Dictionary<int, ValueSuccessAttempt>>AttemptsDictionaryMulti { get; set; }
		/// <summary>
		/// Holds one float per player, so this shape has no separate slot for a second attempt by
		/// the same player.
		/// </summary>
		Dictionary<CurrentPlayerEnum, float>AttemptsDictionarySingle { get; set; }
		float GetHighestHeightForHeat( CurrentPlayerEnum player );
		/// <summary>
		/// Totals are two separate ints instead of a dictionary keyed by CurrentPlayerEnum like the
		/// attempt stores.
		/// </summary>
		int PlayerOneScoreTotal { get; set; }
		int PlayerTwoScoreTotal { get; set; }		
	}
	
	public interface IGuiSpriteUiManager
	{
		/// <summary>
		/// Parameterless event: subscribers learn only that loading happened, not which sprite was
		/// loaded.
		/// </summary>
		event GuiSpriteLoadedEventHandler GuiSpriteLoaded;		
	}
	
	// Network interface
	public interface INetworkManager
	{
		/// <summary>
		/// Receive-side calls that pair with the Send methods below. ReadyToContinue has a bare
		/// process call, while a game-state transition arrives as a string part.
		/// </summary>
		void ProcessReadyToContinueMessage();
		/// <summary>
		/// Takes a string fragment, unlike its sending counterpart SendTransitionGameStateMessage,
		/// which takes the GameState enum.
		/// </summary>
		void ProcessTransitionGameStateMessage(string messagePart);
		
		void SendTransitionGameStateMessage(GameState gameState);
		void SendDebugMessage(string message);
		void SendPlayerReadyToContinueMessage();
		void SendMoveToNextEventMessage();
		/// <summary>
		/// One bool parameter, named connect, selects the direction, so connecting and its opposite
		/// share this single method.
		/// </summary>
		void ManageNetworkEvents(bool connect);
	}
	
	// Equipment
	public enum BarState
	{
		/// <summary>
		/// None is 0, so a BarState field left at its default reads as neither succeeded nor
		/// failed.
		/// </summary>
		None = 0,
		Succeed = 1,
		Fail = 2
	}
	
	public interface IEquipment
	{
		/// <summary>
		/// Three separate position calls, so callers pick HardResetPosition or ResetPosition
		/// explicitly.
		/// </summary>
		void HardResetPosition();
		void ResetPosition();
		void SetNewPosition();
	}
	
	public interface IEquipmentManager
	{
		/// <summary>
		/// Settable, so code other than the equipment manager can set or clear whether the bar was
		/// touched.
		/// </summary>
		bool BarHasBeenTouchedByPlayer { get; set; }
		/// <summary>
		/// Bar pose as a Vector3 and Quaternion, the same pair that
		/// NetworkUpdateBarPositionRotation takes in.
		/// </summary>
		Vector3 BarPosition { get; }
		Quaternion BarRotation { get; }
		// Highjump barbar
		bool HasBarFallenOff();
		/// <summary>
		/// Read-only, so the height changes only through the MoveBar overloads or the
		/// implementation.
		/// </summary>
		float CurrentBarHeight{ get; }
		void LockBarPosition();
		/// <summary>
		/// Relative form: a direction flag plus a count. This contrasts with the overload below,
		/// which takes an absolute final position.
		/// </summary>
		void MoveBar(bool up, int number);
		void MoveBar(float finalPosition);
		/// <summary>
		/// Takes a position and rotation together, so both parts of the bar's pose are supplied in
		/// one call.
		/// </summary>
		void NetworkUpdateBarPositionRotation(Vector3 newPosition, Quaternion newRotation);
	}
	
	// Sound
	public interface ISoundManager
	{
		/// <summary>
		/// Base sound contract. IHighjumpSoundManager extends it, so a high-jump sound manager must
		/// also provide PlayClickSound.
		/// </summary>
		void PlayClickSound();
	}
}
	
	
	
#region 1. Discus

namespace DiscusEvent
{
	/// <summary>
	/// Discus delegates. The state and phase handlers carry this namespace's PlayerStateEnum and
	/// SpinInputPhase values.
	/// </summary>
	public delegate void DiscusHasLandedEventHandler();
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);
	public delegate void SpinInputPhaseChangedEventHandler(SpinInputPhase phase);
	public delegate void ThrowStartInputEventHandler();
	
	/// <summary>
	/// Numbering differs from the running events' message enums: UpdatePlayerPathTimer is 1 here
	/// but 0 there. A raw int is only meaningful together with its event.
	/// </summary>
	public enum DiscusNetworkMessageType
	{
		NewReleaseMessage = 0,
		UpdatePlayerPathTimer = 1,
		PlayerStateChanged = 2,
		RegisterNewAttempt = 3
	}
	
	/// <summary>
	/// Numbered from None 0 to Finished 10. None at 0 is the default for a field that was never
	/// assigned.
	/// </summary>
	public enum PlayerStateEnum
	{
		None = 0,
		Waiting = 1,
		Spinning = 2,
		Throwing = 3,
		AfterThrow = 4,
		AfterLand = 5,
		ThrowSuccess = 6,
		ThrowFailure = 7,
		ThrowEarly = 8,
		ThrowLate = 9,
		Finished = 10
	}
	
	/// <summary>
	/// Numbered from MoveToStart 0 through Throw 5, with TooFar placed last at 6.
	/// </summary>
	public enum SpinInputPhase
	{
		MoveToStart = 0,
		Phase1 = 1,
		Phase2 = 2,
		Phase3 = 3,
		PreThrow = 4,
		Throw = 5,
		TooFar = 6
	}
	
	/// <summary>
	/// None at 0 is the default, so a freshly created result reads as no result instead of Success.
	/// </summary>
	public enum ThrowResult
	{
		None = 0,
		Success = 1,
		Foul = 2,
		Early = 3,
		Late = 4
	}
	
	public interface IDiscusInputManager
	{
		/// <summary>
		/// NewSwipeInputEventHandler comes from Common.InGame through the file-level using; the
		/// other two delegates come from this namespace.
		/// </summary>
		event NewSwipeInputEventHandler NewSwipeInput;
		event ThrowStartInputEventHandler ThrowStartInput;
		event SpinInputPhaseChangedEventHandler SpinInputPhaseChanged;
		
		/// <summary>
		/// Settable from outside the input manager; SpinInputPhaseChanged is the event that reports
		/// phase changes.
		/// </summary>
		SpinInputPhase SpinPhase { get; set; }		
		bool SpinIsValid { get; }
		float SpinSpeed { get; }
		float FingerSpinAngle { get; }
		Vector2 FingerThrowReleasePoint { get; }
		
		/// <summary>
		/// Takes a Vector2, the same type as FingerThrowReleasePoint, and returns a float angle.
		/// </summary>
		float GetAngleBetweenPhaseChangeAndReleasePoint( Vector2 point );
	}
	
	public interface IDiscusPlayerManager
	{
		event PlayerStateChangedEventHandler PlayerStateChanged;
		
		PlayerStateEnum PlayerState { get; set; }
		Transform PlayerTransform { get; }
		Transform ActualPlayerModel { get; }
		Transform DiscusCurrentPosition { get; }
		Vector3 SpinningDiscusPosition { get; }
		Vector3 ActualPlayerModelLerped { get; }
		bool DiscusHasBeenReleased { get; }		
		float DistanceAttempt { get; set; }
		string DistanceAttemptString { get; }
		float PlayerPathTimer { get; }
		ThrowResult CurrentThrowResult { get; set; }
		
		/// <summary>
		/// Scoring goes out as a ValueSuccessAttempt here, the type
		/// IScoreManager.RegisterNewAttemptMulti accepts.
		/// </summary>
		ValueSuccessAttempt GetAttempt();
		/// <summary>
		/// There are two replacement paths. The normal one takes an angle and a factor; the
		/// early-throw one takes only a factor.
		/// </summary>
		void ReplaceDiscusWithReal( float throwAngle, float throwFactor);
		void ReplaceDiscusWithRealEarlyThrow( float throwFactor);		
	}
	
	public interface IDiscusSoundManager
	{
		/// <summary>
		/// Takes a curve time point plus the discus state, so the same time point can be treated
		/// differently in different states.
		/// </summary>
		void UpdateCurvesounds( float timePoint, PlayerStateEnum playerState );		
		void PlayDiscusLandedSound();
		void PlaySpinFingerClick();
	}
}
	
#endregion
	
#region 2. 100m dash

namespace HundredMetresEvent
{
	/// <summary>
	/// Stroke delegate carrying a length and a time as two floats.
	/// </summary>
	public delegate void NewStrokeInputEventHandler(float length, float time);
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);
	
	/// <summary>
	/// The 100 m, 1500 m, 400 m and hurdles message enums share the same four members with the same
	/// values. UpdatePlayerPathTimer is 0 and FinishedInGame is 3 in each.
	/// </summary>
	public enum HundredMetresNetworkMessageType
	{
		UpdatePlayerPathTimer = 0,
		PlayerStateChanged = 1,
		RegisterNewAttempt = 2,
		FinishedInGame = 3
	}
	
	/// <summary>
	/// ReadyToSet is 1 and WaitingToStart is 2 here and in hurdles, but the 1500 m and 400 m enums
	/// swap them. These values are therefore not interchangeable across events.
	/// </summary>
	public enum PlayerStateEnum
	{
		None = 0,
		ReadyToSet = 1,
		WaitingToStart = 2,
		StartingToRun = 3,
		Running = 4,
		CrossLine = 5,
		SlowDown = 6,
		Win = 7,
		Lose = 8
	}
	
	public interface IHundredMetresInputManager
	{
		event NewSwipeInputEventHandler NewSwipeInput;		
		event NewStrokeInputEventHandler NewStrokeInput;
	}
	
	public interface IHundredMetresPlayerManager
	{
		event PlayerStateChangedEventHandler PlayerStateChanged;
		
		PlayerStateEnum PlayerState { get; set; }
		Transform PlayerTransform { get; }
		Transform ActualPlayerModel { get; }		
		float PlayerPathTimer { get; }
		
		/// <summary>
		/// StartingTimer and RaceTime are settable, so race timing can be written from outside the
		/// player manager.
		/// </summary>
		float StartingTimer { get; set; }
		float RaceTime { get; set; }		
		string RaceAttemptString { get; }
		bool StartingAnimationsFinished{ get; }
		
		/// <summary>
		/// Returns a plain float, unlike the field events whose GetAttempt returns
		/// ValueSuccessAttempt. It has the same type as IScoreManager.RegisterNewAttemptSingle's
		/// attempt.
		/// </summary>
		float GetAttempt();
		
		/// <summary>
		/// Two finish flags, one per side by name, both settable. TimeWhenOtherPlayerFinished holds
		/// the other side's finish time.
		/// </summary>
		bool HaveIFinishedEvent {get; set;}
		bool HaveTheyFinishedEvent {get; set;}
		
		float TimeWhenOtherPlayerFinished{get;set;}
		
	}
	
	public interface IHundredMetresSoundManager
	{
		void UpdateCurvesounds( float timePoint, PlayerStateEnum playerState );		
	}
	
	public interface IHundredMetresFootpathManager
	{
		/// <summary>
		/// Takes the state as well as the time, so the same time can map to different positions
		/// depending on state.
		/// </summary>
		Vector3 GetPositionAtTime( float time, PlayerStateEnum state );		
		void Initialise();
		/// <summary>
		/// The moveAll flag chooses between moving the whole curve and moving only part of it. The
		/// matching curve manager offers both MoveFirstWaypoint and MoveAllWaypoint.
		/// </summary>
		void RepositionCurve(Vector3 position, PlayerStateEnum playerStateEnum, bool moveAll);
	}
	
	/// <summary>
	/// Adds positioning calls on top of IBezierCurveManager's sampling, so an implementation must
	/// provide both sets.
	/// </summary>
	public interface IHundredMetresPositionableBezierCurveManager : IBezierCurveManager
	{
		void AdjustHeightOfCurve(float distanceOverBaseJump);
		
		void ResetHeight();

		void ResetRotation();

		void Initialise();
		
		void MoveFirstWaypoint( Vector3 position );

		void MoveAllWaypoint( Vector3 position );
	}
}
	
#endregion
	
#region 3. Long jump

namespace LongjumpEvent
{
	/// <summary>
	/// Input is pushed straight into this player manager through NewSwipeInput, NewJumpInput and
	/// NewStrokeInput methods, not raised through input-manager events as in the running
	/// namespaces.
	/// </summary>
	public interface ILongjumpPlayerManager
	{
		event PlayerStateChangedEventHandler PlayerStateChanged;
		
		PlayerStateEnum PlayerState { get; set; }
		Transform PlayerTransform { get; }
		Transform ActualPlayerModel { get; }		
		float PlayerPathTimer { get; }
		string DistanceAttemptString { get; }
		float DistanceAttempt { get; set; }
		ValueSuccessAttempt GetAttempt();
		Vector3 AnimationPositionOffset{ get; }
		float PlayerScore{ get; }
	
		void NewSwipeInput();
		void NewJumpInput(float angleOfJump);		
		void NewStrokeInput( float distance, float time);
		/// <summary>
		/// Carries the same angle that NewJumpInput takes, plus a value for the jump.
		/// </summary>
		void OnValidJump(float angleOfJump, float valueOfJump);
	}
	
	public interface ILongjumpFootpathManager
	{
		Vector3 GetPositionAtTime( float time, PlayerStateEnum state );		
		void Initialise();
		void ResetHeight();
		void RepositionCurve( Vector3 position, PlayerStateEnum playerStateEnum, bool moveAll );
		/// <summary>
		/// Builds the curve from an angle and a power. Unlike the running footpaths, this footpath
		/// also exposes ResetHeight.
		/// </summary>
		void CreateLongjumpCurve( float angleOfJump, float power );
	}
}
	
#endregion


#region 4. Javelin

namespace JavelinEvent
{
	public delegate void JavelinHasLandedEvent();
	public delegate void NewJumpInputEventHandler(float angleOfJump);
	public delegate void NewStrokeInputEventHandler(float length, float time);
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);
	
	/// <summary>
	/// Same four members and values as DiscusNetworkMessageType, from NewReleaseMessage 0 to
	/// RegisterNewAttempt 3.
	/// </summary>
	public enum JavelinNetworkMessageType
	{
		NewReleaseMessage = 0,
		UpdatePlayerPathTimer = 1,
		PlayerStateChanged = 2,
		RegisterNewAttempt = 3
	}
	
	/// <summary>
	/// Normal is 0, so an unassigned release type reads as Normal. ReplaceWithRealJavelin takes
	/// this value.
	/// </summary>
	public enum JavelinReleaseEnum
	{
		Normal = 0,
		Early = 1,
		Late = 2
	}
	
	/// <summary>
	/// ThrowNormal 5, ThrowLate 6 and ThrowEarly 7 parallel JavelinReleaseEnum, whose order is
	/// Normal 0, Early 1, Late 2. One cannot be cast to the other.
	/// </summary>
	public enum PlayerStateEnum
	{
		None = 0,
		Waiting = 1,
		IdelToReady = 2,
		ReadyLoop = 3,
		RunUp = 4,
		ThrowNormal = 5,
		ThrowLate = 6,
		ThrowEarly = 7,
		WaitingToLand = 8,
		AfterLand = 9,
		ThrowSuccess = 10,
		ThrowFailure = 11
	}
	
	public interface IJavelinPlayerManager
	{
		event PlayerStateChangedEventHandler PlayerStateChanged;	
		
		PlayerStateEnum PlayerState { get; set; }
		Transform PlayerTransform { get; }
		Transform ActualPlayerModel { get; }		
		float PlayerPathTimer { get; }
		
		string DistanceAttemptString { get; }
		float DistanceAttempt { get; set; }
		
		ValueSuccessAttempt GetAttempt();	
		Vector3 AnimationPositionOffset{ get; }		
		float PlayerScore{ get; }
		/// <summary>
		/// JavelinIsReplaced and RealJavelinManager are both settable, so the switch to the real
		/// javelin can be recorded from outside.
		/// </summary>
		bool JavelinIsReplaced { get; set; }
		RealJavelin RealJavelinManager { get; set; }
	
		void NewSwipeInput();
		void NewThrowInput(float angleOfJump);		
		void NewStrokeInput( float distance, float time);
		/// <summary>
		/// Needs the release type plus a throw vector, angle and factor. Discus's replacement takes
		/// no vector.
		/// </summary>
		void ReplaceWithRealJavelin( JavelinEvent.JavelinReleaseEnum releaseType, Vector3 throwVector, float throwAngle, float throwFactor);
	}
	
	/// <summary>
	/// Same positioning calls as the running events' curve managers, but without
	/// AdjustHeightOfCurve.
	/// </summary>
	public interface IJavelinPositionableBezierCurveManager : IBezierCurveManager
	{
		void ResetHeight();

		void ResetRotation();

		void Initialise();
		
		void MoveFirstWaypoint( Vector3 position );

		void MoveAllWaypoint( Vector3 position );

	}
			
	public interface IJavelinSoundManager
	{
		void UpdateCurvesounds( float timePoint, JavelinEvent.PlayerStateEnum playerState );
	}
}
	
#endregion
	
	
#region 5. 1500m

namespace FifteenHundredEvent
{
	/// <summary>
	/// Same delegate shapes as in HundredMetresEvent, declared again so
	/// PlayerStateChangedEventHandler carries this namespace's PlayerStateEnum.
	/// </summary>
	public delegate void NewStrokeInputEventHandler(float length, float time);
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);
	
	public enum FifteenHundredNetworkMessageType
	{
		UpdatePlayerPathTimer = 0,
		PlayerStateChanged = 1,
		RegisterNewAttempt = 2,
		FinishedInGame = 3
	}
	
	public enum PlayerStateEnum
	{
		None = 0,
		WaitingToStart = 1,
		ReadyToSet = 2,
		StartingToRun = 3,
		Running = 4,
		CrossLine = 5,
		SlowDown = 6,
		Win = 7,
		Lose = 8
	}
	
	public interface IFifteenHundredInputManager
	{
		event NewSwipeInputEventHandler NewSwipeInput;
		/// <summary>
		/// Qualified with the namespace, though inside FifteenHundredEvent the short name resolves
		/// to the same delegate.
		/// </summary>
		event FifteenHundredEvent.NewStrokeInputEventHandler NewStrokeInput;
	}
	
	public interface IFifteenHundredPlayerManager
	{
		event FifteenHundredEvent.PlayerStateChangedEventHandler PlayerStateChanged;
		
		FifteenHundredEvent.PlayerStateEnum PlayerState { get; set; }
		Transform PlayerTransform { get; }
		Transform ActualPlayerModel { get; }		
		float PlayerPathTimer { get; }
		
		float StartingTimer { get; set; }
		float RaceTime { get; set; }		
		string RaceAttemptString { get; }
		bool StartingAnimationsFinished{ get; }
		/// <summary>
		/// Returns a float, like the 100 m and 400 m player managers.
		/// </summary>
		float GetAttempt();
		
		bool HaveIFinishedEvent {get; set;}
		bool HaveTheyFinishedEvent {get; set;}
		
		float TimeWhenOtherPlayerFinished{get;set;}
	}
	
	public interface IFifteenHundredSoundManager
	{
		void UpdateCurvesounds( float timePoint, FifteenHundredEvent.PlayerStateEnum playerState );
	}
	
	public interface IFifteenHundredFootpathManager
	{
		Vector3 GetPositionAtTime( float time, FifteenHundredEvent.PlayerStateEnum state );		
		void Initialise();
		/// <summary>
		/// The short PlayerStateEnum resolves to FifteenHundredEvent.PlayerStateEnum, the same type
		/// spelled out on GetPositionAtTime.
		/// </summary>
		void RepositionCurve(Vector3 position, PlayerStateEnum playerStateEnum, bool moveAll);
	}
	
	public interface IFifteenHundredPositionableBezierCurveManager : IBezierCurveManager
	{
		void AdjustHeightOfCurve(float distanceOverBaseJump);
		
		void ResetHeight();

		void ResetRotation();

		void Initialise();
		
		void MoveFirstWaypoint( Vector3 position );

		void MoveAllWaypoint( Vector3 position );
	}
}
#endregion
	
#region 6. 400m

namespace FourHundredEvent
{
	/// <summary>
	/// Declared again here so PlayerStateChangedEventHandler carries FourHundredEvent's own
	/// PlayerStateEnum, with WaitingToStart at 1.
	/// </summary>
	public delegate void NewStrokeInputEventHandler(float length, float time);
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);
	
	public enum FourHundredNetworkMessageType
	{
		UpdatePlayerPathTimer = 0,
		PlayerStateChanged = 1,
		RegisterNewAttempt = 2,
		FinishedInGame = 3
	}
	
	public enum PlayerStateEnum
	{
		None = 0,
		WaitingToStart = 1,
		ReadyToSet = 2,
		StartingToRun = 3,
		Running = 4,
		CrossLine = 5,
		SlowDown = 6,
		Win = 7,
		Lose = 8
	}
	
	public interface IFourHundredInputManager
	{
		event NewSwipeInputEventHandler NewSwipeInput;		
		event FourHundredEvent.NewStrokeInputEventHandler NewStrokeInput;
	}
	
	public interface IFourHundredPlayerManager
	{
		event FourHundredEvent.PlayerStateChangedEventHandler PlayerStateChanged;
		
		FourHundredEvent.PlayerStateEnum PlayerState { get; set; }
		Transform PlayerTransform { get; }
		Transform ActualPlayerModel { get; }		
		float PlayerPathTimer { get; }
		
		float StartingTimer { get; set; }
		float RaceTime { get; set; }		
		string RaceAttemptString { get; }
		bool StartingAnimationsFinished{ get; }
		
		float GetAttempt();
		
		bool HaveIFinishedEvent {get; set;}
		bool HaveTheyFinishedEvent {get; set;}
		
		float TimeWhenOtherPlayerFinished{get;set;}
		
	}
	
	public interface IFourHundredSoundManager
	{
		void UpdateCurvesounds( float timePoint, FourHundredEvent.PlayerStateEnum playerState );		
	}
	
	public interface IFourHundredFootpathManager
	{
		Vector3 GetPositionAtTime( float time, FourHundredEvent.PlayerStateEnum state );		
		void Initialise();
		/// <summary>
		/// PlayerStateEnum here is FourHundredEvent's, matching the fully qualified type on
		/// GetPositionAtTime.
		/// </summary>
		void RepositionCurve(Vector3 position, PlayerStateEnum playerStateEnum, bool moveAll);
	}
	
	public interface IFourHundredPositionableBezierCurveManager : IBezierCurveManager
	{
		void AdjustHeightOfCurve(float distanceOverBaseJump);
		
		void ResetHeight();

		void ResetRotation();

		void Initialise();
		
		void MoveFirstWaypoint( Vector3 position );

		void MoveAllWaypoint( Vector3 position );
	}
}
#endregion
#region 7. Hurdles

namespace HurdlesEvent
{
	public delegate void NewStrokeInputEventHandler(float length, float time);
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);
	
	public enum HurdlesNetworkMessageType
	{
		UpdatePlayerPathTimer = 0,
		PlayerStateChanged = 1,
		RegisterNewAttempt = 2,
		FinishedInGame = 3
	}
	
	/// <summary>
	/// Tracked apart from PlayerStateEnum through PlayerJumpingState, so the two values vary
	/// independently.
	/// </summary>
	public enum PlayerJumpingStateEnum
	{
		Running = 0,
		Jumping = 1
	}
	
	public enum PlayerStateEnum
	{
		None = 0,
		ReadyToSet = 1,
		WaitingToStart = 2,
		StartingToRun = 3,
		Running = 4,
		CrossLine = 5,
		SlowDown = 6,
		Win = 7,
		Lose = 8
	}
	
	public interface IHurdlesInputManager
	{
		event NewSwipeInputEventHandler NewSwipeInput;		
		event HurdlesEvent.NewStrokeInputEventHandler NewStrokeInput;
	}
	
	public interface IHurdlesPlayerManager
	{
		event HurdlesEvent.PlayerStateChangedEventHandler PlayerStateChanged;
		
		HurdlesEvent.PlayerStateEnum PlayerState { get; set; }
		HurdlesEvent.PlayerJumpingStateEnum PlayerJumpingState { get; set; }
		Transform PlayerTransform { get; }
		Transform ActualPlayerModel { get; }		
		float PlayerPathTimer { get; }
		
		float StartingTimer { get; set; }
		float RaceTime { get; set; }		
		string RaceAttemptString { get; }
		bool StartingAnimationsFinished{ get; }
		
		float GetAttempt();
		/// <summary>
		/// Hurdles adds PlayerScore alongside the float from GetAttempt.
		/// </summary>
		float PlayerScore{ get; }
		
		bool HaveIFinishedEvent {get; set;}
		bool HaveTheyFinishedEvent {get; set;}
		
		/// <summary>
		/// Jump input is pushed into the player manager as a parameterless call instead of arriving
		/// through an input-manager event.
		/// </summary>
		void OnNewJumpInput();
		
		float TimeWhenOtherPlayerFinished{get;set;}
		
		/// <summary>
		/// The impact is passed as a single float, with no other detail about the hit.
		/// </summary>
		void OnPlayerHitHurdle( float impactValue );
	}
	
	public interface IHurdlesSoundManager
	{
		void UpdateCurvesounds( float timePoint, HurdlesEvent.PlayerStateEnum playerState );
		/// <summary>
		/// Two parameterless noise calls in addition to UpdateCurvesounds.
		/// </summary>
		void PlayerHurdleHitNoise();
		void PlayPlayerJumpHurdlesNoise();
	}
	
	public interface IHurdlesFootpathManager
	{
		Vector3 GetPositionAtTime( float time, HurdlesEvent.PlayerStateEnum state );		
		void Initialise();
		void RepositionCurve(Vector3 position, PlayerStateEnum playerStateEnum, bool moveAll);
	}
	
	public interface IHurdlesPositionableBezierCurveManager : IBezierCurveManager
	{
		void AdjustHeightOfCurve(float distanceOverBaseJump);
		
		void ResetHeight();

		void ResetRotation();

		void Initialise();
		
		void MoveFirstWaypoint( Vector3 position );

		void MoveAllWaypoint( Vector3 position );
	}
}
	
		
#endregion
#region 8. Highjump

namespace HighjumpEvent
{
	/// <summary>
	/// Carries only a direction flag, like the up parameter of IEquipmentManager.MoveBar(bool,
	/// int).
	/// </summary>
	public delegate void NewHeightInputEventHandler(bool up);
	public delegate void NewJumpInputEventHandler();
	public delegate void NewOKButtonPressEventHandler();
	public delegate void NewStrokeInputEventHandler(float length, float time);
	public delegate void PlayerStateChangedEventHandler(PlayerStateEnum playerState);
	
	/// <summary>
	/// NewJumpInput is 0 here instead of a path-timer message. SendBarHeight and SendBarPosition
	/// are added at 4 and 5.
	/// </summary>
	public enum HighjumpNetworkMessageType
	{
		NewJumpInput = 0,
		UpdatePlayerPathTimer = 1,
		PlayerStateChanged = 2,
		RegisterNewAttempt = 3,
		SendBarHeight = 4,
		SendBarPosition = 5
	}
	
	/// <summary>
	/// Numbered from None 0 to Finished 13; LandSuccess is 10 and LandFailure is 11.
	/// </summary>
	public enum PlayerStateEnum
	{
		None = 0,
		Waiting = 1,
		Starting = 2,
		Running = 3,
		ReadyToJump = 4,
		JumpingUp = 5,
		EarlyJump = 6,
		Flipping = 7,
		Falling = 8,
		Landing = 9,
		LandSuccess = 10,
		LandFailure = 11,
		Crashing = 12,
		Finished = 13
	}
	
	public interface IHighjumpInputManager
	{
		event HighjumpEvent.NewStrokeInputEventHandler NewStrokeInput;
		/// <summary>
		/// Parameterless here, unlike javelin's NewJumpInputEventHandler, which carries an angle.
		/// </summary>
		event HighjumpEvent.NewJumpInputEventHandler NewJumpInput;
		event NewSwipeInputEventHandler NewSwipeInput;
	}
	
	public interface IHighjumpPlayerManager
	{
		event HighjumpEvent.PlayerStateChangedEventHandler PlayerStateChanged;
		
		HighjumpEvent.PlayerStateEnum PlayerState { get; set; }		
		float PlayerPathTimer { get; }
		/// <summary>
		/// Stroke statistics are read-only: one percentage and two averages.
		/// </summary>
		float StrokeLengthPercentage { get; }
		float StrokeSpeedAverage { get; }
		float StrokeIntervalAverage{ get; }
		Transform PlayerTransform { get; }
		
		/// <summary>
		/// Three read-only flags describing the outcome of a jump.
		/// </summary>
		bool HasRunIntoMat { get; }
		bool HasLandedOnMat { get; }
		bool BarHasFallenOff { get; }
		
		float ScoreTotal { get; }
		
		/// <summary>
		/// Takes a position, a direction and a curve-raise distance together, so all three are
		/// supplied in one call.
		/// </summary>
		void SetParametersBeforeNetworkPlayerState( Vector3 newPosition, Vector3 directinWhenRunningModeTransition, float distanceToRaiseCurve );

	}
	
	/// <summary>
	/// Inherits PlayClickSound from ISoundManager, so implementers provide four members in all.
	/// </summary>
	public interface IHighjumpSoundManager : Common.InGameInterfaces.ISoundManager
	{
		void UpdateCurvesounds( float timePoint, HighjumpEvent.PlayerStateEnum playerState );		
		void PlayerBarCollisionSound();
	}
	
	/// <summary>
	/// Unprefixed name, but every method that takes a state takes HighjumpEvent.PlayerStateEnum.
	/// </summary>
	public interface IFootpathManager
	{
		Vector3 GetPositionAtTime( float time, HighjumpEvent.PlayerStateEnum state );		
		void Initialise();
		/// <summary>
		/// Computed from the given position, so the result changes as currentPosition does.
		/// </summary>
		Vector3 GetVectorToCentreOfMat( Vector3 currentPosition );
		void ResetHeight();
		/// <summary>
		/// Takes a direction vector where the running footpaths take a moveAll flag.
		/// </summary>
		void RepositionCurve(Vector3 position, PlayerStateEnum playerStateEnum, Vector3 direction);
		/// <summary>
		/// Takes the state as well as the raise distance, unlike the curve manager's
		/// single-argument AdjustHeightOfCurve.
		/// </summary>
		void AdjustHeightOfCurve(float DistanceToRaiseJumpCurve, PlayerStateEnum playerStateEnum);
	}
	
	public interface IHighjumpPositionableBezierCurveManager : IBezierCurveManager
	{
		void AdjustHeightOfCurve(float distanceOverBaseJump);

		void ResetHeight();

		void ResetRotation();

		void Initialise();
		
		/// <summary>
		/// Takes a direction with the position and has no MoveAllWaypoint, unlike the other
		/// positionable curve managers.
		/// </summary>
		void MoveFirstWaypoint( Vector3 position, Vector3 direction );
	}
}
	
#endregion
	
#region Bezier curve interfaces
/// <summary>
/// A control point reports which side of its waypoint it is on. Side None is 0, the default.
/// </summary>
public interface IBezierControlPoint
{
	BezierControlPointSide Side { get; }
	Vector3 CurrentPosition { get; set; }
}

/// <summary>
/// Each waypoint exposes a left and a right control point as read-only references. Their
/// CurrentPosition can still be set through IBezierControlPoint.
/// </summary>
public interface IBezierWaypoint
{
	IBezierControlPoint LeftPoint { get; }
	IBezierControlPoint RightPoint { get; }
	Vector3 CurrentPosition{ get; set; }
}

public interface IBezierCurveManager
{
	/// <summary>
	/// Base sampling contract that every positionable curve manager interface above extends.
	/// </summary>
	Vector3 GetPositionAtTime( float time );
	/// <summary>
	/// Takes both a distance and a time, so sampling by distance still depends on a time value.
	/// </summary>
	Vector3 GetPositionAtDistance( float distance, float time );
	/// <summary>
	/// Gizmo and control-point drawing flags are read-only, so only the implementation decides
	/// them.
	/// </summary>
	bool DrawGizmos { get; }
	bool DrawControlPoints { get; }
}
#endregion
