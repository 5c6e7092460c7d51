/*
 * Represents the remote runner in a Wi-Fi multiplayer race. On Selection it builds the opposite
 * player's character as a child, gives it a dummy FourHundredAnimationManager, and marks its foot
 * bone with a PlayerModel. Each InGame frame it copies the path timer from the network
 * interpolation object, then uses the footpath curves to place and turn itself and scrubs the
 * animation to match. Setting PlayerState raises PlayerStateChanged, and that event drives the
 * child animation manager's clip changes.
 */
using UnityEngine;
using System;

public class FourHundredDummyPlayerManager : ManagerBase
{
	private CharacterFactory characterFactory;
	private Common.InGameInterfaces.IGameManager gameManager;
	private FourHundredEvent.IFourHundredFootpathManager footpathManager;
	private FourHundredNetworkManager networkManager;
	/// <summary>
	/// This is the source of the remote player's path timer, read each InGame frame once the state
	/// leaves None.
	/// </summary>
	private NetworkInterpolationBase networkInterp;

	/// <summary>
	/// Created together with the character in CreateCharaacter. StartingAnimationsFinished reports
	/// false while it is null.
	/// </summary>
	private FourHundredAnimationManager animationManager;

	/// <summary>
	/// This PlayerModel sits on the character's foot bone. ActualPlayerModel exposes its transform,
	/// and the running rotation is measured from its up axis.
	/// </summary>
	private PlayerModel playerModel;

	public event FourHundredEvent.PlayerStateChangedEventHandler PlayerStateChanged;


	/// <summary>
	/// Captured after the server's 2-unit shift, and restored by ResetPlayer.
	/// </summary>
	private Vector3 startingPosition;


	private Vector3 nextPosition = Vector3.zero;
	public Transform PlayerTransform
	{
		get{return transform;}
	}

	public Transform ActualPlayerModel
	{
		get{return playerModel.transform;}
	}

	private Transform centreOfArenaObject;

	private float raceTime;
	public float RaceTime
	{
		get{return raceTime;}
		set{raceTime = value;}
	}	

	public string RaceAttemptString
	{
		get{return string.Format("{0:0.00}s", RaceTime);}
	}

	void Start()
	{		

	}

	void Awake () 
	{
		// Get references
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		footpathManager = FourHundredEvent.SingletonManager.GetFourHundredFootpathManager();
		// Initialise stuff
		gameManager.GameStateChanged += OnGameStateChanged;
		
		centreOfArenaObject = GameObject.Find ("CentreOfArenaObject").transform;
		
		// Waking this object sets the global current event to the 400 m race.
		GameModeSingleton.Instance.CurrentEvent = EventEnum.FourHundredMetres;
		
		PausedStateChanged += OnPauseStateChanged;

		characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;

		PlayerStateChanged += OnPlayerStateChanged;

		if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			networkManager = FourHundredEvent.SingletonManager.GetFourHundredNetworkManager();

			// hack to support interpolation code maintenance
			networkInterp = Common.InGame.CommonSingletonManager.GetNetworkInterpolationBase();


			if(gameManager.IsServer)
			{
				// The server's dummy starts 2 units along +X from where it was placed.
				transform.position += new Vector3(2f, 0f, 0f);
			}
		}

