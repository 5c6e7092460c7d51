/*
 * Registers the scene's flythrough controllers by game state: one whose parent is named
 * SceneStartFlythrough plays in PreGame, one under CountDownFlythrough plays in Countdown, and
 * others are skipped.
 */
using Common.InGame;
using Common.InGameInterfaces;
using PolevaultEvent;
using UnityEngine;

public class PolevaultFlythroughManager : FlythroughManagerBase
{
    public PolevaultFlythroughManager()
    {

    } 

    protected override void SetUpEventFlythroughs()
    {
        foreach(object o in GameObject.FindObjectsOfType(typeof(FlythoughController)))
        {
            FlythoughController controller = o as FlythoughController;

            if(controller.transform.parent.name == "SceneStartFlythrough")
            {
                controllerDictionary.Add(GameState.PreGame,controller);
            }
            else if(controller.transform.parent.name == "CountDownFlythrough")
            {
                controllerDictionary.Add(GameState.Countdown,controller);
            }
        }
    }
}
