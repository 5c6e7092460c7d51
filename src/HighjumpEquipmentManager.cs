/*
 * Owns the high jump equipment. In Awake it gathers every child IEquipment, picks out the bar, and
 * sets which colliders ignore each other among the bar, mat and player. Game state changes then
 * take the equipment through a hard reset, a soft reset, a new placement, live physics and finally
 * freezing. Pausing saves the bar's kinematic flag and restores it on unpause. The bar height is a
 * number kept alongside the ToMove transform, and MoveBar shifts both in fixed steps clamped
 * between a minimum and a maximum.
 */
using System.Collections.Generic;
using Common.InGameInterfaces;
using UnityEngine;
using Common.InGame;
using HighjumpEvent;
using Common;

public class HighjumpEquipmentManager : ManagerBase, IEquipmentManager
{ 
    private HighjumpBar theBar;
    private List<IEquipment> equipmentList = new List<IEquipment>();
    private HighjumpNetworkManager networkManager;
    private IGameManager gameManager;
    private IHighjumpPlayerManager playerManager;
    private Transform toMoveTransform;
    /// <summary>
    /// Logical bar height, kept in step with ToMove's position by MoveBar and set back to the
    /// initial height on PreGame.
    /// </summary>
    private float currentBarHeight;
    private Vector3 incrementToMoveBar;
    /// <summary>
    /// Kinematic flag recorded when a pause starts, so unpausing puts the bar back as it was rather
    /// than always making it dynamic.
    /// </summary>
    private bool barWasKinematicBeforePause;

    public bool BarHasBeenTouchedByPlayer { get; set; }

    public Vector3 BarPosition
    {
        get { return  theBar.transform.position; }
    }

    public Quaternion BarRotation 
    {
        get { return theBar.transform.rotation; }
    }

    private void Awake()
    {   
        incrementToMoveBar = new Vector3(0, HighjumpConstants.BarIncrementAmmountGame, 0);
        gameManager = CommonSingletonManager.GetGameManager();
        playerManager = SingletonManager.GetPlayerManager();//have to use the highjump manager rather than the common manager 
        networkManager = SingletonManager.GetHighjumpNetworkManager();
        
        // The bar is raised or lowered by moving the whole ToMove object, so anything parented
        // under it moves too.
        toMoveTransform = GameObject.Find("ToMove").GetComponent(typeof(Transform)) as Transform;
        gameManager.GameStateChanged += OnGameStateChanged;
        
        foreach (var foundObject in gameObject.GetComponentsInChildren(typeof(IEquipment)))
        {
            equipmentList.Add(foundObject as IEquipment);
            if (foundObject is HighjumpBar)
            {
                theBar = foundObject as HighjumpBar;
            }
        }
           
        //now set up the collisions
        Collider barCollider = null;
        Collider matCollider = null;
        Collider theCollider = null;
            
        // Colliders are matched by object name. If a name is missing, its variable stays null and
        // the matching exclusion below is skipped.
        foreach (var foundObject in gameObject.GetComponentsInChildren(typeof(Collider)))
        {
            if ((foundObject as Collider).name == "MatCollider")
            {
                matCollider = (foundObject as Collider).collider;
            }
            if ((foundObject as Collider).name == "BarCollider")
            {
                barCollider = (foundObject as Collider).collider;
            }            
            if ((foundObject as Collider).name == "Bar")
            {
                theCollider = (foundObject as Collider).collider; 
            }   
        }
            
        // let bar pass through mat
        if (theCollider != null && matCollider != null)
        {
            Physics.IgnoreCollision(theCollider, matCollider);            
        }

        PausedStateChanged += OnPausedStateChanged;

        // let player pass through the barCollider
        if(barCollider != null)
        {
            // Every collider under the player, child objects included, ignores BarCollider. This
            // needs the player object to exist when Awake runs.
            foreach (var foundObject in playerManager.PlayerTransform.GetComponentsInChildren(typeof(Collider)))  
            {
                Physics.IgnoreCollision(barCollider, foundObject as Collider);
            }
        }
    }

    protected override void MyUpdate()
    {
    }

