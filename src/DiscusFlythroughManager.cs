/*
 * Maps the scene's flythrough controllers to game states by the name of each controller's parent
 * object. This fills the base class dictionary with the pregame and countdown flythroughs.
 */
using UnityEngine;

using Common.InGame;

public class DiscusFlythroughManager : FlythroughManagerBase
{
    protected override void SetUpEventFlythroughs()
    {
        foreach ( object obj in GameObject.FindObjectsOfType( typeof( FlythoughController ) ) )
        {
            FlythoughController controller = obj as FlythoughController;
            // Dictionary.Add throws if two controllers share either parent name.
            if ( controller.transform.parent.name == "SceneStartFlythrough" )
            {
                controllerDictionary.Add( Common.InGame.GameState.PreGame, controller );
            }
            else if ( controller.transform.parent.name == "CountDownFlythrough" )
            {
                controllerDictionary.Add( Common.InGame.GameState.Countdown, controller );
            }
        }
    }
}
