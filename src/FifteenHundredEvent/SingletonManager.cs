/*
 * Static lookups that find a tagged GameObject and return its component of the requested type.
 */
using Common.InGameInterfaces;
using UnityEngine;
namespace FifteenHundredEvent
{
	public class SingletonManager : Common.InGame.CommonSingletonManager
	{
		/// <summary>
		/// Each getter searches by tag on every call, so callers fetch once and keep the result, as
		/// the camera manager's Awake does. The as cast gives null when the found object lacks the
		/// component. A missing tagged object throws on GetComponent.
		/// </summary>
		public static IFifteenHundredPlayerManager GetPlayerManager ()
		{
			return (GameObject.FindWithTag("Player").GetComponent(typeof(IFifteenHundredPlayerManager)) as IFifteenHundredPlayerManager);
		}
		
		public static IGuiSpriteUiManager GetGuiSpriteUIComponent ()
		{
			return (GameObject.FindWithTag("GuiSprite").GetComponent(typeof(IGuiSpriteUiManager)) as IGuiSpriteUiManager);
		}
		
		public static IFifteenHundredInputManager GetFifteenHundredInputManager ()
		{
			// The Managers tag serves the input, GUI and network manager lookups.
			return (GameObject.FindWithTag("Managers").GetComponent(typeof(IFifteenHundredInputManager)) as IFifteenHundredInputManager);
		}
		
		public static FifteenHundredCameraManager GetFifteenHundredCameraManager()
		{
			return (GameObject.FindWithTag("MainCamera").GetComponent(typeof(FifteenHundredCameraManager)) as FifteenHundredCameraManager);
		}
		
		public static FifteenHundredGuiManager GetFifteenHundredGuiManager()
		{
			return (GameObject.FindWithTag("Managers").GetComponent(typeof(FifteenHundredGuiManager)) as FifteenHundredGuiManager);
		}
		
		public static IFifteenHundredSoundManager GetFifteenHundredSoundManager ()
		{
			return (GameObject.FindWithTag("Sounds").GetComponent(typeof(IFifteenHundredSoundManager)) as IFifteenHundredSoundManager);
		}
		
		public static IFifteenHundredFootpathManager GetFifteenHundredFootpathManager()
		{
			return (GameObject.FindWithTag("Footpath").GetComponent(typeof(IFifteenHundredFootpathManager)) as IFifteenHundredFootpathManager);
		}
		
		public static FifteenHundredNetworkManager GetFifteenHundredNetworkManager ()
		{
			return (GameObject.FindWithTag("Managers").GetComponent(typeof(FifteenHundredNetworkManager)) as FifteenHundredNetworkManager);
		}
		
		public static FifteenHundredDummyPlayerManager GetFifteenHundredDummyPlayerManager()
		{
			return (GameObject.FindWithTag("Dummy").GetComponent(typeof(FifteenHundredDummyPlayerManager)) as FifteenHundredDummyPlayerManager);
		}
	}
}
