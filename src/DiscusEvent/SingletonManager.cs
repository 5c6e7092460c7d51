/*
 * Static lookups for the discus event's managers, each finding a GameObject by tag and fetching a
 * component of the requested type from it. Every call searches again and caches nothing, so
 * callers such as the animation manager store the result. FindWithTag returns null when no object
 * carries the tag, and the following GetComponent call then throws. The as cast yields null when
 * the object lacks the component.
 */
using Common.InGameInterfaces;
using UnityEngine;
using Common.InGame;

namespace DiscusEvent
{
    public class SingletonManager :  CommonSingletonManager
    {
	    public static IDiscusPlayerManager GetPlayerManager()
	    {
		    return GameObject.FindWithTag("Player").GetComponent(typeof(IDiscusPlayerManager)) as  IDiscusPlayerManager;
	    }

	    public static IGuiSpriteUiManager GetGuiSpriteUIComponent()
	    {
		    return GameObject.FindWithTag("GuiSprite").GetComponent(typeof(IGuiSpriteUiManager)) as  IGuiSpriteUiManager;
	    }

	    public static IDiscusInputManager GetDiscusInputManager()
	    {
		    // The Managers tag hosts three of these lookups: input, GUI and network.
		    return GameObject.FindWithTag("Managers").GetComponent(typeof(IDiscusInputManager)) as  IDiscusInputManager;
	    }

	    public static DiscusCameraManager GetDiscusCameraManager()
	    {
		    return GameObject.FindWithTag("MainCamera").GetComponent(typeof(DiscusCameraManager)) as  DiscusCameraManager;
	    }

        public static DiscusGuiManager GetDiscusGuiManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(DiscusGuiManager)) as DiscusGuiManager;
        }

        public static IDiscusSoundManager GetDiscusSoundManager()
        {
            return GameObject.FindWithTag("Sounds").GetComponent(typeof(IDiscusSoundManager)) as IDiscusSoundManager;
        }

        public static DiscusNetworkManager GetDiscusNetworkManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(DiscusNetworkManager)) as DiscusNetworkManager;
        }
    }
}
