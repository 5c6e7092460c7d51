/*
 * Registers each scene FlythoughController by its parent's name. The one under
 * SceneStartFlythrough maps to PreGame, the one under CountDownFlythrough maps to Countdown, and
 * any others are ignored.
 */
using UnityEngine;

public class FourHundredFlythroughManager : FlythroughManagerBase 
{

	protected override void SetUpEventFlythroughs()
	{
		foreach (object o in GameObject.FindObjectsOfType(typeof(FlythoughController)))
		{
			FlythoughController controller =  o as FlythoughController;
			
			if(controller.transform.parent.gameObject.name == "SceneStartFlythrough")
			{
				controllerDictionary.Add(Common.InGame.GameState.PreGame, controller);
			}
			else if(controller.transform.parent.gameObject.name == "CountDownFlythrough")
			{
				controllerDictionary.Add(Common.InGame.GameState.Countdown, controller);
			}
		}		
	}




}
