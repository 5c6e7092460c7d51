/*
 * Fills the inherited controllerDictionary by scanning the scene for flythrough controllers and
 * keying each by its parent's name, one for PreGame and one for Countdown; others are skipped.
 */
using Common.InGame;
using UnityEngine;

public class LongjumpFlythroughManager : FlythroughManagerBase
{
    protected override void SetUpEventFlythroughs()
    {
        foreach (object obj in FindObjectsOfType(typeof(FlythoughController)))
        {
            FlythoughController fController = obj as FlythoughController;

            if (fController.transform.parent.name == "SceneStartFlythrough")
            {
                // Dictionary.Add throws if a second controller maps to the same state.
                controllerDictionary.Add(GameState.PreGame, fController);
            }
            else if (fController.transform.parent.name == "CountDownFlythrough")
            {
                controllerDictionary.Add(GameState.Countdown, fController);
            }
        }
    }
}
