/*
 * Runs one runner through a race as a state machine driven by game-state events, swipe and stroke
 * input, and per-update ticking. Game states drive the setup: PreGame removes the characters,
 * Selection rebuilds the character and zeroes the timers, and InGame starts the countdown. After
 * that, a swipe starts the run. Each movement phase moves PlayerPathTimer from 0 past 1, and every
 * state change sets it back to 0 through this object's own PlayerStateChanged handler, so each
 * phase gets its own 0-to-1 progress. In wifi multiplayer only the server advances the clocks, and
 * the state and timers are sent over the network on every update.
 */
using Common.InGame;
using Common.InGameInterfaces;
using FifteenHundredEvent;

public class FifteenHundredPlayerManager : ManagerBase, IFifteenHundredPlayerManager {

  private CharacterFactory characterFactory;
  private IGameManager gameManager;
  /// <summary>
  /// Set in CreateCharaacter on the character's footsteps bone; ActualPlayerModel reads it, so no
  /// character means no model.
  /// </summary>
  private PlayerModel playerModel;
  private IFifteenHundredInputManager inputManager;
  private FifteenHundredCameraManager cameraManager;
  private IFifteenHundredSoundManager soundManager;
  /// <summary>
  /// Assigned in CreateCharaacter rather than Awake, so the update code and ResetPlayer rely on a
  /// character having been created first.
  /// </summary>
  private FifteenHundredAnimationManager animationManager;
  
  private IScoreManager scoreManager;
  private IFifteenHundredFootpathManager footpathManager;
  
  /// <summary>
  /// Assigned only in wifi mode; each use below sits behind the same mode check.
  /// </summary>
  private FifteenHundredNetworkManager networkManager;
  private FifteenHundredPlayerStatManager playerStatManager;
  
  /// <summary>
  /// Captured at the end of Awake, after the wifi client's shift, and restored by ResetPlayer.
  /// </summary>
  private UnityEngine.Vector3 startingPosition;

  private UnityEngine.Transform centreOfArenaObject;

  private UnityEngine.Vector3 nextPosition = UnityEngine.Vector3.zero;

  /// <summary>
  /// Raised by the PlayerState setter only when the value really changes; this class handles it
  /// itself in OnPlayerStateChanged.
  /// </summary>
  public event FifteenHundredEvent.PlayerStateChangedEventHandler PlayerStateChanged;

  private void OnDrawGizmos()
  {
    UnityEngine.Gizmos.DrawIcon(transform.position, "/Bezier/BezierControlPoint.png");
  }
  
  public UnityEngine.Transform PlayerTransform
  {
    get { return transform; }
  }

  public UnityEngine.Transform ActualPlayerModel
  {
    get { return playerModel.transform;}
  }

  private float raceTime = 0f;
  public float RaceTime
  {
    get { return raceTime; }
    set { raceTime = value; }
  }

  /// <summary>
  /// Added to both the live and the finished times shown to the player; ResetPlayer sets it back to
  /// 0.
  /// </summary>
  private float JumpingStartPenalty { get; set; }

  public float TimeWhenFinished {get;set;}
  public float TimeWhenOtherPlayerFinished {get; set;}

  private float startingTimer = 0f;

  public float StartingTimer
  {
    get { return startingTimer; }
    set { startingTimer = value; }
  }

  /// <summary>
  /// Before and during the run it shows the live clock; once CrossLine is reached it shows the
  /// recorded finish. ReadyToSet is not in the live list, so after a reset the countdown shows
  /// GetAttempt, which is 0 and formats as "0.00s". RaceTime 12.3 with no penalty shows "12.30s".
  /// </summary>
  public string RaceAttemptString
  {
    get
    {
      if (
        PlayerState == PlayerStateEnum.WaitingToStart 
        || PlayerState == PlayerStateEnum.StartingToRun 
        || PlayerState == PlayerStateEnum.Running
      )
      {
        return string.Format("{0:0.00}s", RaceTime + JumpingStartPenalty);
        
      }
      else
      {
        return string.Format("{0:0.00}s", GetAttempt());
      }
    }
  }

  /// <summary>
  /// Both finish flags are cleared by ResetPlayer.
  /// </summary>
  public bool HaveIFinishedEvent {get; set;}

  public bool HaveTheyFinishedEvent {get; set;}

  private void Start()
  {

  }

