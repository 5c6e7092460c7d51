/*
 * Each frame in InGame, once PlayerState has left None, pulls the path timer from the network
 * interpolation component. For the current state it then sets the animation time point and places
 * this object on that state's footpath curve plus MultiplayerPositionOffset. PlayerState,
 * PlayerJumpingState and the timers are written from outside through the public properties.
 * ResetPlayer builds the character model as a child of this object on Selection and also supplies
 * animationManager, so the per-frame code and the jumping state setter depend on it having run.
 */
using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;
using HurdlesEvent;

/// <summary>
/// Moves the remote opponent's character in wifi multiplayer, driven by path timer and jump values
/// received over the network.
/// </summary>
public class HurdlesDummyPlayerManager : ManagerBase
{	
	// References to other  manager components
	private CharacterFactory characterFactory; 
	private IGameManager gameManager;
	private IHurdlesFootpathManager footpathManager;
	private HurdlesNetworkManager networkManager;
	private NetworkInterpolationBase networkInterp;
	
	// References to CHARACTERS
	private HurdlesAnimationManager animationManager;
	
	//Member variables for race set up
	private Vector3 startingPosition;
	
	//Member variables for startup
	private PlayerStateEnum playerState;
	private PlayerJumpingStateEnum playerJumpingState;
	/// <summary>
	/// Progress along the current curve; movement and animation stop updating once it passes 1.
	/// </summary>
	private float playerPathTimer;
	
	//Doing it on player networking now
	private Vector3 nextPosition = Vector3.zero;
	
	//Events
	public event PlayerStateChangedEventHandler PlayerStateChanged;
	
	void Start()
	{
		
	}
	
    protected void Awake()
    {
		gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
		footpathManager = SingletonManager.GetHurdlesFootpathManager();
		gameManager.GameStateChanged += OnGameStateChanged;
		
		// Marks Hurdles as the current event in the shared mode singleton as soon as this
		// component wakes.
		GameModeSingleton.Instance.CurrentEvent = EventEnum.Hurdles;
		
        PausedStateChanged += OnPauseStateChanged;
		
		// Find the character factory
		characterFactory = GameObject.FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
		
		PlayerStateChanged += OnPlayerStateChanged;
		// networkManager and networkInterp are assigned only here, in wifi mode, and MyUpdate
		// reads networkInterp whenever the state is not None.
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
		{
			networkManager = SingletonManager.GetHurdlesNetworkManager();
			networkInterp = CommonSingletonManager.GetNetworkInterpolationBase();
			// The server's dummy is shifted 2 units along -x each frame through the offset. The
			// client instead moves this object 2 units along +x once and adds no offset.
			if (gameManager.IsServer)
			{
				MultiplayerPositionOffset = new Vector3(-2f,0,0);
			}
			else
			{
				MultiplayerPositionOffset = Vector3.zero;
				transform.position += new Vector3(2f,0,0);
			}
		}
		
		// Captured after the client's shift, so ResetPlayer returns the dummy to the shifted spot.
		startingPosition = transform.position;
    }
	
	void OnPauseStateChanged(bool paused)
	{
	}
	
	public Vector3 MultiplayerPositionOffset { get; set; }
	
