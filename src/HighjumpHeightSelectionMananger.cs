/*
 * Forwards height selection input to the game: step requests move the bar through the equipment
 * manager only while the game state is Selection, and an OK press advances the game state.
 */
using UnityEngine;
using Common.InGame;
using HighjumpEvent;

public class HighjumpHeightSelectionMananger : ManagerBase {
	
	private Common.InGameInterfaces.IGameManager gameManager;
	private IHeightSelectionInput heightSelectionInput;
	private Common.InGameInterfaces.IEquipmentManager equipmentManager;
	
	void Awake()
	{
		gameManager = CommonSingletonManager.GetGameManager();
		heightSelectionInput = SingletonManager.GetHeightSelectionInput();
		equipmentManager = SingletonManager.GetEquipmentManager();
	}
	
	public void NewOKPress()
	{
		gameManager.TransitionGameState();
	}
	
	public void NewHeightInput(bool up, int number)
	{
		// Requests that arrive outside selection are dropped.
		if (gameManager.CurrentGameState == GameState.Selection)
		{
			equipmentManager.MoveBar(up, number);
		}
	}
	
	protected override void MyUpdate() 
	{
	}
}
