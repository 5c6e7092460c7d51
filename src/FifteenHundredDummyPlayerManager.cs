/*
 * Shows the other Wi‑Fi player's runner as a dummy model. When the game enters Selection it
 * replaces the opposing character model under this transform (the server builds PlayerTwo, the
 * client PlayerOne), and on PreGame it removes both dummy models by name. During InGame, each
 * MyUpdate copies the path timer from the network interpolation. Depending on PlayerState, it then
 * advances the animation and places the model on that state's footpath curve. Setting PlayerState
 * to a new value raises PlayerStateChanged.
 */
using FifteenHundredEvent;
using System;
using UnityEngine;

public class FifteenHundredDummyPlayerManager : ManagerBase 
{
	private CharacterFactory characterFactory;

	private Common.InGameInterfaces.IGameManager gameManager;
	private IFifteenHundredFootpathManager footpathManager;
	private FifteenHundredNetworkManager networkManager;
	private NetworkInterpolationBase networkInterp;

	private FifteenHundredAnimationManager animationManager;

	private PlayerModel playerModel;

	/// <summary>
	/// Taken at the end of Awake, after any server shift, and restored by ResetPlayer.
	/// </summary>
	private Vector3 startingPosition;

	private Vector3 nextPosition = Vector3.zero;
	private Transform centreOfArenaObject;

	private float raceTime;

	public event PlayerStateChangedEventHandler PlayerStateChanged;

	private PlayerStateEnum playerState;
	public Transform PlayerTransform
	{
		get
		{
			return transform;
		}
	}

	public Transform ActualPlayerModel
	{
		get
		{
			// Transform of the PlayerModel that CreateCharaacter adds to the "Bip01 Footsteps01"
			// bone; MyUpdate steers by its up axis.
			return playerModel.transform;
		}
	}

	public float RaceTime {
		get {
			return raceTime;
		}
		set {
			raceTime = value;
		}
	}

	public string RaceAttemptString
	{
		get
		{
			// Two decimals plus a seconds suffix, e.g. a RaceTime of 63.5 reads "63.50s".
			return string.Format("{0:0.00}s", RaceTime);
		}
	}

	void Start () 
	{
	}

	void Awake()
	{
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		footpathManager = SingletonManager.GetFifteenHundredFootpathManager();
		gameManager.GameStateChanged += OnGameStateChanged;
		centreOfArenaObject = GameObject.Find ("CentreOfArenaObject").transform;
		
		
		GameModeSingleton.Instance.CurrentEvent = EventEnum.FifteenHundred;
		
		PausedStateChanged += new PausedStateChangedEventHandler(OnPauseStateChanged);
		
		characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
		
		PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);

		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			networkManager = SingletonManager.GetFifteenHundredNetworkManager();
			networkInterp = Common.InGame.CommonSingletonManager.GetNetworkInterpolationBase();
			