		startingPosition = transform.position;
	}
	
	void OnPauseStateChanged(bool paused)
	{
	}
	
	/// <summary>
	/// Added to the path position in Running and CrossLine. Only the server recomputes it, so on a
	/// client it stays at its default of zero unless set from outside.
	/// </summary>
	public Vector3 MultiplayerPositionOffset
	{
		get; set;
	}
	
	protected override void MyUpdate () 
	{				
		// Early out
		if(gameManager.CurrentGameState != Common.InGame.GameState.InGame)
		{
			return;
		}		
		else
		{
			// While the state is None, the path timer is not refreshed.
			if(PlayerState != FourHundredEvent.PlayerStateEnum.None)
			{
				// hack to support interpolation code maintenance
				networkInterp.UpdateValues();

				PlayerPathTimer = networkInterp.PlayerPathTimer;
			}
		}
		
		switch(PlayerState)
		{
		case FourHundredEvent.PlayerStateEnum.None:
			break;
		case FourHundredEvent.PlayerStateEnum.ReadyToSet:
			break;
		case FourHundredEvent.PlayerStateEnum.WaitingToStart:
			break;

		case FourHundredEvent.PlayerStateEnum.StartingToRun:

			animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);

			break;
		case FourHundredEvent.PlayerStateEnum.Running:

			// Timer values above 1 lie past the end of the curve, so the dummy then keeps its last
			// position and rotation.
			if(playerPathTimer <= 1f)
			{
				// The factor of 12 makes SetAnimationTimePoint's wrap repeat the run cycle 12
				// times along the run-up curve.
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer*12);


				nextPosition = footpathManager.GetPositionAtTime(this.PlayerPathTimer, PlayerState);

				if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && gameManager.IsServer)
				{
					// The offset pushes the server's dummy 2 units outward from the arena centre.
					// Example: a path point at (10, 0, 0) with the centre at the origin gives an
					// offset of (2, 0, 0).
					Vector3 direction = nextPosition - centreOfArenaObject.position;
					direction.Normalize();

					MultiplayerPositionOffset =  (direction * 2);
				}
				
				
				transform.position = nextPosition + MultiplayerPositionOffset;
				
				// Samples the curve 0.01 further on to get the travel direction; at a timer of 0.5
				// it compares the points at 0.5 and 0.51.
				Vector3 nextDir = footpathManager.GetPositionAtTime(this.PlayerPathTimer * 1.00f + 0.01f, PlayerState) - nextPosition;
				
				// Get the a unsigned angle then preform the cross product to determine if the angle is the right way round
				// because of these funkyboys its not possible to use quaternions
				float angle = Vector3.Angle(ActualPlayerModel.up, nextDir);
				
				// Vector3.Angle is unsigned (0 to 180). A positive y on the cross product flips
				// the sign, so the turn below goes toward the path rather than away from it.
				Vector3 cross = Vector3.Cross(ActualPlayerModel.up, nextDir);
				
				if(cross.y > 0)
				{
					angle = -angle;
				}
				
				transform.Rotate(Vector3.up, -angle);
				
			}
			
			break;
		case FourHundredEvent.PlayerStateEnum.CrossLine:
			
			// CrossLine moves along the cross-line curve without turning, so the heading from the
			// end of Running is kept.
			if(playerPathTimer <= 1f)
			{
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);


				nextPosition = footpathManager.GetPositionAtTime(this.PlayerPathTimer, PlayerState);
				
				transform.position = nextPosition + MultiplayerPositionOffset;
			}
			
			
			break;

		case FourHundredEvent.PlayerStateEnum.SlowDown:

			// SlowDown only sets the animation time. Position is not updated, so the dummy stays
			// where the cross-line curve left it.
			if(playerPathTimer <= 1f)
			{
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
			}

			break;
		case FourHundredEvent.PlayerStateEnum.Win:
			
			
			break;
		case FourHundredEvent.PlayerStateEnum.Lose:
			
			
			break;
		}
		
	}	

	private FourHundredEvent.PlayerStateEnum playerState = FourHundredEvent.PlayerStateEnum.None;
	/// <summary>
	/// The event fires only on an actual change, so assigning the same state again does not restart
	/// clips.
	/// </summary>
	public FourHundredEvent.PlayerStateEnum PlayerState
	{
		get{return this.playerState;}
		set
		{
			// Changed				
			if(playerState != value)
			{
				playerState = value;
				
				// Event Here
				if(PlayerStateChanged != null)
					PlayerStateChanged(playerState);
			}
		}
	}


	private float playerPathTimer = 0.0f;
	public float PlayerPathTimer
	{
		get{return this.playerPathTimer;}
		set{this.playerPathTimer = value;}
	}

	protected void OnGameStateChanged(Common.InGame.GameState gameState)
	{
		switch(gameState)
		{
		case Common.InGame.GameState.None:
			break;
		case Common.InGame.GameState.PreGame:
			
			// PreGame removes both possible dummy characters by name, so Selection always builds a
			// new one.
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

	private float startingTimer = 0.0f;
	public float StartingTimer
	{
		get{return startingTimer;}
		set{startingTimer = value;}
	}

	private void OnPlayerStateChanged(FourHundredEvent.PlayerStateEnum playerState)
	{
	}

	/// <summary>
	/// Does nothing outside Wi-Fi multiplayer, so no dummy character is built in other modes.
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
			
			
			// Resets position, path timer and race time for a new race, then idles the animation
			// manager created just above.
			transform.position = startingPosition;
			
			PlayerPathTimer = 0;
			RaceTime = 0;
			
			animationManager.ResetToIdle();
		}
	}

	/// <summary>
	/// Spawns the character from its stats model and parents it at this object's origin, turned 180
	/// degrees about Y. It is named "&lt;player&gt;Dummy" so DestroyCharacter can find it later.
	/// </summary>
	private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats)
	{
		PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);
		
		GameObject newPlayer = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
		
		newPlayer.name = currentPlayerEnum.ToString () + "Dummy";
		
		newPlayer.transform.parent = transform;
		newPlayer.transform.localPosition = new Vector3(0, 0, 0);
		newPlayer.transform.localRotation = Quaternion.Euler(0, 180, 0);
		
		// IsDummy is set before InitialiseAnimationManager, so the new manager subscribes to the
		// dummy player manager's PlayerStateChanged rather than the main player manager's.
		newPlayer.AddComponent(typeof(FourHundredAnimationManager));
		animationManager = newPlayer.GetComponentInChildren(typeof(FourHundredAnimationManager)) as FourHundredAnimationManager;
		
		animationManager.IsDummy = true;
		animationManager.InitialiseAnimationManager();
		
		// Every child transform is searched for the foot bone by its exact name. Only the first
		// match gets a PlayerModel, and none is added if that name is absent.
		Component[] components = newPlayer.GetComponentsInChildren(typeof(Transform));
		foreach(Component comp in components)
		{		
			Transform transformComp = comp as Transform;
			if(transformComp.name == "Bip01 Footsteps01")
			{
				transformComp.gameObject.AddComponent(typeof(PlayerModel));
				this.playerModel = newPlayer.GetComponentInChildren(typeof(PlayerModel)) as PlayerModel;
				
				break;
			}
		}
		
	}
	
	/// <summary>
	/// Finds the character by name and unsubscribes its animation manager before destroying it, so
	/// this object's event stops calling into the removed component.
	/// </summary>
	private void DestroyCharacter(string characterName)
	{
		GameObject parentPlayer = GameObject.Find(characterName);
		
		if(parentPlayer != null)
		{
			(parentPlayer.GetComponentInChildren(typeof(FourHundredAnimationManager)) as FourHundredAnimationManager).CleanUpForDestruction();
			
		}
		
		Destroy(parentPlayer);
	}
	
	public float GetAttempt()
	{
		return this.RaceTime;
	}

	/// <summary>
	/// Returns false until a character exists, and afterwards mirrors the child animation manager's
	/// flag.
	/// </summary>
	public bool StartingAnimationsFinished
	{
		get
		{
			if(animationManager != null)
		       return animationManager.StartingAnimationsFinished;
			else
				return false;
		}
	}

}