  private void Awake()
  {

    cameraManager = SingletonManager.GetFifteenHundredCameraManager();
    inputManager = SingletonManager.GetFifteenHundredInputManager();
    gameManager = CommonSingletonManager.GetGameManager();
    soundManager = SingletonManager.GetFifteenHundredSoundManager();
    footpathManager = SingletonManager.GetFifteenHundredFootpathManager();
    scoreManager = CommonSingletonManager.GetScoreManager();

    
    // Only wifi games have a network manager; the other modes leave it null.
    if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
    {
      networkManager = SingletonManager.GetFifteenHundredNetworkManager();
    }
    // The scene must contain an object named CentreOfArenaObject; it is the reference point that
    // pushes the wifi client's runner outward.
    centreOfArenaObject = UnityEngine.GameObject.Find("CentreOfArenaObject").transform;

    // Awake wires three handlers: game state, pause state and this object's own player state.
    gameManager.GameStateChanged += OnGameStateChanged;

    playerStatManager = FifteenHundredPlayerStatManager.Instance;

    GameModeSingleton.Instance.CurrentEvent = EventEnum.FifteenHundred;

    PausedStateChanged += OnPauseStateChanged;

    characterFactory = UnityEngine.Object.FindObjectOfType(typeof(CharacterFactory)) 
        as CharacterFactory;

    PlayerStateChanged += OnPlayerStateChanged;

    // multiplayer specific      
    if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi
      && gameManager.IsServer == false)
    {
      transform.position += new UnityEngine.Vector3(2.0f, 0f, 0f);
    }

