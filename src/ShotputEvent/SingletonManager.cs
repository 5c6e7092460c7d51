/*
 * Extends CommonSingletonManager with static lookups for shotput components. Each lookup finds the
 * first GameObject with a given tag and casts the wanted component from it. The input, GUI and
 * network lookups all use the Managers tag, so those components must live on that one tagged
 * object.
 */
using Common.InGame;
using Common.InGameInterfaces;
using UnityEngine;

namespace ShotputEvent
{
	public class SingletonManager : CommonSingletonManager
	{
		#region Shotput specific

		public static IShotputPlayerManager GetPlayerManager()
		{
			// Nothing is cached, so each call repeats the tag search. The as-cast yields null when
			// the object lacks the component, and if no object has the tag, FindWithTag returns
			// null and GetComponent throws.
			return GameObject.FindWithTag("Player").GetComponent(typeof(IShotputPlayerManager)) as IShotputPlayerManager;
		}

		public static IGuiSpriteUiManager GetGuiSpriteUIComponent()
		{
			return GameObject.FindWithTag("GuiSprite").GetComponent(typeof(IGuiSpriteUiManager)) as IGuiSpriteUiManager;
		}

		public static IShotputInputManager GetShotputInputManager()
		{
            return GameObject.FindWithTag("Managers").GetComponent(typeof(IShotputInputManager)) as IShotputInputManager;
		}

        public static ShotputCameraManager GetShotputCameraManager()
        {
            return GameObject.FindWithTag("MainCamera").GetComponent(typeof(ShotputCameraManager)) as ShotputCameraManager;
        }

		public static ShotputGuiManager GetShotputGuiManager()
		{
			return GameObject.FindWithTag("Managers").GetComponent(typeof(ShotputGuiManager)) as ShotputGuiManager;
		}

        public static IShotputSoundManager GetShotputSoundManager()
        {
            return GameObject.FindWithTag("Sounds").GetComponent(typeof(IShotputSoundManager)) as IShotputSoundManager;
        }

        public static ShotputNetworkManager GetShotputNetworkManager()
        {
			return GameObject.FindWithTag("Managers").GetComponent(typeof(ShotputNetworkManager)) as ShotputNetworkManager;
        }

		#endregion
	}
}
