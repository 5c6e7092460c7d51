/*
 * Runs the pole-vault round on top of GameManagerBase. Awake wires the player, GUI, footpath and
 * network managers; the state sequence starts once the GUI sprites have loaded and advances on
 * single touches in PreGame, Countdown and PostGame. When a jump reaches an end state, the attempt
 * is recorded in the score manager and, on the Wi-Fi multiplayer server, sent to the peer, then
 * every peer recomputes whether the game can be saved. The IGameManager members at the end forward
 * to the inherited members.
 */
using System.Collections;
using Common;
using Common.InGame;
using Common.InGameInterfaces;
using PolevaultEvent;

using UnityEngine;

public class PolevaultGameManager : GameManagerBase, Common.InGameInterfaces.IGameManager
{

    private bool transitionDisabledForPeriod = false;

    private PolevaultEvent.IPolevaultPlayerManager playerManager;
    private PolevaultNetworkManager networkManager;
    private PolevaultGuiManager guiManager;
    private Common.InGameInterfaces.IGuiSpriteUiManager guiSpriteComponent;
    private PolevaultEvent.IPolevaultFootpathManager footpathManager;

    public PolevaultGameManager()
    {

    }

    void Awake()
    {
        playerManager = SingletonManager.GetPlayerManager();
        guiSpriteComponent = SingletonManager.GetGuiSpriteUIComponent();
        guiManager = SingletonManager.GetPolevaultGuiManager();
        footpathManager = SingletonManager.GetPolevaultFootpathManager();
        networkManager = SingletonManager.GetPolevaultNetworkManager();
        
        // Handed to the base class before base.Awake runs.
        baseNetworkManager = networkManager;

        GameStateChanged += OnGameStateChanged;
        guiSpriteComponent.GuiSpriteLoaded += OnGuiSpriteLoaded;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;
        // base.Awake runs last, after every reference and handler here is in place.
        base.Awake();
    }

    void Start()
    {
        base.Start();
        // Unity runs every Awake before any Start, so the footpath manager has already found its
        // curves.
        footpathManager.Initialise();
    }

    void OnPlayerStateChanged(PlayerStateEnum playerState)
    {
        switch(playerState)
        {
            // Early, late, success and fail jumps end the attempt; StartJump and JumpOver do not.
            case PlayerStateEnum.JumpEarly:
            case PlayerStateEnum.JumpLate:
            case PlayerStateEnum.JumpSuccess:
            case PlayerStateEnum.JumpFail:
            
               DoEndOfGameSaveStuff();
                break;
                
            default:
            break;
        }
    }

