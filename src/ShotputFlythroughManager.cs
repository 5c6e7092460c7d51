/*
 * Registers the scene's flythrough controllers by the name of each one's parent object. The one
 * under SceneStartFlythrough plays for PreGame, the one under CountDownFlythrough for Countdown,
 * and all others are skipped.
 */
using UnityEngine;

public class ShotputFlythroughManager : FlythroughManagerBase
{	
	protected override void SetUpEventFlythroughs()
	{
		foreach (object controllerObject in FindObjectsOfType(typeof(FlythoughController)))
		{
			FlythoughController flythroughController = controllerObject as FlythoughController;
		
			if (flythroughController.transform.parent.name == "SceneStartFlythrough"){
				controllerDictionary.Add(Common.InGame.GameState.PreGame, flythroughController);
			}
			else if (flythroughController.transform.parent.name == "CountDownFlythrough"){
				controllerDictionary.Add(Common.InGame.GameState.Countdown, flythroughController);
			}
		}
	}
}
