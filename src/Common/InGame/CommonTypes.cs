/*
 * Shared types for the game: two notification delegates, and enums for events, modes, players,
 * skill levels, scrolling, networking and game flow. Every enum member is given an explicit
 * integer, so the numbers stay fixed even if members are reordered. Only GameState and its two
 * delegates sit in the Common.InGame namespace. The rest are global and visible from any
 * namespace.
 */
using UnityEngine;

public delegate void CameraTargetChangedEventHandler(Transform target);
public delegate void GuiSpriteLoadedEventHandler();

public enum BezierControlPointSide
{
	None = 0,
	Left = 1,
	Right = 2
}

public enum CharacterModel
{
	Pectorius = 0,
	Brutus = 1,
	Chick1 = 2,
	Chick2 = 3,
	Grandpa = 4
}

public enum CharacterUse
{
	Selection = 0,
	InGame = 1
}

public enum CurrentPlayerEnum
{
	PlayerOne = 0,
	PlayerTwo = 1
}

public enum EventEnum
{
	Highjump = 0,
	Discus = 1,
	Longjump = 2,
	HundredMetres = 3,
	Javelin = 4,
	FifteenHundred = 5,
	Shotput = 6,
	FourHundredMetres = 7,
	Hurdles = 8,
	Polevault = 9
}

public enum EventType
{
	None = 0,
	MultiAttempt = 1,
	SingleAttempt = 2
}

public enum GameMode
{
	Training = 0,
	SingleEvent = 1,
	Pentathlon = 2
}

public enum NetworkCommonMessageType
{
	TransitionGameState = 0,
	ReadyToContinue = 1,
	DebugMessage = 2,
	MoveToNextEvent = 3
}

/// <summary>
/// Values 0 to 9 match EventEnum member for member (Highjump 0 to HighjumpMessage 0, Polevault 9 to
/// PolevaultMessage 9), and MainMenuMessage is added at 10. So an EventEnum converted to int gives
/// the number of its message type.
/// </summary>
public enum NetworkEventMessageType
{
	HighjumpMessage = 0,
	DiscusMessage = 1,
	LongjumpMessage = 2,
	HundredMetresMessage = 3,
	JavelinMessage = 4,
	FifteenHundredMessage = 5,
	ShotputMessage = 6,
	FourHundredMetresMessage = 7,
	HurdlesMessage = 8,
	PolevaultMessage = 9,
	MainMenuMessage = 10
}

public enum NetworkMessageType
{
	CommonMessage = 0,
	EventSpecificMessage = 1
}

public enum NetworkModeEnum
{
	Server = 0,
	Client = 1
}

public enum PlayerMode
{
	SinglePlayer = 0,
	MultiplayerLocal = 1,
	MultiplayerWifi = 2
}

public enum ScrollAxis
{
	None = 0,
	Horizontal = 1,
	Vertical = 2
}

public enum SkillLevelEnum
{
	Beginnner = 0,
	Athlete = 1,
	Olympian = 2
}

public interface IJavelinCameraManager
{
	bool ReturnBackToPlayer { get; set; }
}

namespace Common.InGame
{
	public delegate void GameStateChangedEventHandler(GameState gameState);
	public delegate void NewSwipeInputEventHandler();

	public enum GameState
	{
		None = 0,
		NewGame = 1,
		LoadGame = 2,
		PreGame = 3,
		Selection = 4,
		Countdown = 5,
		InGame = 6,
		PostGame = 7,
		EventSummary = 8,
		PentathlonSummary = 9,
		LoadingEvent = 10
	}
}
