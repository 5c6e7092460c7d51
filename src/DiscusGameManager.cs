/*
 * Drives the discus game's state machine on top of the shared base class. It scores each finished
 * throw and advances states from touch input, sprite loading and timed delays. Awake gathers the
 * player, score, network and GUI managers and hooks their events. Player state changes record
 * attempts, and game state changes schedule the next transition. The explicit interface members
 * expose the base class state to other managers. In wifi multiplayer, scoring and touch-driven
 * transitions run only on the server side.
 */
using Common.InGame;

using Common.InGameInterfaces;

using DiscusEvent;

using UnityEngine;

public class DiscusGameManager : GameManagerBase, IGameManager
{
    private IDiscusPlayerManager playerManager;

    private DiscusNetworkManager networkManager;

    private DiscusGuiManager guiManager;

    private IGuiSpriteUiManager guiSpriteComponent;

    private void Awake()
    {
        playerManager = SingletonManager.GetPlayerManager();
        scoreManager = CommonSingletonManager.GetScoreManager();
        networkManager = SingletonManager.GetDiscusNetworkManager();

        // The base class keeps its own network reference, and it gets the same discus network
        // manager.
        baseNetworkManager = networkManager;
        guiSpriteComponent = SingletonManager.GetGuiSpriteUIComponent();
        guiManager = SingletonManager.GetDiscusGuiManager();


        GameStateChanged += OnGameStateChanged;
        guiSpriteComponent.GuiSpriteLoaded += OnGuiSpriteLoaded;
        playerManager.PlayerStateChanged += OnPlayerStateChanged;

        // This runs after the subscriptions above, so any state event the base raises while it
        // initializes already reaches these handlers.
        base.Awake();
    }

    private void OnPlayerStateChanged( PlayerStateEnum playerState )
    {
        switch ( playerState )
        {
            case ( PlayerStateEnum.None ):
                break;
            case ( PlayerStateEnum.Waiting ):
                break;
            case ( PlayerStateEnum.Spinning ):
                break;
            case ( PlayerStateEnum.Throwing ):
                break;
            case ( PlayerStateEnum.AfterThrow ):
                break;
            // Landing, an early throw and a late throw all end an attempt, so each of these states
            // goes through the same scoring path.
            case ( PlayerStateEnum.AfterLand ):
            case ( PlayerStateEnum.ThrowEarly ):
            case ( PlayerStateEnum.ThrowLate ):

                // Outside wifi multiplayer this always runs; in wifi mode only the server records
                // the attempt, and the client does not score it itself.
                if ( ( GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ) || ( this.IsServer ) )
                {

                    Common.InGame.ValueSuccessAttempt attempt = playerManager.GetAttempt();
                    scoreManager.RegisterNewAttemptMulti( GameAttempt, attempt, CurrentPlayer );

                    // The server also sends the attempt number, success flag, value and player to
                    // the other side.
                    if ( ( GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi ) && ( this.IsServer ) )
                    {
                        networkManager.SendRegisterNewAttempMessage( GameAttempt, attempt.Success, attempt.Value, CurrentPlayer );
                    }

                    guiManager.UpdateScoresAfterAttempt();
                }

                // Saveable state is recomputed on every peer, even one that skipped the scoring
                // above.
                GameInSaveableState = GameIsInSaveableStateMulti( GameAttempt );

                break;
            case ( PlayerStateEnum.ThrowSuccess ):
                break;
            case ( PlayerStateEnum.ThrowFailure ):
                break;
            case ( PlayerStateEnum.Finished ):
                break;
            default:
                break;
        }
    }

    private void OnGuiSpriteLoaded()
    {
        if ( GameModeSingleton.Instance.LoadSavedGame == true )
        {
            LoadGameState();
            // A loaded game resumes at the attempt count recorded for player one; for example,
            // three saved attempts set GameAttempt to 3.
            GameAttempt = scoreManager.AttemptsDictionaryMulti[CurrentPlayerEnum.PlayerOne].Count;
            TransitionGameState();
        }
        //Wifi multiplayer is funkier than the others, we want to have identical flythroughs for both players
        else if ( GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi )
        {
            // A wifi client skips this transition, so only the server starts the flythrough.
            if ( GameModeSingleton.Instance.NetworkMode == NetworkModeEnum.Server )
            {
                TransitionGameState();
            }
        }
        else
        {
            TransitionGameState();
        }

        // Unpausing happens in every branch, including on a wifi client that did not transition.
        ChangePauseState( false );


    }

    protected void OnGameStateChanged( Common.InGame.GameState gameState )
    {
        if ( gameState == Common.InGame.GameState.Selection )
        {
            // Selection and NewGame both move on after a delay instead of waiting for input.
            StartCoroutine( DelayThenTransitionGameState() );
        }
        //Go back to character selection after game over.
        else if ( gameState == Common.InGame.GameState.NewGame )
        {
            // The attempt counter restarts at zero before the delayed transition into the next
            // game.
            GameAttempt = 0;
            StartCoroutine( DelayThenTransitionGameState() );
        }
    }

    public void NewSingleTouchInput()
    {


        if ( ( GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi ) || ( this.IsServer ) )
        {
            // Touches are ignored while JustChangedState is set, so a touch landing right after a
            // change does not advance the state a second time.
            if ( JustChangedState == false )
            {
                // Only pregame, countdown and postgame can be advanced by touch; other states are
                // left alone here.
                if ( CurrentGameState == Common.InGame.GameState.PreGame ||
                    CurrentGameState == Common.InGame.GameState.Countdown ||
                    CurrentGameState == Common.InGame.GameState.PostGame )
                {
                    this.TransitionGameState();
                }
            }
        }
    }

    /// <summary>
    /// The explicit IGameManager members below all forward to the inherited members of the same
    /// name, so interface callers read and change the same base state.
    /// </summary>
    void IGameManager.ChangePauseStatus( bool pause )
    {
        ChangePauseStatus( pause );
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

    bool IGameManager.IsServer
    {
        get { return IsServer; }
        set { IsServer = value; }
    }

    Common.InGame.GameState IGameManager.CurrentGameState
    {
        get { return CurrentGameState; }
    }

    CurrentPlayerEnum IGameManager.CurrentPlayer
    {
        get { return CurrentPlayer; }
    }

    bool IGameManager.GameInSaveableState
    {
        get { return GameInSaveableState; }
        set { GameInSaveableState = value; }
    }

    bool IGameManager.JustChangedState
    {
        get { return JustChangedState; }
    }

    bool IGameManager.NetworkHimReadyToContinue
    {
        get { return NetworkHimReadyToContinue; }
        set { NetworkHimReadyToContinue = value; }
    }

    bool IGameManager.NetworkMeReadyToContinue
    {
        get { return NetworkMeReadyToContinue; }
        set { NetworkMeReadyToContinue = value; }
    }

    /// <summary>
    /// Subscriptions through the interface go onto the inherited GameStateChanged event, the same
    /// one this class handles in OnGameStateChanged.
    /// </summary>
    event Common.InGame.GameStateChangedEventHandler IGameManager.GameStateChanged
    {
        add { GameStateChanged += value; }
        remove { GameStateChanged -= value; }
    }
}
