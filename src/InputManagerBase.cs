/*
 * Dispatches input each frame by game state. In the listed non-play states, any touch beginning
 * this frame is forwarded to the game manager; in InGame, ProcessAllInGameInput, empty here,
 * handles the input. MyUpdate runs only while the manager isn't paused, per ManagerBase.
 */
using UnityEngine;
using Common.InGameInterfaces;
using Common.InGame;

public class InputManagerBase : ManagerBase
{
    /// <summary>
    /// Not assigned in this class, so a subclass must set it before the first unpaused Update.
    /// </summary>
    protected IGameManager gameManager;

    protected override void MyUpdate()
    {
        switch (gameManager.CurrentGameState)
        {
            case GameState.None:
            default:
                break;
            case GameState.NewGame:
            case GameState.LoadGame:
            case GameState.PreGame:
            case GameState.Countdown:
            case GameState.PostGame:
            case GameState.EventSummary:
                // In wifi multiplayer only the server forwards these touches; every other player
                // mode forwards them.
                if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi)
                {
                    if (gameManager.IsServer)
                        SingleTouchInput();
                }
                else
                    SingleTouchInput();
                break;
            case GameState.InGame:
                ProcessAllInGameInput();
                break;
        }
    }

    protected virtual void ProcessAllInGameInput()
    {
    }

    private void SingleTouchInput()
    {
        // Several touches beginning in one frame each produce their own NewSingleTouchInput call.
        foreach (Touch touch in Input.touches)
        {
            if (touch.phase == TouchPhase.Began)
            {
                gameManager.NewSingleTouchInput();
            }

        }
    }
}
