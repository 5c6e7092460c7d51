/*
 * Registers the scene's flythrough controllers by parent object name: "SceneStartFlythrough" for
 * PreGame and "CountDownFlythrough" for Countdown; others are ignored.
 */
using UnityEngine;

public class FifteenHundredFlythroughManager : FlythroughManagerBase 
{
	protected override void SetUpEventFlythroughs ()
	{
		foreach(var flythroughController in FindObjectsOfType(typeof(FlythoughController)))
		{
			FlythoughController fC = flythroughController as FlythoughController;
			
			if(fC.transform.parent.name == "SceneStartFlythrough")
			{
				// Dictionary.Add throws if two controllers map to the same state.
				controllerDictionary.Add(Common.InGame.GameState.PreGame, fC);
			}
			else if(fC.transform.parent.name == "CountDownFlythrough")
			{

				controllerDictionary.Add(Common.InGame.GameState.Countdown, fC);
			}
		}
	}
}
