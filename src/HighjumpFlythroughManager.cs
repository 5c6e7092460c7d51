/*
 * Registers the scene's flythrough controllers by their parent object's name: SceneStartFlythrough
 * plays on PreGame and CountDownFlythrough on Countdown.
 */
using UnityEngine;

public class HighjumpFlythroughManager : FlythroughManagerBase
{
    protected override void SetUpEventFlythroughs()
    {
        foreach (var tempController in FindObjectsOfType(typeof(FlythoughController)))
        {
            FlythoughController controller = tempController as FlythoughController;

            if (controller.transform.parent.name == "SceneStartFlythrough")
            {
                // Dictionary.Add throws if a second controller shares the same parent name.
                controllerDictionary.Add(Common.InGame.GameState.PreGame, controller);
            }
            if (controller.transform.parent.name == "CountDownFlythrough")
            {
                controllerDictionary.Add(Common.InGame.GameState.Countdown, controller);
            }
        }
    }
}
