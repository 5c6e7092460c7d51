/*
 * Switches the camera target between flythrough controllers keyed by game state. Awake lets
 * subclasses fill controllerDictionary through SetUpEventFlythroughs, then subscribes to the game
 * manager's state changes and to this object's pause changes. On a state change the previous
 * controller is paused and the new one is reset, made the camera target and unpaused. States
 * without a controller clear the target. Setting CurrentCameraTarget raises CameraTargetChanged
 * only when the value actually changes.
 */
using System.Collections.Generic;
using Common.InGame;
using Common.InGameInterfaces;
using UnityEngine;

/// <summary>
/// The flythrough manager base class is responsible for managing the CurrentCameraTarget
/// member when the game state changes.
/// </summary>
public class FlythroughManagerBase : ManagerBase, IFlythroughManager
{
    #region Members
    protected IGameManager gameManager;
    protected Dictionary<GameState, FlythoughController> controllerDictionary = new Dictionary<GameState, FlythoughController>();
    private Transform currentCameraTarget;
    private GameState previousGameState;
    #endregion

    public FlythroughManagerBase()
    {
    }

    #region Events
    public event CameraTargetChangedEventHandler CameraTargetChanged;
    #endregion
    #region MonoBehavior Methods

    void Awake()
    {
        // The dictionary is filled before the event subscriptions, so the handlers can find
        // controllers for any state they receive.
        this.SetUpEventFlythroughs();

        this.gameManager = CommonSingletonManager.GetGameManager();
        this.gameManager.GameStateChanged += this.OnGameStateChanged;
        this.PausedStateChanged += this.OnPauseStateChanged;
    }

    /// <summary>
    /// Pause changes reach only the controller mapped to the current game state; unmapped states
    /// are ignored.
    /// </summary>
    void OnPauseStateChanged(bool paused)
    {
        if (this.controllerDictionary.ContainsKey(this.gameManager.CurrentGameState) == true)
        {
            this.controllerDictionary[this.gameManager.CurrentGameState].Paused = paused;
        }
    }

    protected virtual void SetUpEventFlythroughs()
    {

    }
    #endregion

    #region IFlythroughManager Implementation

    public Transform CurrentCameraTarget 
    { 
        get
        {
            return this.currentCameraTarget;
        }
        set
        {
            if (currentCameraTarget != value)
            {
                currentCameraTarget = value;

                if (this.CameraTargetChanged != null)
                {
                    this.CameraTargetChanged(currentCameraTarget);
                }
            }

            this.currentCameraTarget = value;
        }
    }

    #endregion

    #region Protected Methods
    protected void OnGameStateChanged(GameState gameState)
    {

        // previousGameState only advances when the new state has a controller. For example, after
        // A (mapped), then B (unmapped), then C, the change to C pauses A's controller again.
        if (this.controllerDictionary.ContainsKey(this.previousGameState) == true)
        {
            this.controllerDictionary[this.previousGameState].Paused = true;
        }

        if (this.controllerDictionary.ContainsKey(gameState) == true)
        {
            this.controllerDictionary[gameState].ResetController();
            // The controller is reset before its transform becomes the target, and it is unpaused
            // only after listeners have been told about the new target.
            this.CurrentCameraTarget = this.controllerDictionary[gameState].transform;

            this.controllerDictionary[gameState].Paused = false;
            this.previousGameState = gameState;
        }
        else
        {
            this.CurrentCameraTarget = null;
        }
    }
    #endregion
}
