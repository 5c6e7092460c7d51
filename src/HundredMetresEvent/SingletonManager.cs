/*
 * Finds the hundred metres managers in the scene by tag, and adds these lookups to the common ones
 * inherited from CommonSingletonManager. Each getter searches again on every call and casts the
 * first matching object's component, so callers store the result.
 */
using UnityEngine;
using Common.InGame;
using Common.InGameInterfaces;

namespace HundredMetresEvent {
	public class SingletonManager : CommonSingletonManager {
	
		/// <summary>
		/// FindWithTag returns null when no object has the tag, and then GetComponent throws. The
		/// "as" cast gives null when the tagged object lacks the component.
		/// </summary>
		public static IHundredMetresPlayerManager GetPlayerManager() {
			return GameObject.FindWithTag("Player").GetComponent(typeof(IHundredMetresPlayerManager)) as IHundredMetresPlayerManager;
		}
		
		public static IGuiSpriteUiManager GetGuiSpriteUIComponent() {
			return GameObject.FindWithTag("GuiSprite").GetComponent(typeof(IGuiSpriteUiManager)) as IGuiSpriteUiManager;
		}
		
		/// <summary>
		/// The input, GUI and network managers all live on the single object tagged "Managers".
		/// </summary>
		public static IHundredMetresInputManager GetHundredMetresInputManager() {
			return GameObject.FindWithTag("Managers").GetComponent(typeof(IHundredMetresInputManager)) as IHundredMetresInputManager;
		}
		
		public static HundredMetresCameraManager GetHundredMetresCameraManager() {
			return GameObject.FindWithTag("MainCamera").GetComponent(typeof(HundredMetresCameraManager)) as HundredMetresCameraManager;
		}
		
		public static HundredMetresGuiManager GetHundredMetresGuiManager() {
			return GameObject.FindWithTag("Managers").GetComponent(typeof(HundredMetresGuiManager)) as HundredMetresGuiManager;
		}
		
		public static IHundredMetresSoundManager GetHundredMetresSoundManager() {
			return GameObject.FindWithTag("Sounds").GetComponent(typeof(IHundredMetresSoundManager)) as IHundredMetresSoundManager;
		}
		
		public static IHundredMetresFootpathManager GetHundredMetresFootpathManager() {
			return GameObject.FindWithTag("Footpath").GetComponent(typeof(IHundredMetresFootpathManager)) as IHundredMetresFootpathManager;
		}
		
		public static HundredMetresNetworkManager GetHundredMetresNetworkManager() {
			return GameObject.FindWithTag("Managers").GetComponent(typeof(HundredMetresNetworkManager)) as HundredMetresNetworkManager;
		}
		
		/// <summary>
		/// Only the dummy runner is tagged "Dummy". The animation manager calls this instead of
		/// GetPlayerManager when IsDummy is set.
		/// </summary>
		public static HundredMetresDummyPlayerManager GetHundredMetresDummyPlayerManager() {
			return GameObject.FindWithTag("Dummy").GetComponent(typeof(HundredMetresDummyPlayerManager)) as HundredMetresDummyPlayerManager;
		}
	}
}
