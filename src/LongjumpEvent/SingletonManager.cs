/*
 * Finds the long jump scene's managers by GameObject tag, adding event-specific lookups to the
 * common singleton ones. Each call searches the scene again with FindWithTag and nothing is
 * cached, so callers such as Awake methods keep the result. Several managers share the Managers
 * tag and are told apart only by the component type requested.
 */
using UnityEngine;
using LongjumpEvent;

namespace LongjumpEvent
{
    public class SingletonManager : Common.InGame.CommonSingletonManager
    {
        public static ILongjumpPlayerManager GetPlayerManager()
        {
            // FindWithTag returns null when no object carries the tag, and the chained
            // GetComponent then throws; the as cast gives null if the tagged object has no
            // matching component.
            return GameObject.FindWithTag("Player").GetComponent(typeof(ILongjumpPlayerManager)) as ILongjumpPlayerManager;
        }

        public static Common.InGameInterfaces.IGuiSpriteUiManager GetGuiSpriteUIComponent()
        {
            return GameObject.FindWithTag("GuiSprite").GetComponent(typeof(Common.InGameInterfaces.IGuiSpriteUiManager)) as Common.InGameInterfaces.IGuiSpriteUiManager;
        }

        public static ILongjumpInputManager GetLongjumpInputManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(ILongjumpInputManager)) as ILongjumpInputManager;
        }

        public static LongjumpCameraManager GetLongjumpCameraManager()
        {
            return GameObject.FindWithTag("MainCamera").GetComponent(typeof(LongjumpCameraManager)) as LongjumpCameraManager;
        }

        public static LongjumpGuiManager GetLongjumpGuiManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(LongjumpGuiManager)) as LongjumpGuiManager;
        }

        public static ILongjumpSoundManager GetLongjumpSoundManager()
        {
            return GameObject.FindWithTag("Sounds").GetComponent(typeof(ILongjumpSoundManager)) as ILongjumpSoundManager;
        }

        public static ILongjumpFootpathManager GetLongjumpFootpathManager()
        {
            return GameObject.FindWithTag("Footpath").GetComponent(typeof(ILongjumpFootpathManager)) as ILongjumpFootpathManager;
        }

        public static LongJumpNetworkManager GetLongJumpNetworkManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(LongJumpNetworkManager)) as LongJumpNetworkManager;
        }
    }
}
