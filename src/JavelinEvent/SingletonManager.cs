/*
 * Finds javelin event components by scene tag, extending the common lookup class. Every call runs
 * a fresh FindWithTag and GetComponent, so the managers here call these once in Awake and keep the
 * result. The Managers tag serves four lookups. If no object carries the tag, reading the
 * component fails with a null reference; if the component is missing, the cast returns null.
 */
using Common.InGame;
using Common.InGameInterfaces;

using UnityEngine;

namespace JavelinEvent
{
	public class SingletonManager : CommonSingletonManager
	{
		

		public static IJavelinPlayerManager GetPlayerManager ()
		{
			// The lookup is by interface type, so whichever component on the Player object
			// implements IJavelinPlayerManager is returned.
			return (GameObject.FindWithTag ("Player").GetComponent (typeof(IJavelinPlayerManager))) as IJavelinPlayerManager;
		}		
		
		public static IGuiSpriteUiManager GetGuiSpriteUIComponent ()
		{
			return (GameObject.FindWithTag ("GuiSprite").GetComponent (typeof(IGuiSpriteUiManager))) as IGuiSpriteUiManager;
		}
		
		
		
		public static IJavelinInputManager GetJavelinInputManager ()
		{
			return (GameObject.FindWithTag ("Managers").GetComponent (typeof(IJavelinInputManager))) as IJavelinInputManager;
		}

		public static JavelinCameraManager GetJavelinCameraManager ()
		{
			return (GameObject.FindWithTag ("MainCamera").GetComponent (typeof(JavelinCameraManager))) as JavelinCameraManager;
		}

		public static JavelinGuiManager GetJavelinGuiManager ()
		{
			return (GameObject.FindWithTag ("Managers").GetComponent (typeof(JavelinGuiManager))) as JavelinGuiManager;
		}
		

		public static IJavelinSoundManager GetJavelinSoundManager ()
		{
			return (GameObject.FindWithTag ("Sounds").GetComponent (typeof(IJavelinSoundManager))) as IJavelinSoundManager;
		}

		public static JavelinNetworkManager GetLongJumpNetworkManager ()
		{
			return (GameObject.FindWithTag ("Managers").GetComponent (typeof(JavelinNetworkManager))) as JavelinNetworkManager;
		}

	}
}
