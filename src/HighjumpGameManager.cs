/*
 * Runs the high jump game flow on top of GameManagerBase. It records an attempt when the player's
 * state shows a jump has ended, starts play once the GUI sprites are loaded, and resets the
 * attempt counter on a new game. A crash is recorded only when the following Finished state
 * arrives, tracked through WasPreviouslyInCrashing. In WiFi multiplayer the server records and
 * broadcasts attempts and drives state changes from touch input, while a client does neither. The
 * explicit IGameManager members forward to the base class.
 */
using UnityEngine;
using System;
using HighjumpEvent;
using Common.InGame;
using Common.InGameInterfaces;

public class HighjumpGameManager : GameManagerBase, IGameManager
{
    private IEquipmentManager equipmentManager;
    private IHighjumpPlayerManager playerManager;
    private IFootpathManager footpathManager;
    private IGuiSpriteUiManager guiSpriteComponent;
    
    private HighjumpNetworkManager networkManager;
    
    /// <summary>
    /// Set on Crashing and cleared by the other handled start and end states, so Finished knows
    /// whether the attempt still needs recording.
    /// </summary>
    public bool WasPreviouslyInCrashing { get; set; }

    private void Awake()
    {
        playerManager = HighjumpEvent.SingletonManager.GetPlayerManager();
        equipmentManager = HighjumpEvent.SingletonManager.GetEquipmentManager();
        footpathManager = HighjumpEvent.SingletonManager.GetFootpathManager();
        guiSpriteComponent = HighjumpEvent.SingletonManager.GetGuiSpriteUIComponent();
        networkManager = HighjumpEvent.SingletonManager.GetHighjumpNetworkManager();

        // Stored in the base class field before base.Awake() is called at the end of this method.
        baseNetworkManager = networkManager;

        GameStateChanged += OnGameStateChanged;
        guiSpriteComponent.GuiSpriteLoaded += OnGuiSpriteLoaded;
        playerManager.PlayerStateChanged += playerManager_PlayerStateChanged;

        base.Awake();
    }

