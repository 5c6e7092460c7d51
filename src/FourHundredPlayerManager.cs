/*
 * Drives the local runner in the 400-metre event as a per-frame state machine: a three-second set
 * countdown, a wait for a swipe, a start phase, a lap along the footpath, crossing the line,
 * slowing down, then win or lose. Game-state changes rebuild the character and hook up input. Each
 * state change resets the path timer, notifies subscribers such as the sound manager and, in wifi
 * play, is sent through the network manager. The path timer runs from 0 to 1 within each moving
 * phase and drives the footpath position and animation. On a wifi client the countdown and race
 * time are not advanced here but arrive from the server.
 */
using Common.InGame;
using Common.InGameInterfaces;
using FourHundredEvent;
using System;
using System.Runtime.CompilerServices;
using UnityEngine;


    public class FourHundredPlayerManager : ManagerBase, IFourHundredPlayerManager
    {
        private CharacterFactory characterFactory;
        private IGameManager gameManager;
        private IFourHundredInputManager inputManager;
        private FourHundredCameraManager cameraManager;
        private IFourHundredSoundManager soundManager;
        private IScoreManager scoreManager;
        private IFourHundredFootpathManager footpathManager;
        private FourHundredNetworkManager networkManager;
        private FourHundredPlayerStatManager playerStatManager;
        private FourHundredAnimationManager animationManager;
        private PlayerModel playerModel;
        /// <summary>
        /// Captured at the end of Awake, after any client offset, and restored by ResetPlayer.
        /// </summary>
        private Vector3 startingPosition;
        /// <summary>
        /// Starts at -3 after ResetPlayer and counts up through the three-second countdown, so it
        /// reads about 0 when waiting for the swipe begins.
        /// </summary>
        private float raceTime;
        private float startingTimer;
        private Transform centreOfArenaObject;
        private PlayerStateEnum playerState;
        /// <summary>
        /// The fraction of the current phase completed. OnPlayerStateChanged sets it back to 0 on
        /// every state change, and a phase ends once it passes 1.
        /// </summary>
        private float playerPathTimer;
        private Vector3 nextPosition = Vector3.zero;

        public event PlayerStateChangedEventHandler PlayerStateChanged;

        private void OnDrawGizmos()
        {
            // Draws an editor icon at the manager's position; this has no effect during play.
            Gizmos.DrawIcon(base.transform.position, "/Bezier/BezierControlPoint.png");
        }

        public Transform PlayerTransform
        {
            get
            {
                return base.transform;
            }
        }

        /// <summary>
        /// The transform of the PlayerModel that CreateCharaacter adds to the "Bip01 Footsteps01"
        /// bone; Running uses its up axis to steer.
        /// </summary>
        public Transform ActualPlayerModel
        {
            get
            {
                return playerModel.transform;
            }
        }

        public float RaceTime
        {
            get
            {
                return this.raceTime;
            }
            set
            {
                this.raceTime = value;
            }
        }

        private float JumpingStartPenalty { get; set; }

        public float TimeWhenFinished { get; set; }

        public float TimeWhenOtherPlayerFinished { get; set; }

        public float StartingTimer
        {
            get
            {
                return this.startingTimer;
            }
            set
            {
                this.startingTimer = value;
            }
        }

        /// <summary>
        /// While waiting or running this shows the live race time, so 52.3 becomes "52.30s". In
        /// every other state, including the countdown, it shows the recorded attempt. Right after
        /// ResetPlayer that is "0.00s", because the finish time and the penalty are both zero.
        /// </summary>
        public string RaceAttemptString
        {
            get
            {
                if (this.PlayerState == PlayerStateEnum.WaitingToStart || this.PlayerState == PlayerStateEnum.StartingToRun || this.PlayerState == PlayerStateEnum.Running)
                {
                    return string.Format("{0:0.00}s", this.RaceTime + this.JumpingStartPenalty);
                }
                return string.Format("{0:0.00}s", this.GetAttempt());
            }
        }
        /// <summary>
        /// ResetPlayer clears both flags. The network manager sets HaveTheyFinishedEvent and reads
        /// both flags to decide when the server may move the game on.
        /// </summary>
        public bool HaveIFinishedEvent{get;set;}
        public bool HaveTheyFinishedEvent { get; set; }

        private void Start()
        {
        }

        private void Awake()
        {
            this.cameraManager = SingletonManager.GetFourHundredCameraManager();
            this.inputManager = SingletonManager.GetFourHundredInputManager();
            this.gameManager = CommonSingletonManager.GetGameManager();
            this.soundManager = SingletonManager.GetFourHundredSoundManager();
            this.footpathManager = SingletonManager.GetFourHundredFootpathManager();
            this.scoreManager = CommonSingletonManager.GetScoreManager();
            // The network manager is fetched only in wifi mode, and every later use of it is
            // behind the same mode check.
            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                this.networkManager = SingletonManager.GetFourHundredNetworkManager();
            }
            // GameObject.Find returns null when no active object has this name, and reading
            // .transform would then throw. Running uses this object to push the client's runner
            // outward.
            this.centreOfArenaObject = GameObject.Find("CentreOfArenaObject").transform;
            gameManager.GameStateChanged += new GameStateChangedEventHandler(this.OnGameStateChanged);
            this.playerStatManager = FourHundredPlayerStatManager.Instance;
            GameModeSingleton.Instance.CurrentEvent = EventEnum.FourHundredMetres;
            this.PausedStateChanged += new PausedStateChangedEventHandler(OnPauseStateChanged);
            characterFactory = FindObjectOfType(typeof(CharacterFactory)) as CharacterFactory;
            PlayerStateChanged += new PlayerStateChangedEventHandler(OnPlayerStateChanged);
            // A wifi client starts 2 units further along x than the server, keeping the two
            // runners apart. Saving startingPosition afterwards makes every reset return to this
            // shifted spot.
            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                if (!gameManager.IsServer)
                {
                    base.transform.position += new Vector3(2, 0, 0);
                }
            }

            startingPosition = this.transform.position;
        }

        private void OnPauseStateChanged(bool paused)
        {
        }

        public Vector3 MultiplayerPositionOffset { get; set; }

        protected override void MyUpdate()
        {
            // Nothing runs outside the InGame state. The test !(wifi && !server), used in several
            // cases below, is the same as "not wifi, or server". Race time and countdown are
            // therefore advanced locally everywhere except on a wifi client, which receives them
            // from the server.
            if (this.gameManager.CurrentGameState != GameState.InGame)
                return;

            this.soundManager.UpdateCurvesounds(this.PlayerPathTimer, this.PlayerState);

            if(this.PlayerState != PlayerStateEnum.None)
            {
                // Sent every frame in any state except None, so the remote dummy can follow this
                // runner.
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                {
                    this.networkManager.SendPlayerPathTimerUpdate(this.playerState, this.PlayerPathTimer, playerStatManager.ScoreTotal, StartingTimer, RaceTime);
                }
            }

            switch (this.PlayerState)
            {
                case PlayerStateEnum.None:
                    break;
                case PlayerStateEnum.ReadyToSet:
                    // The countdown starts at 3 (set in OnPlayerStateChanged) while RaceTime
                    // starts at -3, so the two move together. After 1.5 s the timer reads 1.5 and
                    // RaceTime reads -1.5. Once the timer is no longer positive, the state moves
                    // to WaitingToStart.
                    if (this.StartingTimer > 0f)
                    {
                        if (!(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer))
                        {
                            this.StartingTimer -= Time.deltaTime;
                        }
                    }
                    else
                    {
                        this.PlayerState = PlayerStateEnum.WaitingToStart;
                    }
                    // A frame can overshoot below zero, for example 0.01 minus a 0.016 s frame
                    // gives -0.006. The clamp sets such values to 0.
                    this.StartingTimer = ((this.StartingTimer > 0f) ? this.StartingTimer : 0f);
                    if (!(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer))
                    {
                        this.RaceTime += Time.deltaTime;
                    }
                    break;
                case PlayerStateEnum.WaitingToStart:
                    {
                        // Waiting lasts until OnNewSwipeInput moves the state on. The race time
                        // keeps running meanwhile, so a late swipe costs time.
                        if (!(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer))
                        {
                            this.RaceTime += Time.deltaTime;
                        }
                    }
                    break;
                case PlayerStateEnum.StartingToRun:
                    {
                        if (!(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer))
                        {
                            this.RaceTime += Time.deltaTime;
                        }

                        this.playerStatManager.UpdatePerformanceStats();

                        // The path timer grows by run speed times the stat factor times 4 per
                        // second. If that product were 0.25, this phase would last about one
                        // second. Crossing 1 switches to Running, which resets the timer to 0, and
                        // the runner is placed at the start of the running path plus the
                        // multiplayer offset.
                        if (this.playerPathTimer > 1f)
                        {
                            this.PlayerState = PlayerStateEnum.Running;
                            base.transform.position = this.footpathManager.GetPositionAtTime(0f, PlayerStateEnum.Running) + this.MultiplayerPositionOffset;
                        }
                        else
                        {
                            this.animationManager.SetAnimationTimePoint(this.PlayerState, this.PlayerPathTimer);
                            this.PlayerPathTimer += Time.deltaTime * (FourHundredConstants.PlayerRunSpeedMaximum * this.playerStatManager.ScoreTotalStatAffected) * 4;
                        }
                    }
                    break;
                case PlayerStateEnum.Running:
                    {
                        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                        {
                            this.RaceTime += Time.deltaTime;
                        }

                        this.playerStatManager.UpdatePerformanceStats();

                        // The lap advances with factor 0.2 instead of 4, so at the same speed and
                        // stats it lasts 20 times as long as the start phase. To compensate, the
                        // animation time point is the path timer times 20.
                        if (this.PlayerPathTimer >= 1f)
                        {
                            this.PlayerState = PlayerStateEnum.CrossLine;
                        }
                        else
                        {
                            this.animationManager.SetAnimationTimePoint(this.PlayerState, this.PlayerPathTimer * 20);
                            this.nextPosition = this.footpathManager.GetPositionAtTime(this.PlayerPathTimer * 1f, this.PlayerState);

                            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer)
                            {
                                Vector3 normal = nextPosition - centreOfArenaObject.position;
                                normal.Normalize();

                                MultiplayerPositionOffset = normal * 2;
                            }

                            base.transform.position = this.nextPosition + this.MultiplayerPositionOffset;
                            // The heading is the path point 0.01 further along minus the current
                            // point. Vector3.Angle is unsigned (0 to 180), so the sign of the
                            // cross product's y picks the turn direction. Rotating about world up
                            // by -angle then turns the body towards the heading.
                            Vector3 heading = this.footpathManager.GetPositionAtTime(this.PlayerPathTimer * 1f + 0.01f, this.PlayerState) - this.nextPosition;
                            float angle = Vector3.Angle(this.ActualPlayerModel.up, heading);
                            Vector3 cross = Vector3.Cross(this.ActualPlayerModel.up, heading);
                            if (cross.y > 0f)
                            {
                                angle = -angle;
                            }
                            base.transform.Rotate(Vector3.up, -angle);
                            this.PlayerPathTimer += Time.deltaTime * (FourHundredConstants.PlayerRunSpeedMaximum * this.playerStatManager.ScoreTotalStatAffected) * 0.2f;
                        }
                        break;
                    }
                case PlayerStateEnum.CrossLine:
                    {
                        if (!(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer))
                        {
                            this.RaceTime += Time.deltaTime;
                        }

                        // Entering CrossLine stored RaceTime as TimeWhenFinished. This phase then
                        // follows its own path from the reset timer at factor 4.
                        if (this.playerPathTimer > 1f)
                        {
                            this.PlayerState = PlayerStateEnum.SlowDown;
                        }
                        else
                        {
                            this.animationManager.SetAnimationTimePoint(this.PlayerState, this.PlayerPathTimer);
                            this.nextPosition = this.footpathManager.GetPositionAtTime(this.PlayerPathTimer, this.PlayerState);
                            base.transform.position = this.nextPosition + this.MultiplayerPositionOffset;
                            this.PlayerPathTimer += Time.deltaTime * (FourHundredConstants.PlayerRunSpeedMaximum * this.playerStatManager.ScoreTotalStatAffected) * 4;
                        }
                        break;
                    }
                case PlayerStateEnum.SlowDown:
                    {
                        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                        {
                            this.RaceTime += Time.deltaTime;
                        }

                        // At the end of the slow-down, single and local play always win. In wifi
                        // play, a TimeWhenOtherPlayerFinished of 0 means no result has arrived,
                        // which counts as a win. Otherwise the strictly lower attempt wins: 52.10
                        // received against an own 53.40 gives Lose, and a tie gives Win.
                        if (this.playerPathTimer > 1f)
                        {
                            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi)
                            {
                                this.PlayerState = PlayerStateEnum.Win;
                            }
                            else if (this.TimeWhenOtherPlayerFinished != 0 && this.TimeWhenOtherPlayerFinished < this.GetAttempt())
                            {
                                this.PlayerState = PlayerStateEnum.Lose;
                            }
                            else
                            {
                                this.PlayerState = PlayerStateEnum.Win;
                            }
                        }
                        else
                        {
                            this.animationManager.SetAnimationTimePoint(this.PlayerState, this.PlayerPathTimer);
                            this.PlayerPathTimer += Time.deltaTime * (FourHundredConstants.PlayerRunSpeedMaximum * this.playerStatManager.ScoreTotalStatAffected) * 4;
                        }
                    }
                    break;

                case PlayerStateEnum.Win:
                    {
                        // The race time keeps counting after the result, but TimeWhenFinished
                        // already holds the recorded value.
                        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
                        {
                            this.RaceTime += Time.deltaTime;
                        }
                    }
                    break;
                case PlayerStateEnum.Lose:
                    {
                        if (!(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && !gameManager.IsServer))
                        {
                            this.RaceTime += Time.deltaTime;
                        }
                    }
                    break;
                default:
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
                // Setting an unchanged value does nothing, so the event and the network message
                // fire only on real transitions. Subscribers, including OnPlayerStateChanged,
                // which resets the path timer, run before the wifi message is sent.
                if (playerState != value)
                {
                    playerState = value;
                    if (PlayerStateChanged != null)
                        PlayerStateChanged(playerState);

                    if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                    {
                        this.networkManager.SendPlayerStateUpdateMessage(PlayerState);
                    }
                }
            }
        }

        public float PlayerPathTimer { get { return playerPathTimer; }
            set { playerPathTimer = value; }
        }

        protected void OnGameStateChanged(GameState gameState)
        {
            // PreGame removes both possible characters, and Selection rebuilds and resets the
            // runner. InGame starts listening for the starting swipe and begins the countdown.
            // PostGame detaches both input handlers; removing a handler that was never added does
            // nothing for a C# event.
            switch (gameState)
            {
                case GameState.None:
                    break;
                case GameState.PreGame:
                    DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
                    DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
                    break;
                case GameState.Selection:
                    ResetPlayer();
                    break;
                case GameState.InGame:
                    this.inputManager.NewSwipeInput += new NewSwipeInputEventHandler(this.OnNewSwipeInput);
                    PlayerState = PlayerStateEnum.ReadyToSet;
                    break;
                case GameState.PostGame:
                    this.inputManager.NewSwipeInput -= new NewSwipeInputEventHandler(this.OnNewSwipeInput);
                    this.inputManager.NewStrokeInput -= new NewStrokeInputEventHandler(this.OnNewStrokeInput);
                    break;
                default:
                    break;
            }
        }

        public void OnNewStrokeInput(float distance, float time)
        {
            // Strokes feed the stat manager only in the two running phases. The handler is
            // subscribed only after the starting swipe has been accepted.
            if (this.PlayerState == PlayerStateEnum.Running || this.PlayerState == PlayerStateEnum.StartingToRun)
            {
                this.playerStatManager.OnNewStrokeInput(distance, time);
            }
        }

        private void CalculateAttemptScore()
        {
        }

        private void OnPlayerStateChanged(PlayerStateEnum playerState)
        {
            // Every transition clears the path timer first, so each phase starts at 0. ReadyToSet
            // loads the three-second countdown, and CrossLine freezes the current race time as the
            // finish time.
            this.playerPathTimer = 0f;
            switch (playerState)
            {
                case PlayerStateEnum.None:
                    break;
                case PlayerStateEnum.ReadyToSet:
                    {
                        this.StartingTimer = 3f;
                    }
                    break;
                case PlayerStateEnum.StartingToRun:
                    break;
                case PlayerStateEnum.Running:
                    break;
                case PlayerStateEnum.CrossLine:
                    {
                        this.TimeWhenFinished = this.RaceTime;
                    }
                    break;
                case PlayerStateEnum.SlowDown:
                    break;
                case PlayerStateEnum.Win:
                    break;
                case PlayerStateEnum.Lose:
                    break;
                default:
                    break;
            }
        }

        private void OnNewSwipeInput()
        {
            // A swipe is accepted only while waiting in the InGame state. The handler unsubscribes
            // itself and subscribes stroke input before changing state, so later swipes are
            // ignored and strokes count from StartingToRun onward.
            if (this.gameManager.CurrentGameState == GameState.InGame && this.PlayerState == PlayerStateEnum.WaitingToStart)
            {
                this.inputManager.NewSwipeInput -= new NewSwipeInputEventHandler(this.OnNewSwipeInput);
                this.inputManager.NewStrokeInput += new NewStrokeInputEventHandler(this.OnNewStrokeInput);
                this.PlayerState = PlayerStateEnum.StartingToRun;
            }
        }

        private void ResetPlayer()
        {
            // Chooses which character to build. Single play uses PlayerOne, and local play uses
            // the current player and deletes the other slot's character. In wifi play the server
            // builds PlayerOne and the client PlayerTwo, each with the matching stats.
            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.SinglePlayer)
            {
                this.DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
                this.CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
            }
            else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerLocal)
            {
                if (gameManager.CurrentPlayer == CurrentPlayerEnum.PlayerOne)
                {
                    this.DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
                    this.CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
                }
                else
                {
                    this.DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
                    this.CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);
                }
            }
            else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                if (gameManager.IsServer)
                {
                    this.DestroyCharacter(CurrentPlayerEnum.PlayerOne.ToString());
                    this.CreateCharaacter(CurrentPlayerEnum.PlayerOne, GameModeSingleton.Instance.PlayerOneStats);
                }
                else
                {
                    this.DestroyCharacter(CurrentPlayerEnum.PlayerTwo.ToString());
                    this.CreateCharaacter(CurrentPlayerEnum.PlayerTwo, GameModeSingleton.Instance.PlayerTwoStats);
                }
            }

            // All race data then goes back to its start values. RaceTime -3 matches the
            // three-second countdown, and the zero finish times are the "not finished" markers
            // read in SlowDown. ResetToIdle acts on the animation manager just made by
            // CreateCharaacter, so the character must be built first.
            this.transform.position = this.startingPosition;
            this.PlayerPathTimer = 0f;
            this.RaceTime = -3f;
            TimeWhenOtherPlayerFinished = 0;
            TimeWhenFinished = 0;
            this.JumpingStartPenalty = 0f;
            HaveTheyFinishedEvent = false;
            HaveIFinishedEvent = false;
            this.playerStatManager.Reset();
            this.animationManager.ResetToIdle();
        }

        private void CreateCharaacter(CurrentPlayerEnum currentPlayerEnum, CharacterStatistics charcterStats)
        {
            // The object is named after the player enum so DestroyCharacter can find it by name,
            // and it is parented to this manager at its local origin, turned 180 degrees around y.
            // A FourHundredAnimationManager is added and initialised for it, replacing the
            // reference MyUpdate uses.
            PlayerStatsSingleton.Instance.SetPlayer(charcterStats.Model);
            GameObject character = characterFactory.GetCharacter(charcterStats.Model, CharacterUse.InGame, 0);
            character.name = currentPlayerEnum.ToString();
            character.transform.parent = base.transform;
            character.transform.localPosition = new Vector3(0, 0, 0);
            character.transform.localRotation = Quaternion.Euler(0, 180, 0);

            character.AddComponent(typeof(FourHundredAnimationManager));
            animationManager = character.GetComponentInChildren(typeof(FourHundredAnimationManager)) as FourHundredAnimationManager;
            animationManager.IsDummy = false;
            animationManager.InitialiseAnimationManager();

            // The PlayerModel goes on the bone named "Bip01 Footsteps01", and the search stops at
            // the first match. If no bone matches, playerModel keeps its previous value.
            foreach (Component component in character.GetComponentsInChildren(typeof(Transform)))
            {
                Transform transform = component as Transform;
                if (transform.name == "Bip01 Footsteps01")
                {
                    transform.gameObject.AddComponent(typeof(PlayerModel));
                    playerModel = character.GetComponentInChildren(typeof(PlayerModel)) as PlayerModel;
                    break;
                }
            }
        }

        private void DestroyCharacter(string characterName)
        {
            // The animation manager is cleaned up before the object is destroyed. The cleanup is
            // skipped when no active object has the name.
            GameObject toDelete = GameObject.Find(characterName);
            if(toDelete != null)
            {
                (toDelete.GetComponentInChildren(typeof(FourHundredAnimationManager)) as FourHundredAnimationManager).CleanUpForDestruction();
            }
            GameObject.Destroy(toDelete);
        }

        public float GetAttempt()
        {
            // The finish time plus the start penalty; it is used for the win or lose decision and
            // for RaceAttemptString.
            return this.TimeWhenFinished + this.JumpingStartPenalty;
        }

        public float PlayerScore
        {
            get
            {
                return this.playerStatManager.ScoreTotal;
            }
        }

        public bool StartingAnimationsFinished
        {
            get
            {
                // False until a character and its animation manager have been created.
                if(animationManager != null)
                {
                    return animationManager.StartingAnimationsFinished;
                }
                return false;
            }

        }
    }
