/*
 * Files each scene FlythoughController in controllerDictionary under PreGame or Countdown
 * according to its parent's name. Others are skipped, and a second controller under either name
 * makes Add throw.
 */
using HurdlesEvent;
using Common.InGame;
using UnityEngine;
using Common.InGameInterfaces;

public class HurdlesFlythroughManager : FlythroughManagerBase 
{
	protected override void SetUpEventFlythroughs()
	{
		foreach ( FlythoughController t in GameObject.FindObjectsOfType(typeof(FlythoughController)) )
		{
			if ( t.transform.parent.name == "SceneStartFlythrough" ) 
			{
				controllerDictionary.Add(GameState.PreGame, t);
			}
			else if ( t.transform.parent.name == "CountDownFlythrough" ) 
			{
				controllerDictionary.Add(GameState.Countdown, t);
			}     
		}
	}
}