    private void OnPausedStateChanged(bool paused)
    {
        if (paused)
        {
            // Recorded only when a pause begins. On unpause the value from the last pause is
            // reused, and it is false if no pause came first.
            barWasKinematicBeforePause = theBar.rigidbody.isKinematic;
        }
        theBar.rigidbody.isKinematic = paused || barWasKinematicBeforePause;
        if (paused == true)
        {
            
        }
        else
        {
            // A WiFi client does not wake the bar, matching InGame below, where only a server or
            // local game turns bar physics on.
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                theBar.rigidbody.WakeUp();
            }
        }
    }

    public float CurrentBarHeight
    {
        get { return currentBarHeight; }
        set { currentBarHeight = value; }
    }

    protected void OnGameStateChanged(GameState gameState)
    {
        if (gameState == GameState.PreGame)
        {
            foreach (var equipment in equipmentList)
            {
                equipment.HardResetPosition();
                // Set inside the loop, so the height is reset once per equipment item, and not at
                // all when the list is empty.
                CurrentBarHeight = HighjumpConstants.InitialBarHeight;
            }
        }
        else if (gameState == GameState.Selection)
        {
            foreach (var equipment in equipmentList)
            {
                equipment.ResetPosition();
            }
            // The true argument includes inactive objects, so pegs hidden by BarFallenOffDropBar
            // are found and shown again for the next attempt.
            foreach (BoxCollider boxCollider in gameObject.GetComponentsInChildren(typeof(BoxCollider), true))
            {
                if (boxCollider.name == "Peg")
                {
                    boxCollider.gameObject.SetActive(true);
                }
            }
            BarHasBeenTouchedByPlayer = false;
        }
        else if (gameState == GameState.Countdown)
        {
            foreach (var equipment in equipmentList)
            {
                equipment.SetNewPosition();
            }
        }
        else if (gameState == GameState.InGame)
        {
            if (GameModeSingleton.Instance.CurrentPlayerMode != PlayerMode.MultiplayerWifi || gameManager.IsServer)
            {
                theBar.rigidbody.isKinematic = false;
            }
        }
        else if (gameState == GameState.PostGame)
        {
            theBar.rigidbody.isKinematic = true;
        }
    }

    public bool HasBarFallenOff()
    {
        // Any bar state other than Succeed counts as fallen off.
        return theBar.CurrentBarState != BarState.Succeed;
    }

    /// <summary>
    /// Steps the bar by a number of increments, clamped to the height limits. E.g. with height 2.0,
    /// increment 0.1 and maximum 2.25, moving up 5 gives 2.5, which is not below 2.25. So count
    /// becomes 2.5 fractional steps and the bar stops exactly at 2.25. A result equal to a limit
    /// also takes the clamping branch, with the same outcome.
    /// </summary>
    public void MoveBar(bool up, int number)
    {
        if (up)
        {
            if (CurrentBarHeight + HighjumpConstants.BarIncrementAmmountGame * number < HighjumpConstants.BarHeightMaximum)  
            {
                toMoveTransform.position += incrementToMoveBar * number;
                CurrentBarHeight += HighjumpConstants.BarIncrementAmmountGame * number;
            }
            else//reach the top
            {
                float count = (HighjumpConstants.BarHeightMaximum - CurrentBarHeight) / HighjumpConstants.BarIncrementAmmountGame;
                toMoveTransform.position += incrementToMoveBar * count;
                CurrentBarHeight += HighjumpConstants.BarIncrementAmmountGame * count;
            }
        }
        else
        {
            if (CurrentBarHeight - HighjumpConstants.BarIncrementAmmountGame * number > HighjumpConstants.BarHeightMinimum)//bottom height
            {
                toMoveTransform.position -= incrementToMoveBar * number;
                CurrentBarHeight -= HighjumpConstants.BarIncrementAmmountGame * number;
            }
            else//reach the bottom
            {
                float count = (CurrentBarHeight - HighjumpConstants.BarHeightMinimum) / HighjumpConstants.BarIncrementAmmountGame;
                toMoveTransform.position -= incrementToMoveBar * count;
                CurrentBarHeight -= HighjumpConstants.BarIncrementAmmountGame * count;
            }
        }

        // Only a WiFi server broadcasts the new height; local games and clients just move their
        // own copy.
        if (GameModeSingleton.Instance.CurrentPlayerMode == PlayerMode.MultiplayerWifi && gameManager.IsServer)
        {
            networkManager.SendBarHeightMessage(CurrentBarHeight);
        }
    }

    /// <summary>
    /// Turns an absolute target height into whole steps, rounding to the nearest increment, then
    /// calls the stepping overload so the limits still apply. E.g. current 1.80, target 2.03,
    /// increment 0.05: the difference is -0.23, which gives 4.6, rounded to 5 steps up, ending at
    /// 2.05. Equal heights move nothing and send no message.
    /// </summary>
    public void MoveBar(float finalPosition)
    {
        float heightDifference = CurrentBarHeight - finalPosition;
        if (heightDifference > 0)
        {
            float number = heightDifference / HighjumpConstants.BarIncrementAmmountGame;
            int finalNumber = Mathf.RoundToInt(number);
            MoveBar(false, finalNumber);
        }
        else if (heightDifference < 0)
        {
            heightDifference = -heightDifference;
            float number = heightDifference/ HighjumpConstants.BarIncrementAmmountGame;
            int finalNumber = Mathf.RoundToInt(number);
            MoveBar(true, finalNumber);
        }
    }

    public void LockBarPosition()
    {
        theBar.rigidbody.isKinematic = true;
    }

    public void NetworkUpdateBarPositionRotation(Vector3 newPosition, Quaternion newRotation)
    {
        theBar.transform.position = newPosition;
        theBar.transform.rotation = newRotation;
    }
    
    internal void BarFallenOffDropBar()
    {
        // Without the includeInactive flag only active pegs are found. Hiding them removes the
        // bar's support, and the Selection state shows them again.
        foreach (BoxCollider boxCollider in gameObject.GetComponentsInChildren(typeof(BoxCollider)))
        {
            if (boxCollider.name == "Peg")
            {
                boxCollider.gameObject.SetActive(false);
            }
        }
    }
}