    startingPosition = transform.position;
  }    

  void OnPauseStateChanged(bool paused)
  {

  }

  public UnityEngine.Vector3 MultiplayerPositionOffset{get;set;}
  
  protected override void MyUpdate()
  {
    // Nothing advances outside the InGame state, so timers freeze in menus and post-game.
    if(gameManager.CurrentGameState != GameState.InGame)
    {
      return;
    }
    soundManager.UpdateCurvesounds(PlayerPathTimer, PlayerState);

    // A None state is not broadcast; from ReadyToSet onward every update sends state, path
    // progress, score and both clocks.
    if(PlayerState != PlayerStateEnum.None
      && GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
    {
      networkManager.SendPlayerPathTimerUpdate(playerState, PlayerPathTimer, playerStatManager.ScoreTotal, StartingTimer, RaceTime);
      
    }

    switch (PlayerState)
    {
    case PlayerStateEnum.None:
      // do nothing
      break;

    // Counts down the 3 seconds set on entering ReadyToSet. A wifi client does not decrement it
    // here.
    case PlayerStateEnum.ReadyToSet:
      if(StartingTimer > 0f)
      {
        if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi
          || gameManager.IsServer)
        {
          StartingTimer -= UnityEngine.Time.deltaTime;
        }
      }
      else
      {
        PlayerState = PlayerStateEnum.WaitingToStart;
      }
      // Clamps an overshoot to zero: 0.01 left with a 0.016 frame gives -0.006, which is shown as
      // 0; the next update then moves to WaitingToStart.
      StartingTimer = StartingTimer > 0f ? StartingTimer : 0f;

      if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi
        || gameManager.IsServer)
      {
        // ResetPlayer starts RaceTime at -3, so counting through the 3 second countdown brings it
        // to about 0 when the start is allowed.
        RaceTime += UnityEngine.Time.deltaTime;
      }

      break;

    case PlayerStateEnum.WaitingToStart:
      if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi
        || gameManager.IsServer)
      {
        RaceTime += UnityEngine.Time.deltaTime;
      }

      break;
      
    // Start burst: progress rises at four times the speed product. If PlayerRunSpeedMaximum times
    // ScoreTotalStatAffected were 0.5, the rate would be 2 per second and the burst would last
    // about 0.5 s.
    case PlayerStateEnum.StartingToRun:
      if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi
        || gameManager.IsServer)
      {
        RaceTime += UnityEngine.Time.deltaTime;
      }
      
      playerStatManager.UpdatePerformanceStats();
      if(playerPathTimer > 1f)
      {
        PlayerState = PlayerStateEnum.Running;
        
        // Changing the state first resets the path timer to 0, so the runner is snapped to the
        // start of the Running path.
        transform.position = footpathManager.GetPositionAtTime(0f, PlayerStateEnum.Running) + MultiplayerPositionOffset;
      }
      else
      {
        animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
        PlayerPathTimer += UnityEngine.Time.deltaTime * ((FifteenHundredConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotalStatAffected) * 4);
      }
      break;

    // Main lap: progress rises at one tenth of the speed product, which is 40 times slower than
    // the other phases. A product of 0.5 gives 0.05 per second, about 20 s for the lap. The
    // animation is fed progress times 40.
    case PlayerStateEnum.Running:
      if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi
        || gameManager.IsServer)
      {
        RaceTime += UnityEngine.Time.deltaTime;
      }
      playerStatManager.UpdatePerformanceStats();

      if(PlayerPathTimer >= 1f)
      {
        PlayerState = PlayerStateEnum.CrossLine;
      }
      else
      {
        animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer * 40f);
        nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer * 1f, PlayerState);
        // On a wifi client the offset is recomputed every update as the unit direction from the
        // arena centre to the path point, times 2, which pushes the runner 2 units outward from
        // the centre.
        if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi
          && gameManager.IsServer == false)
        {     
          var direction = nextPosition - centreOfArenaObject.position;
          direction.Normalize();

          MultiplayerPositionOffset = direction * 2f;
        }

        transform.position = nextPosition + MultiplayerPositionOffset;
        // The heading is taken from the path point 0.01 further along minus the current point.
        var playerDirection = (footpathManager.GetPositionAtTime((PlayerPathTimer * 1f) + 0.01f, PlayerState) - nextPosition);

        // Vector3.Angle is unsigned (0 to 180), so the sign of the cross product's y chooses the
        // turn direction. Rotating by the negated angle about the up axis turns the model toward
        // the heading on each update.
        var angle = 
          UnityEngine.Vector3.Angle(
            ActualPlayerModel.up, 
            playerDirection
        );
        var crossProduct = UnityEngine.Vector3.Cross(ActualPlayerModel.up, playerDirection);
        if(crossProduct.y > 0)
        {
          angle = -angle;
        }
        transform.Rotate(
          UnityEngine.Vector3.up,
          -angle
        
        );
        
        PlayerPathTimer += UnityEngine.Time.deltaTime * ((FifteenHundredConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotalStatAffected) * 0.1f);
      }
      break;

    // TimeWhenFinished was stored on entering this state; a second 0-to-1 pass runs along the
    // finish-line path at four times the speed product.
    case PlayerStateEnum.CrossLine:
      if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi
        || gameManager.IsServer)
      {
        RaceTime += UnityEngine.Time.deltaTime;
      }
      if(playerPathTimer > 1f)
      {        
        PlayerState = PlayerStateEnum.SlowDown;
      }
      else
      {
        animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
        nextPosition = footpathManager.GetPositionAtTime(PlayerPathTimer, PlayerState);
        transform.position = nextPosition + MultiplayerPositionOffset;
        PlayerPathTimer += UnityEngine.Time.deltaTime * ((FifteenHundredConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotalStatAffected) * 4);
      }

      break;

    // Only the animation advances here; the position stays where CrossLine left it.
    case PlayerStateEnum.SlowDown:
      if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi
        || gameManager.IsServer)
      {
        RaceTime += UnityEngine.Time.deltaTime;
      }
      if(playerPathTimer > 1f)
      {
        if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
        {
          PlayerState = PlayerStateEnum.Win;
        }
        else
        {
          // An opponent time of 0 means they have not finished (ResetPlayer zeroes it). For
          // example, the opponent at 25.1 against our 26.4 gives Lose, and the opponent at 0 gives
          // Win.
          if(TimeWhenOtherPlayerFinished != 0f
             && TimeWhenOtherPlayerFinished < GetAttempt())
          {
            PlayerState = PlayerStateEnum.Lose;
          }
          else
          {
            PlayerState = PlayerStateEnum.Win;
          }
        }
      }
      else
      {
        animationManager.SetAnimationTimePoint(PlayerState, PlayerPathTimer);
        PlayerPathTimer += UnityEngine.Time.deltaTime * ((FifteenHundredConstants.PlayerRunSpeedMaximum * playerStatManager.ScoreTotalStatAffected) * 4);
      }

      break;

    // The clock keeps running after the result, but the displayed time now comes from GetAttempt,
    // so it does not change.
    case PlayerStateEnum.Win:
      if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi
        || gameManager.IsServer)
      {
        RaceTime += UnityEngine.Time.deltaTime;
      }
      break;

    case PlayerStateEnum.Lose:
      if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi
        || gameManager.IsServer)
      {
        RaceTime += UnityEngine.Time.deltaTime;
      }
      break;

    default :
      // do nothing
      break;
    }
  }

  /// <summary>
  /// The setter ignores a repeated value, so no event or message is sent for it. Subscribers,
  /// including OnPlayerStateChanged, run before the network send.
  /// </summary>
  private PlayerStateEnum playerState = PlayerStateEnum.None;
  public PlayerStateEnum PlayerState
  {
    get { return playerState; }
    set 
    {
      if(playerState != value)
      {
        playerState = value;
        if(PlayerStateChanged != null)
        {
          PlayerStateChanged(playerState);
        }

        if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
          networkManager.SendPlayerStateUpdateMessage(PlayerState);
        }
      }
    }
  }

  /// <summary>
  /// Progress through the current phase, normally 0 to just past 1; every state change resets it.
  /// </summary>
  private float playerPathTimer = 0f;

  public float PlayerPathTimer
  {
    get { return playerPathTimer; }
    set { playerPathTimer = value; }
  }
  
  protected void OnGameStateChanged(GameState gameState)
  {
    switch(gameState)
    {
    case GameState.None:
      // do nothing
      break;

    case GameState.PreGame:
      // Both slots are removed by name, whichever mode is active.
      DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
      DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
      break;

    case GameState.Selection:
      ResetPlayer();
      break;

    case GameState.InGame:
      // Swipe input is listened to from here until it is used in OnNewSwipeInput or the game
      // reaches PostGame.
      inputManager.NewSwipeInput += OnNewSwipeInput;
      PlayerState = PlayerStateEnum.ReadyToSet;
      break;

    case GameState.PostGame:
      inputManager.NewSwipeInput -= OnNewSwipeInput;
      // Stroke input was subscribed in OnNewSwipeInput; removing a handler that is not subscribed
      // has no effect on a C# event.
      inputManager.NewStrokeInput -= OnNewStrokeInput;
      break;
      
    default :
      // do nothing
      break;
    }
  }

  /// <summary>
  /// Strokes feed the stat manager only during the start burst and the main lap.
  /// </summary>
  public void OnNewStrokeInput(float distance, float time)
  {
    if(PlayerState == PlayerStateEnum.Running 
      || PlayerState == PlayerStateEnum.StartingToRun)
    {
      playerStatManager.OnNewStrokeInput(distance, time);
    }
  }

  private void CalculateAttemptScore()
  {

  }
  
  private void OnPlayerStateChanged(PlayerStateEnum playerState)
  {
    // Every change, to any state, restarts the phase progress at 0.
    playerPathTimer = 0f;

    switch (playerState)
    {
    case PlayerStateEnum.None:
      // do nothing
      break;
    case PlayerStateEnum.ReadyToSet:
      // This 3 second countdown matches the -3 start of RaceTime set by ResetPlayer.
      StartingTimer = 3f;
      break;
      
    case PlayerStateEnum.StartingToRun:
      break;
      
    case PlayerStateEnum.Running:
      break;
      
    case PlayerStateEnum.CrossLine:
      // The finish time is the clock at the moment the line is reached, before the slow-down runs.
      TimeWhenFinished = RaceTime;
      break;
      
    case PlayerStateEnum.SlowDown:
      break;
      
    case PlayerStateEnum.Win:
      break;
      
    case PlayerStateEnum.Lose:
      break;
      
    default :
      // do nothing
      break;
    }
  }

  private void OnNewSwipeInput()
  {
    // A swipe counts only once the countdown has ended. It then swaps swipe listening for stroke
    // listening, so later swipes are ignored.
    if(gameManager.CurrentGameState == GameState.InGame
       && PlayerState == PlayerStateEnum.WaitingToStart)
    {
      inputManager.NewSwipeInput -= OnNewSwipeInput;
      inputManager.NewStrokeInput += OnNewStrokeInput;
      
      if(PlayerState == PlayerStateEnum.ReadyToSet)
      {
        RaceTime += StartingTimer;
      }
      PlayerState = PlayerStateEnum.StartingToRun;
    }
  }

  /// <summary>
  /// Rebuilds the character for this device's slot: single player uses PlayerOne, local multiplayer
  /// uses whoever's turn it is, and wifi uses PlayerOne on the server and PlayerTwo on the client.
  /// It then restores the start position and zeroes all race values.
  /// </summary>
  private void ResetPlayer()
  {
    if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
    {  
      DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
      CreateCharaacter(CurrentPlayerEnum.PlayerOne,
                       GameModeSingleton.Instance.PlayerOneStats);
    }
    else if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
    {
      if(gameManager.CurrentPlayer == CurrentPlayerEnum.PlayerOne)
      {
        DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
        CreateCharaacter(CurrentPlayerEnum.PlayerOne,
                         GameModeSingleton.Instance.PlayerOneStats);
      } 
      else
      {
        DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
        CreateCharaacter(CurrentPlayerEnum.PlayerTwo,
                         GameModeSingleton.Instance.PlayerTwoStats);
      }
    }
    else if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
    {
      if(gameManager.IsServer)
      {
        DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
        CreateCharaacter(CurrentPlayerEnum.PlayerOne,
                         GameModeSingleton.Instance.PlayerOneStats);
      }
      else
      {
        DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
        CreateCharaacter(CurrentPlayerEnum.PlayerTwo,
                         GameModeSingleton.Instance.PlayerTwoStats);
      }
    }
    
    transform.position = startingPosition;
    
    PlayerPathTimer = 0f;
    // Starts 3 seconds below zero, so the countdown ticks it up to about 0 at the start.
    RaceTime = -3f;
    TimeWhenOtherPlayerFinished = 0f;
    TimeWhenFinished = 0f;
    JumpingStartPenalty = 0f;
    HaveTheyFinishedEvent = false;
    HaveIFinishedEvent = false;
    playerStatManager.Reset();

    // Uses the animation manager of the character that was just created.
    animationManager.ResetToIdle();
  }

  /// <summary>
  /// Builds the character from the factory as a child of this object, at the local origin and
  /// turned 180 degrees about y. It is named after the slot so that DestroyCharacter can find it
  /// with GameObject.Find. It then attaches an animation manager and a PlayerModel on the "Bip01
  /// Footsteps01" bone.
  /// </summary>
  private void CreateCharaacter(
    CurrentPlayerEnum currentPlayerEnum, 
    CharacterStatistics charcterStats
  )
  {
    // player model specific
    PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);

    UnityEngine.GameObject playersCharacter = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
    
    playersCharacter.name = currentPlayerEnum.ToString();
    playersCharacter.transform.parent = transform;
    playersCharacter.transform.localPosition = new UnityEngine.Vector3(0f, 0f, 0f);
    playersCharacter.transform.localRotation = UnityEngine.Quaternion.Euler(0f, 180f, 0f);
    
    playersCharacter.AddComponent(typeof(FifteenHundredAnimationManager));
    animationManager = 
      playersCharacter.GetComponentInChildren(typeof(FifteenHundredAnimationManager)) 
      as FifteenHundredAnimationManager;
    
    animationManager.IsDummy = false;
    animationManager.InitialiseAnimationManager();
    
    // The search stops at the first transform with the bone name; if none matches, playerModel
    // keeps its previous value.
    foreach(var component in
            playersCharacter.GetComponentsInChildren(typeof(UnityEngine.Transform)))
    {
      UnityEngine.Transform childTransform = component as UnityEngine.Transform;      
      
      if(childTransform.name == "Bip01 Footsteps01")
      {
        
        childTransform.gameObject.AddComponent(typeof(PlayerModel));
        playerModel = 
          playersCharacter.GetComponentInChildren(typeof(PlayerModel)) 
          as PlayerModel;
        
        break;
      }
    }
  }

  /// <summary>
  /// Finds the character by slot name and lets its animation manager clean up before the object is
  /// destroyed.
  /// </summary>
  private void DestroyCharacter(string characterName)
  {
    UnityEngine.GameObject playerCharacter = UnityEngine.GameObject.Find(characterName);

    if(playerCharacter != null)
    {
      (playerCharacter.GetComponentInChildren(typeof(FifteenHundredAnimationManager))
        as FifteenHundredAnimationManager).CleanUpForDestruction();
    }
    
    UnityEngine.Object.Destroy(playerCharacter);
  }

  /// <summary>
  /// The finished time plus the start penalty; both are 0 straight after a reset.
  /// </summary>
  public float GetAttempt()
  {
    return TimeWhenFinished + JumpingStartPenalty;
  }

  public float PlayerScore
  {
    get { return playerStatManager.ScoreTotal; }
  }

  public bool StartingAnimationsFinished
  {
    get 
    { 
      // Returns false until a character has been created.
      if(animationManager != null)
      {
        return animationManager.StartingAnimationsFinished;
      }
      else
      {
        return false;
      }
    }
  }
}
