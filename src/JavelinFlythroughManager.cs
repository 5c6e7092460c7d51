/*
 * Registers the scene's flythrough controllers with the base class, keyed by game state. The
 * controller under SceneStartFlythrough is used in PreGame and the one under CountDownFlythrough
 * in Countdown. Dictionary.Add throws if two controllers share the same parent name.
 */
using System;
using Common.InGame;
using UnityEngine;

public class JavelinFlythroughManager : FlythroughManagerBase {
	
	
	protected override void SetUpEventFlythroughs()
	{
		foreach (System.Object o in GameObject.FindObjectsOfType(typeof(FlythoughController)) as System.Object[])
		{
			
			FlythoughController fo = o as FlythoughController;

	
			// Reading parent.name throws for a controller with no parent. Controllers under any
			// other parent are not registered.
			if(fo.transform.parent.name == "SceneStartFlythrough"){
				controllerDictionary.Add(GameState.PreGame, fo);
				
			}else if (fo.transform.parent.name == "CountDownFlythrough"){
				controllerDictionary.Add(GameState.Countdown, fo);
			}
		}
	}

}