			if(gameManager.IsServer)
			{
				// The server's dummy is moved 2 units along world x before startingPosition is
				// taken, so resets keep the shift.
				transform.position += new Vector3(2f, 0, 0);
			}
			
		}

		startingPosition = transform.position;

	}

	private void OnPauseStateChanged(bool paused)
	{
	}

	public Vector3 MultiplayerPositionOffset
	{
		get;
		set;
	}

	protected override void MyUpdate () 
	{
		if(gameManager.CurrentGameState != Common.InGame.GameState.InGame)
		{
			return;
		}

		if(PlayerState != PlayerStateEnum.None)
		{
			networkInterp.UpdateValues();
			PlayerPathTimer = networkInterp.PlayerPathTimer;
		}

		switch(PlayerState)
		{
		case PlayerStateEnum.None:
			break;
		case PlayerStateEnum.ReadyToSet:

			break;
		case PlayerStateEnum.WaitingToStart:
			
			break;
		case PlayerStateEnum.StartingToRun:
			animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);

			break;
		case PlayerStateEnum.Running:
			// Past a timer of 1 nothing is updated, so the model stays where it was last placed.
			if(playerPathTimer <= 1)
			{
				// The running animation point is the path timer scaled by 12, e.g. a timer of 0.5
				// gives point 6.
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer * 12);

				nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
				
				if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
				{
					if(gameManager.IsServer)
					{
						// Only the server recomputes the offset, every frame, as a 2‑unit vector
						// from the arena centre toward the curve point; a client keeps the last
						// value set.
						Vector3 heading = nextPosition - centreOfArenaObject.position;
						heading.Normalize();
						MultiplayerPositionOffset = heading * 2f;
					}
				}
				transform.position = nextPosition + MultiplayerPositionOffset;
				
				// A point 0.01 further along the curve gives the direction of travel.
				Vector3 aheadPosition = footpathManager.GetPositionAtTime(PlayerPathTimer + 0.01f, PlayerState);
				
				
				// Vector3.Angle is unsigned, so the sign of the cross product's y picks which way
				// to turn.
				float angleValue = Vector3.Angle(this.ActualPlayerModel.up, aheadPosition - nextPosition);
				
				Vector3 cross = Vector3.Cross(this.ActualPlayerModel.up, aheadPosition - nextPosition);
				
				if(cross.y > 0)
				{
					angleValue = -angleValue;
				}
				
				// The turn is relative and about world up, so each frame corrects the heading
				// toward the travel direction rather than setting it outright.
				transform.Rotate(Vector3.up, -(angleValue));
			}
			break;
		case PlayerStateEnum.CrossLine:
			if(playerPathTimer <= 1)
			{
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
				nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
				// CrossLine reuses the offset left from Running and does not rotate the model.
				transform.position = nextPosition + MultiplayerPositionOffset;
			}
			break;
		case PlayerStateEnum.SlowDown:
			if(playerPathTimer <= 1)
			{
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
			}
			break;
		case PlayerStateEnum.Win:
		
			break;
		case PlayerStateEnum.Lose:
			
			break;
		}
	}

	public PlayerStateEnum PlayerState 
	{
		get
		{
			return playerState;
		}
		set
		{
			if(playerState != value)
			{
				playerState = value;
				if(PlayerStateChanged != null)
				{
					PlayerStateChanged(playerState);
				}
			}
		}
	}

	private float playerPathTimer;
	public float PlayerPathTimer 
	{
		get
		{
			return playerPathTimer;
		}
		set
		{
			playerPathTimer = value;
		}
	}
	
	protected void OnGameStateChanged(Common.InGame.GameState gameState)
	{
		switch(gameState)
		{
		case Common.InGame.GameState.None:
			break;
		case Common.InGame.GameState.PreGame:
			// Names must match the ones CreateCharaacter gives, e.g. "PlayerTwoDummy".
			DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString() + "Dummy");
			DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString() + "Dummy");
			break;
			
		case Common.InGame.GameState.Selection:
			
			ResetPlayer();
			break;
		case Common.InGame.GameState.InGame:
			break;
		case Common.InGame.GameState.PostGame:
			break;
		}
	}

	private float startingTimer;
	public float StartingTimer 
	{
		get
		{
			return startingTimer;
		}
		set
		{
			startingTimer = value;
		}
	}

	private void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
	}


	/// <summary>
	/// Does work only in Wi‑Fi multiplayer; each side builds the model of the opposite player, the
	/// server PlayerTwo and the client PlayerOne, destroying any model with that name before
	/// creating the new one.
	/// </summary>
	private void ResetPlayer()
	{
		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			if(gameManager.IsServer)
			{
				DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString() + "Dummy");
				CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);
			}
			else
			{
				DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString() + "Dummy");
				CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
			}
			// Puts the dummy back at its starting point with zeroed timer and race time;
			// ResetToIdle runs on the animation manager of the model just created.
			transform.position = startingPosition;
			PlayerPathTimer = 0;
			RaceTime = 0;
			animationManager.ResetToIdle();
		}
	}

	private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats)
	{
		
		PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);
		
		GameObject characterModel = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
		
		
		characterModel.name = currentPlayerEnum.ToString() + "Dummy";
		
		// Parented with zero local position and a 180° yaw, the model follows this transform as
		// MyUpdate moves and rotates it.
		characterModel.transform.parent = transform;
		characterModel.transform.localPosition = new Vector3(0, 0, 0);
		characterModel.transform.localRotation = Quaternion.Euler(0, 180, 0);
		
		characterModel.AddComponent(typeof(FifteenHundredAnimationManager));
		
		animationManager = characterModel.GetComponentInChildren(typeof(FifteenHundredAnimationManager)) as FifteenHundredAnimationManager;
		animationManager.IsDummy = true;
		
		animationManager.InitialiseAnimationManager();
		
		// Scans every child transform for the "Bip01 Footsteps01" bone and gives it a PlayerModel;
		// if no such bone exists, playerModel keeps its previous value.
		foreach(Transform childTransform in characterModel.GetComponentsInChildren(typeof(Transform)))
		{
			if(childTransform.name == "Bip01 Footsteps01")
			{
				childTransform.gameObject.AddComponent(typeof(PlayerModel));
				playerModel = characterModel.GetComponentInChildren(typeof(PlayerModel)) as PlayerModel;
				break;
			}
		}
		
	}

	private void DestroyCharacter(string characterName)
	{
		
		GameObject character = GameObject.Find(characterName);
		
		if(character != null)
		{
			(character.GetComponentInChildren(typeof(FifteenHundredAnimationManager)) as FifteenHundredAnimationManager).CleanUpForDestruction();
		}
		
		UnityEngine.Object.Destroy(character);
	}

	public float GetAttempt()
	{
		return RaceTime;
	}

	public bool StartingAnimationsFinished
	{
		get
		{
			// Reads false until CreateCharaacter has built a model.
			if(animationManager != null)
			{
				return animationManager.StartingAnimationsFinished;
			}
			return false;
		}
	}
}