    private void playerManager_PlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case (PlayerStateEnum.None) :
                {
                    WasPreviouslyInCrashing = false;
                }
                break;
            case (PlayerStateEnum.Waiting) :
                {
                    WasPreviouslyInCrashing = false;
                }
                break;
            case (PlayerStateEnum.Starting) :
                {
                    WasPreviouslyInCrashing = false;
                }
                break;
            case (PlayerStateEnum.Running) :
                break;
            case (PlayerStateEnum.ReadyToJump) :
                break;
            case (PlayerStateEnum.JumpingUp) :
                break;
            case (PlayerStateEnum.Flipping) :
                break;
            case (PlayerStateEnum.Falling) :
                break;
            case (PlayerStateEnum.Landing) :
                break;
            case (PlayerStateEnum.Crashing) :
                {
                    WasPreviouslyInCrashing = true;
                }
                break;
            case (PlayerStateEnum.EarlyJump) :
                {
                    WasPreviouslyInCrashing = false;
                    DoEndOfGameSaveStuff();
                }
                break;
            case (PlayerStateEnum.LandSuccess) :
                {
                    WasPreviouslyInCrashing = false;
                    DoEndOfGameSaveStuff();
                }
                break;
            case (PlayerStateEnum.LandFailure) :
                {
                    WasPreviouslyInCrashing = false;
                    DoEndOfGameSaveStuff();
                }
                break;
            case (PlayerStateEnum.Finished) :
                {
                    // Finished records only after a crash. Attempts ending in EarlyJump,
                    // LandSuccess or LandFailure were already recorded and cleared the flag, so
                    // they are not counted twice.
                    if (WasPreviouslyInCrashing)
                    {
                        DoEndOfGameSaveStuff();
                    }
                }
                break;
            default:
                break;
        }
    }
    
    private void DoEndOfGameSaveStuff()
    {
        // WiFi clients skip scoring but still update GameInSaveableState below.
        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
        {
            // An attempt succeeds only if the bar is in its Succeed state, the player landed on
            // the mat and did not run into it. Any one failing makes it a failure at the current
            // bar height.
            bool success = !equipmentManager.HasBarFallenOff() && playerManager.HasLandedOnMat && !playerManager.HasRunIntoMat;
            ValueSuccessAttempt attempt = new ValueSuccessAttempt(equipmentManager.CurrentBarHeight, success);
        
            scoreManager.RegisterNewAttemptMulti(GameAttempt, attempt, CurrentPlayer);
        
            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
            {
                networkManager.SendRegisterNewAttempMessage(
                    GameAttempt,
                    attempt.Success,
                    attempt.Value,
                    CurrentPlayer);
            }
        }

        GameInSaveableState = GameIsInSaveableStateMulti(GameAttempt);   
    }
    
    private void OnGuiSpriteLoaded()
    {
        if (GameModeSingleton.Instance.LoadSavedGame == true)
        {
            LoadGameState();
            // After loading, the attempt counter resumes at the number of attempts stored for
            // player one.
            GameAttempt = scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne].Count;
            TransitionGameState();
        }
        else
        {
            // In WiFi games only the server starts the flow here; a client does not transition.
            if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
            {
                //same as singleplayer for get started
                if (GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
                {
                    TransitionGameState();
                }
            }
            else
            {
                //start for the singleplayer
                TransitionGameState();   
            }
        }
        // Unpausing happens on every path, including a client that did not transition.
        ChangePauseState(false);
    }

    private void Start()
    {
        base.Start();
        // Called after base.Start(), by which point the footpath manager's Awake has found its
        // curves.
        footpathManager.Initialise();
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.NewGame)
        {
            GameAttempt = 0;
            // The counter is zeroed before the delayed transition so the new game's first attempt
            // starts from zero.
            StartCoroutine(DelayThenTransitionGameState());
        }
    }

    public void NewSingleTouchInput()
    {
        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
        {
            // Taps are ignored right after a state change and outside PreGame, Countdown and
            // PostGame, so they cannot skip the jump itself. WiFi clients ignore them entirely.
            if (JustChangedState == false)
            {
                if (CurrentGameState == GameState.PreGame || CurrentGameState == GameState.Countdown || CurrentGameState == GameState.PostGame)
                {
                    TransitionGameState();
                }
            }   
        }
    }
    
    /// <summary>
    /// These explicit members pass straight through to the base class members of the same name.
    /// </summary>
    void IGameManager.ChangePauseStatus(bool pause)
    {
        ChangePauseStatus(pause);
    }
    
    void IGameManager.TransitionGameState()
    {
        TransitionGameState();
    }
    
    void IGameManager.JustLoadMainMenu()
    {
        JustLoadMainMenu();
    }
    
    void IGameManager.SaveGameState()
    {
        SaveGameState();
    }
    
    void IGameManager.SendPlayerReadyToContinueMessage()
    {
        SendPlayerReadyToContinueMessage();
    }

    event GameStateChangedEventHandler IGameManager.GameStateChanged
    {
        add { GameStateChanged += value; }
        remove { GameStateChanged -= value; }
    }

    Boolean IGameManager.IsServer
    {
        get { return IsServer; }
        set { IsServer = value; }
    }

    GameState IGameManager.CurrentGameState
    {
        get { return CurrentGameState; }
    }

    CurrentPlayerEnum IGameManager.CurrentPlayer
    {
        get { return CurrentPlayer; }
    }

    Boolean IGameManager.GameInSaveableState
    {
        get { return GameInSaveableState; }
        set { GameInSaveableState = value; }
    }

    Boolean IGameManager.JustChangedState
    {
        get { return JustChangedState; }
    }

    Boolean IGameManager.NetworkHimReadyToContinue
    {
        get { return NetworkHimReadyToContinue; }
        set { NetworkHimReadyToContinue = value; }
    }

    Boolean IGameManager.NetworkMeReadyToContinue
    {
        get { return NetworkMeReadyToContinue; }
        set { NetworkMeReadyToContinue = value; }
    }
}   
