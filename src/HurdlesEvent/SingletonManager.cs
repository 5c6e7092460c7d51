/*
 * Static lookups for the hurdles managers. Each method finds a GameObject by tag and returns its
 * component of the requested type, cast with `as`. Every call searches the scene again, so callers
 * such as HurdlesAnimationManager store the result once. If no active object carries the tag,
 * FindWithTag returns null and the following GetComponent call throws.
 */
using Common.InGame;
using UnityEngine;
using Common.InGameInterfaces;


namespace HurdlesEvent
{
    public class SingletonManager : CommonSingletonManager
    {
        #region public methods

        public static IHurdlesPlayerManager GetPlayerManager()
        {
            return GameObject.FindWithTag("Player").GetComponent(typeof(IHurdlesPlayerManager)) as IHurdlesPlayerManager;
        }

        public static IGuiSpriteUiManager GetGuiSpriteUIComponent()
        {
            return GameObject.FindWithTag("GuiSprite").GetComponent(typeof(IGuiSpriteUiManager)) as IGuiSpriteUiManager;
        }

        public static IHurdlesInputManager GetHurdlesInputManager()
        {
            // Input, GUI and network managers all come from the first object tagged "Managers", so
            // they must be components on that same object.
            return GameObject.FindWithTag("Managers").GetComponent(typeof(IHurdlesInputManager)) as IHurdlesInputManager;
        }

        public static HurdlesCameraManager GetHurdlesCameraManager()
        {
            // Relies on the main camera keeping Unity's built-in "MainCamera" tag.
            return GameObject.FindWithTag("MainCamera").GetComponent(typeof(HurdlesCameraManager)) as HurdlesCameraManager;
        }
    
        public static HurdlesGuiManager GetHurdlesGuiManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(HurdlesGuiManager)) as HurdlesGuiManager;
        }

        public static IHurdlesSoundManager GetHurdlesSoundManager()
        {
            return GameObject.FindWithTag("Sounds").GetComponent(typeof(IHurdlesSoundManager)) as IHurdlesSoundManager;
        }

        public static IHurdlesFootpathManager GetHurdlesFootpathManager()
        {
            return GameObject.FindWithTag("Footpath").GetComponent(typeof(IHurdlesFootpathManager)) as IHurdlesFootpathManager;
        }

        public static HurdlesNetworkManager GetHurdlesNetworkManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(HurdlesNetworkManager)) as HurdlesNetworkManager;
        }

        public static HurdlesDummyPlayerManager GetHurdlesDummyPlayerManager()
        {
            // Used only for dummy runners; a scene without a "Dummy"-tagged object cannot
            // initialise one.
            return GameObject.FindWithTag("Dummy").GetComponent(typeof(HurdlesDummyPlayerManager)) as HurdlesDummyPlayerManager;
        }
        #endregion
    }
}
