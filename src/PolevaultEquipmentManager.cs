/*
 * Owns the pole-vault bar and the other equipment under this object. Awake gathers every
 * IEquipment child, keeps the bar, and turns off collisions between the bar and the mat and
 * between the bar collider and the player's colliders. Game-state changes reset, reposition,
 * freeze or release the equipment, and pause events suspend the bar's physics. MoveBar shifts a
 * shared transform in whole height steps while keeping CurrentBarHeight in the same units, and
 * sends the new height to the peer when this is the Wi-Fi multiplayer server.
 */
using System.Collections.Generic;
using Common.InGame;
using Common.InGameInterfaces;
using PolevaultEvent;
using UnityEngine;

public class PolevaultEquipmentManager : ManagerBase, IEquipmentManager
{
    private List<IEquipment> equipmentList = new List<IEquipment>();
    private PolevaultBar theBar;
    /// <summary>
    /// Upward world offset of one height step; MoveBar scales it by the step count so the transform
    /// and CurrentBarHeight move by the same amount.
    /// </summary>
    private Vector3 incrementToMoveBar;
    private Transform toMoveTransform;
    private PolevaultNetworkManager networkManager;
    private Common.InGameInterfaces.IGameManager gameManager;
    private PolevaultEvent.IPolevaultPlayerManager playerManager;
    private float currentBarHeight;
    /// <summary>
    /// Kinematic flag saved on pause so that resuming restores it instead of forcing physics on.
    /// </summary>
    private bool barWasKinematicBeforePause;

    public PolevaultEquipmentManager()
    {

    }

    public bool BarHasBeenTouchedByPlayer { get; set; }

    public Vector3 BarPosition
    {
        get
        {
            return theBar.transform.position;
        }
    }

    public Quaternion BarRotation
    {
        get
        {
            return theBar.transform.rotation;
        }
    }

    void Awake()
    {
        // Must be set before any MoveBar call, which scales this vector.
        incrementToMoveBar = new Vector3(0,PolevaultConstants.BarIncrementAmmountGame,0);
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();
        networkManager = SingletonManager.GetPolevaultNetworkManager();
        toMoveTransform = GameObject.Find("ToMove").GetComponent(typeof(Transform)) as Transform;
        gameManager.GameStateChanged += OnGameStateChanged;

        foreach(object o in gameObject.GetComponentsInChildren(typeof(IEquipment)))
        {
            equipmentList.Add(o as IEquipment);

            // If more than one bar is found, the last one is kept.
            if(o is PolevaultBar)
            {
                theBar = o as PolevaultBar;
            }
        }

        Collider barCol = null;
        Collider matCollider = null;
        Collider barMesh = null;

        // Colliders are matched by exact GameObject name.
        foreach(object o in gameObject.GetComponentsInChildren(typeof(Collider)))
        {
            if(((Collider)o).name == "MatCollider")
            {
                matCollider = ((Collider)o).collider;
            }
            else if(((Collider)o).name == "BarCollider")
            {
                barCol = ((Collider)o).collider;
            }
            else if(((Collider)o).name == "Bar")
            {
                barMesh = ((Collider)o).collider;
            }
        }

        // Stops the bar's own collider hitting the mat; skipped if either name is absent.
        if(barMesh != null && matCollider != null)
        {
            Physics.IgnoreCollision(barMesh, matCollider);
        }

        PausedStateChanged += OnPausedStateChanged;


        if(barCol != null)
        {
            // Every collider under the player transform is excluded, so the player passes through
            // BarCollider.
            foreach(object col in playerManager.PlayerTransform.GetComponentsInChildren(typeof(Collider)))
            {
                Physics.IgnoreCollision(barCol, col as Collider);
            }
        }
    }

    protected override void MyUpdate()
    {
        
    }

    void OnPausedStateChanged(bool paused)
    {
        if (paused)
        {
            // Captured only on entering pause; e.g. a bar under physics is frozen while paused and
            // released on resume, while a bar fixed by LockBarPosition stays fixed.
            barWasKinematicBeforePause = theBar.rigidbody.isKinematic;
        }
        theBar.rigidbody.isKinematic = paused || barWasKinematicBeforePause;

        if(paused)
        {

        }
        else
        {
            // Only a single-device game or the Wi-Fi server wakes the rigidbody.
            if(GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                theBar.rigidbody.WakeUp();
            }
        }
    }

    public float CurrentBarHeight
    {
        get
        {
            return currentBarHeight;
        }
        set
        {
            currentBarHeight = value;
        }
    }

