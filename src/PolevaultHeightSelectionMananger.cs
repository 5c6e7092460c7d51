using UnityEngine;
using Common.InGameInterfaces;
using PolevaultEvent;

/// <summary>
/// manages the input given from the height selection input class
/// </summary>
public class PolevaultHeightSelectionMananger : ManagerBase
{
    /// <summary>
    /// Passes bar moves and OK presses from the input class on to the equipment and the game state.
    /// </summary>
    IGameManager gameManager;
    IPolevaultHeightSelectionInput heightSelectionInput;
    Common.InGameInterfaces.IEquipmentManager equipmentManager;


    #region monobehaviour

    private void Awake()
    {
        gameManager = Common.InGame.CommonSingletonManager.GetGameManager();
        heightSelectionInput = PolevaultEvent.SingletonManager.GetHeightSelectionInput();
        equipmentManager = PolevaultEvent.SingletonManager.GetEquipmentManager();
    }

    #endregion

    #region events

    /// <summary>
    /// Event hander for OK being pressed
    /// </summary>
    public void NewOKPress()
    {
         // JustChangedState stops an OK press from moving the game state twice in a row.
         if (gameManager.JustChangedState == false)
         {
             gameManager.TransitionGameState();
         }
    }


    /// <summary>
    /// Event handler for when a new vertical input occurs
    /// </summary>
    /// <param name="up">Whether the bar moves up</param>
    /// <param name="number">Number of steps the bar moves</param>
    public void NewHeightInput(bool up, int number)
    {
        // Bar moves are dropped outside the Selection state.
        if (gameManager.CurrentGameState == Common.InGame.GameState.Selection)
        {
            equipmentManager.MoveBar(up, number);
        }
    }

    #endregion

    protected override void MyUpdate()
    {        
    }
}