    void DoEndOfGameSaveStuff()
    {
        // Only a single-device game or the Wi-Fi server records the attempt.
        if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi  || IsServer)
        {
            ValueSuccessAttempt va = playerManager.GetAttempt();
            scoreManager.RegisterNewAttemptMulti(GameAttempt,va,CurrentPlayer);

            scoreManager.GetHighestHeightForHeat(CurrentPlayer);

            if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && IsServer)
            {
                networkManager.SendRegisterNewAttempMessage(GameAttempt,va.Success,va.Value,CurrentPlayer);
            }
        }

        // Runs on every peer, so clients also update GameInSaveableState from their own attempt
        // count.
        GameInSaveableState = GameIsInSaveableStateMulti(GameAttempt);
    }

    void OnGuiSpriteLoaded()
    {
        if(GameModeSingleton.Instance.LoadSavedGame)
        {
            LoadGameState();

            // A loaded game resumes its attempt count from the number of player one's stored
            // attempts.
            GameAttempt = scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne].Count;

            TransitionGameState();
        }
        else 
        {
            // On Wi-Fi only the server transitions here; a client does not.
            if(GameModeSingleton.Instance.CurrentPlayerMode ==  PlayerMode.MultiplayerWifi)
            {
                if(GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server)
                {
                    TransitionGameState();
                }
            }
            else
            {
                TransitionGameState();
            }
        }

        // Unpauses in every branch.
        ChangePauseState(false);
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        switch(gameState)
        {
            case GameState.None:
                break;
            case GameState.NewGame:
                // The attempt counter restarts at zero, and the next state follows via
                // DelayThenTransitionGameState.
                GameAttempt = 0;
                StartCoroutine(DelayThenTransitionGameState());
                break;
            case GameState.LoadGame:
                break;
            case GameState.PreGame:
            break;
            case GameState.Countdown:
                break;
            case GameState.InGame:
                break;
            case GameState.Selection:
                break;
            case GameState.PostGame:
                break;
            default:
                break;
        }
    }

    public void NewSingleTouchInput()
    {	
        print("New Single Touch Input : state is "+TransitionDisabledForPeriod);
        print("New Single Touch Input: "+JustChangedState);

        // Only a single-device game or the Wi-Fi server acts on touches.
        if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || IsServer)
        {
            // JustChangedState is the gate here; TransitionDisabledForPeriod is only printed and
            // exposed through its property.
            if(JustChangedState == false)
            {
                if(CurrentGameState == GameState.PreGame || 
                   CurrentGameState == GameState.Countdown ||
                   CurrentGameState == GameState.PostGame)
                {
                    print("transitioning after single touch");
                    TransitionGameState();
                    // Opens a 0.2-second window in which TransitionDisabledForPeriod reads true.
                    StartCoroutine(DisableTransitionForPeriod());
                }
            }
        }
    }

    public bool TransitionDisabledForPeriod
    {
        get
        {
            return transitionDisabledForPeriod;
        }
        set
        {
            print("Setting transition disabled state to "+value);
            transitionDisabledForPeriod = value;
        }
    }

    IEnumerator  DisableTransitionForPeriod()
    {
        TransitionDisabledForPeriod = true;

        // WaitForSeconds uses scaled time, so with Time.timeScale at zero the flag stays set until
        // time runs again.
        yield return new WaitForSeconds(0.2f);

        TransitionDisabledForPeriod = false;
    }


    #region IGameManagerImplementation

    /// <summary>
    /// Each explicit interface member forwards to the inherited member, so callers holding an
    /// IGameManager reach the same state as this class.
    /// </summary>
    void Common.InGameInterfaces.IGameManager.ChangePauseStatus(bool pause)
    {
        ChangePauseStatus(pause);
    }

    void Common.InGameInterfaces.IGameManager.TransitionGameState()
    {
        TransitionGameState();
    }

    void Common.InGameInterfaces.IGameManager.JustLoadMainMenu()
    {
        JustLoadMainMenu();
    }

    void Common.InGameInterfaces.IGameManager.SaveGameState()
    {
        SaveGameState();
    }

    void Common.InGameInterfaces.IGameManager.SendPlayerReadyToContinueMessage()
    {
        SendPlayerReadyToContinueMessage();
    }
        

    bool Common.InGameInterfaces.IGameManager.IsServer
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

    GameState Common.InGameInterfaces.IGameManager.CurrentGameState
    {
        get
        {
            return CurrentGameState;
        }
    }
    CurrentPlayerEnum Common.InGameInterfaces.IGameManager.CurrentPlayer
    {
        get
        {
            return CurrentPlayer;
        }
    }

    bool Common.InGameInterfaces.IGameManager.GameInSaveableState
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
    bool Common.InGameInterfaces.IGameManager.JustChangedState
    {
        get
        {
            return JustChangedState;
        }
    }
    bool Common.InGameInterfaces.IGameManager.NetworkHimReadyToContinue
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
    bool Common.InGameInterfaces.IGameManager.NetworkMeReadyToContinue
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

    /// <summary>
    /// Handlers added through the interface join the same GameStateChanged event this class
    /// subscribes to in Awake.
    /// </summary>
    event GameStateChangedEventHandler Common.InGameInterfaces.IGameManager.GameStateChanged
    {
        add
        {
            GameStateChanged += value;
        }
        remove
        {
            GameStateChanged -= value;
        }
    }

    #endregion
}