    protected void OnGameStateChanged(Common.InGame.GameState gameState)
    {
        switch(gameState)
        {
            case Common.InGame.GameState.None:
                break;
            case Common.InGame.GameState.NewGame:
            case Common.InGame.GameState.LoadGame:
                break;
             case Common.InGame.GameState.PreGame:
                // Each item gets a full reset, and CurrentBarHeight returns to
                // PolevaultConstants.InitialBarHeight.
                foreach(IEquipment i in equipmentList)
                {
                    i.HardResetPosition();
                    CurrentBarHeight = PolevaultConstants.InitialBarHeight;
                }

                break;
            case Common.InGame.GameState.Selection:

                foreach(IEquipment i in equipmentList)
                {
                    i.ResetPosition();

                    // Clears the touched flag so a new attempt starts untouched.
                    BarHasBeenTouchedByPlayer = false;
                }

                break;
            case Common.InGame.GameState.Countdown:
                
                
                foreach(IEquipment i in equipmentList)
                {
                    i.SetNewPosition();
                }
                break;
            case Common.InGame.GameState.InGame:
                // Released to physics so the player can knock the bar off; PostGame freezes it
                // again.
                theBar.rigidbody.isKinematic = false;
                break;
            case Common.InGame.GameState.PostGame:
                theBar.rigidbody.isKinematic = true;
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// Any bar state other than Succeed returns true.
    /// </summary>
    public bool HasBarFallenOff()
    {
        if(theBar.CurrentBarState == BarState.Succeed)
            return false;
        else
            return true;
    }

    /// <summary>
    /// When the requested steps would reach or pass the limit, the move is cut to the fractional
    /// steps left; e.g. with 0.05 steps, height 5.50 and maximum 5.60, asking for 3 up gives
    /// (5.60-5.50)/0.05 = 2 steps, landing on 5.60 exactly.
    /// </summary>
    public void MoveBar(bool up ,int number)
    {
        if(up)
        {
            if(CurrentBarHeight + (PolevaultConstants.BarIncrementAmmountGame*number) < PolevaultConstants.BarHeightMaximum)
            {
                toMoveTransform.position = toMoveTransform.position + (incrementToMoveBar*number);
                CurrentBarHeight = CurrentBarHeight + (PolevaultConstants.BarIncrementAmmountGame*number);
            }
            else
            {
                float increment = (PolevaultConstants.BarHeightMaximum - CurrentBarHeight)/PolevaultConstants.BarIncrementAmmountGame;
                toMoveTransform.position = toMoveTransform.position + (incrementToMoveBar*increment);
                CurrentBarHeight = CurrentBarHeight + (PolevaultConstants.BarIncrementAmmountGame*increment);
            }
        }
        else
        {
            // Mirror of the upward case, clamping at BarHeightMinimum.
            if(CurrentBarHeight - (PolevaultConstants.BarIncrementAmmountGame*number) > PolevaultConstants.BarHeightMinimum)
            {
                toMoveTransform.position = toMoveTransform.position - (incrementToMoveBar*number);
                CurrentBarHeight = CurrentBarHeight - (PolevaultConstants.BarIncrementAmmountGame*number);
            }
            else
            {
                float increment = (CurrentBarHeight - PolevaultConstants.BarHeightMinimum)/PolevaultConstants.BarIncrementAmmountGame;
                toMoveTransform.position = toMoveTransform.position - (incrementToMoveBar*increment);
                CurrentBarHeight = CurrentBarHeight - (PolevaultConstants.BarIncrementAmmountGame*increment);
            }
        }

        // Sent after every call in that mode, including calls that moved nothing.
        if(GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && gameManager.IsServer)
        {
            networkManager.SendBarHeightMessage(CurrentBarHeight);
        }
    }

    /// <summary>
    /// Rounds the gap to whole steps, so the result lands on the step grid from the current height;
    /// e.g. 5.50 to 5.37 with 0.05 steps is 2.6, rounded to 3 down, ending at 5.35. Equal heights
    /// do nothing and send no message.
    /// </summary>
    public void MoveBar(float finalPosition)
    {
        float  dist = CurrentBarHeight - finalPosition;

        if(dist > 0) // move position downwards
        {
            float increment = dist/PolevaultConstants.BarIncrementAmmountGame;
            int intInc = Mathf.RoundToInt(increment);
            MoveBar(false,intInc);
        }
        else if(dist < 0) 
        {
            dist = -dist;

            float increment = dist/PolevaultConstants.BarIncrementAmmountGame;
            int intInc = Mathf.RoundToInt(increment);
            MoveBar(true,intInc);
        }
    }

    public void LockBarPosition()
    {
        theBar.rigidbody.isKinematic = true;
    }

    /// <summary>
    /// Sets the pose directly with no smoothing, so each call jumps the bar to the received values.
    /// </summary>
    public void NetworkUpdateBarPositionRotation(Vector3 newPosition, Quaternion newRotation)
    {
        theBar.transform.position = newPosition;
        theBar.transform.rotation = newRotation;
    }
}