	protected override void MyUpdate()
	{
		if ( gameManager.CurrentGameState != GameState.InGame )
			return;
		
		//Either stopped, or has started
		if ( PlayerState != PlayerStateEnum.None )
		{
			// The interpolator is updated first so that the timer read next is this frame's value.
			networkInterp.UpdateValues();
			PlayerPathTimer = networkInterp.PlayerPathTimer;
		}
		
		switch ( PlayerState )
		{
		    case PlayerStateEnum.None: 
		        break;
		    case PlayerStateEnum.ReadyToSet:   
		        break;
		    case PlayerStateEnum.WaitingToStart:
		        break;
		    case PlayerStateEnum.StartingToRun:	
				// StartingToRun only animates; the object is not moved along a curve.
				animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);		
				break;
		    case PlayerStateEnum.Running:  
				
				if ( playerPathTimer <= 1 )
				{
					// The run loop timer is scaled to cycle the run animation 12 times; a jump
					// plays its clip once over the jumping timer, as on the other device.
					if ( PlayerJumpingState == PlayerJumpingStateEnum.Running )
						animationManager.SetAnimationTimePoint(PlayerState, PlayerPathRunLoopTimer * 12);
					else if ( PlayerJumpingState == PlayerJumpingStateEnum.Jumping )
						animationManager.SetAnimationTimePoint(PlayerState, PlayerPathJumpingTimer);
					// Only Running and CrossLine query the footpath, because it throws for any
					// state without a curve.
					nextPosition = footpathManager.GetPositionAtTime( PlayerPathTimer, PlayerState );
					transform.position = nextPosition + MultiplayerPositionOffset;
				}			
					
		        break;
		    case PlayerStateEnum.CrossLine: 
				
				if ( playerPathTimer <= 1 )
				{
					animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
					nextPosition = footpathManager.GetPositionAtTime( PlayerPathTimer, PlayerState );
					transform.position = nextPosition + MultiplayerPositionOffset;
				}	
					
				//Goes to 1 at the end of the run
		        break;
		    case PlayerStateEnum.SlowDown:   
				// SlowDown keeps animating but no longer moves the object, so it stays where
				// CrossLine last placed it.
				if ( playerPathTimer <= 1 )
				{
					animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
				}
		        break;
		    case PlayerStateEnum.Win:  
		        break;
		    case PlayerStateEnum.Lose:   
		        break;
		    default:
		        break;
		}
	}
	
	public HurdlesEvent.PlayerStateEnum PlayerState
	{
		get
		{
			return this.playerState;
		}
		set
		{
			// Raises PlayerStateChanged only on a real change; setting the same state twice fires
			// nothing.
			if ( this.playerState != value )
			{
				this.playerState = value;
				if ( this.PlayerStateChanged != null )
					this.PlayerStateChanged( this.playerState );
			}
		}
	}
	
	/// <summary>
	/// Set from the other device's updates; the animation manager is told only of real changes.
	/// </summary>
	public PlayerJumpingStateEnum PlayerJumpingState
	{
		get
		{
			return this.playerJumpingState;
		}
		set
		{
			if ( this.playerJumpingState != value )
			{
				this.playerJumpingState = value;
				// Precondition: a character must already exist, because animationManager is
				// assigned only in CreateCharaacter.
				animationManager.OnPlayerJumpingStateChanged( this.playerJumpingState );
			}
		}
	}
	
	public float PlayerPathTimer
	{
		get { return playerPathTimer; }
		set { playerPathTimer = value;}
	}
	
	public float PlayerPathJumpingTimer { get; set; }
	
	public float PlayerPathRunLoopTimer { get; set; }
	
	protected void OnGameStateChanged(Common.InGame.GameState gameState)
	{
		switch ( gameState )
		{
		    case GameState.None: 
		        break;
		    case GameState.PreGame:
				// Both dummy names are removed on PreGame; for a name that is not found, the
				// animation cleanup is skipped.
				DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString() + "Dummy");
				DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString() + "Dummy");
		        break;
			case GameState.Selection:
				ResetPlayer();
		        break;
		    case GameState.InGame: 
		        break;
		    case GameState.PostGame: 
		        break;
		    default:
		        break;
		}
	}
	
	void OnPlayerStateChanged(PlayerStateEnum playerState)
	{
	}
	
	void ResetPlayer()
	{
		// Every step here, including the reset of the timer, runs only in wifi mode.
		if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi) 
		{
			// Each device builds a dummy for the other player: the server shows PlayerTwo and the
			// client PlayerOne. The old dummy of that name is destroyed first so that only one
			// remains.
			if (gameManager.IsServer) 
			{
				DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString() + "Dummy");
				CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);
			}
			else 
			{
				DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString() + "Dummy");
				CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
			}
			transform.position = startingPosition;
		
		
		PlayerPathTimer = 0.0f;
			
		animationManager.ResetToIdle();
		}
	}
	
	void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats)
	{
		// Store the character data
		PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);
		
		GameObject character = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
		// The name must match the one DestroyCharacter searches for, which is the player enum name
		// plus Dummy.
		character.name = currentPlayerEnum.ToString() + "Dummy";
		// Parented at zero local position and rotation, so the character moves with the transform
		// that MyUpdate sets.
		character.transform.parent = this.transform;
		character.transform.localPosition = new Vector3(0,0,0);
		character.transform.localRotation = Quaternion.identity;
		
		// HURDLES SPECIFIC
		character.AddComponent(typeof(HurdlesAnimationManager));
		// GetComponentInChildren also searches the object itself, so it finds the component just
		// added. IsDummy is set before InitialiseAnimationManager runs.
		animationManager = character.GetComponentInChildren(typeof(HurdlesAnimationManager)) as HurdlesAnimationManager;
		animationManager.IsDummy = true;
		animationManager.InitialiseAnimationManager();
	}
		
	void DestroyCharacter(string characterName)
	{
		// Cleanup on the animation manager runs only when an object with that name is found.
		GameObject character = GameObject.Find(characterName);
		if ( character != null )
		{
			 (character.GetComponentInChildren(typeof(HurdlesAnimationManager)) as HurdlesAnimationManager).CleanUpForDestruction();
		}
		GameObject.Destroy(character);
	}
}
