/*
 * Runs the long jump's match flow on top of GameManagerBase. It starts the state sequence once the
 * GUI sprites load, records a score when an attempt ends, moves on from Selection and NewGame
 * after a delay, and moves on from PreGame, Countdown and PostGame on a touch. In Wi-Fi
 * multiplayer the server is the authority: only it starts transitions, registers attempts and
 * sends them through the network manager. Every peer still updates GameInSaveableState. The
 * explicit IGameManager members forward to the inherited ones.
 */
using Common.InGame;
using LongjumpEvent;
using Common;
using UnityEngine;
using Common.InGameInterfaces;

public class LongjumpGameManager : GameManagerBase, IGameManager
{
    private ILongjumpPlayerManager playerManager;
    private LongJumpNetworkManager networkManager;
    private LongjumpGuiManager guiManager;
    private IGuiSpriteUiManager guiSpriteComponent;

    private void Awake()
    {
        playerManager = SingletonManager.GetPlayerManager();
        guiSpriteComponent = SingletonManager.GetGuiSpriteUIComponent();
        guiManager = SingletonManager.GetLongjumpGuiManager();
        networkManager = SingletonManager.GetLongJumpNetworkManager();
        // The base class receives the same network manager; base.Awake is called after these
        // assignments and subscriptions.
        baseNetworkManager = networkManager;

        guiSpriteComponent.GuiSpriteLoaded += OnGuiSpriteLoaded;
        GameStateChanged += OnGameStateChanged;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
        base.Awake();
    }

    private void OnGuiSpriteLoaded()
    {
        if (GameModeSingleton.Instance.LoadSavedGame)
        {
            LoadGameState();
            // Resumes the attempt counter from Player One's saved attempts; two saved jumps set
            // GameAttempt to 2.
            GameAttempt = scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne].Count;
            TransitionGameState();
        }
        else if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            // A Wi-Fi client does not start the sequence here; only the server transitions.
            if (GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
            {
                TransitionGameState();
            }
        }
        else
        {
            TransitionGameState();
        }

        // Unpauses in every branch, including for a Wi-Fi client that did not transition.
        ChangePauseState(false);
    }

    private void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch (playerState)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                break;
            case PlayerStateEnum.ReadyToRun:
                break;
            case PlayerStateEnum.Running:
                break;
            case PlayerStateEnum.Jumping:
                break;
            case PlayerStateEnum.Landing:
            // Landing, JumpEarly and NoJump end an attempt, so its result is scored here.
            case PlayerStateEnum.JumpEarly:
            case PlayerStateEnum.NoJump:
                // Single-device play or the Wi-Fi server registers the attempt; a Wi-Fi client
                // skips this block.
                if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
                {
                    ValueSuccessAttempt attempt = playerManager.GetAttempt();
                    scoreManager.RegisterNewAttemptMulti(GameAttempt, attempt, CurrentPlayer);

                    if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
                    {
                        networkManager.SendRegisterNewAttempMessage(GameAttempt, attempt.Success, attempt.Value, CurrentPlayer);
                    }
            
                    scoreManager.GetHighestHeightForHeat(CurrentPlayer);
                }

                // Runs on every peer, outside the authority check.
                GameInSaveableState = GameIsInSaveableStateMulti(GameAttempt);
                break;
            case PlayerStateEnum.LandSuccess:
                break;
            case PlayerStateEnum.LandFail:
                break;
            default:
                break;
        }
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
        {
            networkManager.SendDebugMessage("In OnGameStateChanged : " + gameState);
        }

        if (gameState == GameState.Selection)
        {
            // Selection and NewGame advance on their own after the coroutine's delay instead of
            // waiting for a touch.
            StartCoroutine(DelayThenTransitionGameState());
        }

        if (gameState == GameState.NewGame)
        {
            // Reset before the delayed transition, so the new game counts attempts from zero.
            GameAttempt = 0;
            StartCoroutine(DelayThenTransitionGameState());
        }
    }

    public void NewSingleTouchInput()
    {
        if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
        {
            // JustChangedState stops a touch that arrives right after a transition from advancing
            // a second state.
            if (!JustChangedState)
            {
                if (CurrentGameState == GameState.PreGame || CurrentGameState == GameState.Countdown || CurrentGameState == GameState.PostGame)
                {
                    TransitionGameState();
                }                
            }
        }
    }

    /// <summary>
    /// Explicit IGameManager implementations that only forward to the inherited members of the same
    /// name.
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
        // Forwards to the event that Awake subscribes to, so listeners added through IGameManager
        // get the same notifications.
        add { GameStateChanged += value; }
        remove { GameStateChanged -= value; }
    }

    bool IGameManager.IsServer
    {
        get
        {
            return IsServer;
        }
        set
        {
            IsServer = value;
        }
    }

    GameState IGameManager.CurrentGameState
    {
        get
        {
            return CurrentGameState;
        }
    }

    CurrentPlayerEnum IGameManager.CurrentPlayer
    {
        get
        {
            return CurrentPlayer;
        }
    }

    bool IGameManager.GameInSaveableState
    {
        get
        {
            return GameInSaveableState;
        }
        set
        {
            GameInSaveableState = value;
        }
    }

    bool IGameManager.JustChangedState
    {
        get
        {
            return JustChangedState;
        }
    }
    bool IGameManager.NetworkHimReadyToContinue
    {
        get
        {
            return NetworkHimReadyToContinue;
        }
        set
        {
            NetworkHimReadyToContinue = value;
        }
    }
    bool IGameManager.NetworkMeReadyToContinue
    {
        get
        {
            return NetworkMeReadyToContinue;
        }
        set
        {
            NetworkMeReadyToContinue = value;
        }
    }
}
