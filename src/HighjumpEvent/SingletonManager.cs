/*
 * Looks up the event's managers by scene tag. Each static getter finds one GameObject with
 * GameObject.FindWithTag and returns its component of the requested type, and the as cast yields
 * null when that object has no such component. Nothing is cached, so every call searches the scene
 * again, and callers store the result, typically in Awake.
 */
using UnityEngine;

namespace HighjumpEvent
{
	public class SingletonManager : Common.InGame.CommonSingletonManager
	{
		public static IHighjumpInputManager GetInputManager()
		{
			// Five getters read from the "Managers" object, which must carry the input, score,
			// height selection input, height selection manager and network manager components.
			return GameObject.FindWithTag("Managers").GetComponent(typeof(IHighjumpInputManager)) as IHighjumpInputManager;
		}
		
		public static IHighjumpPlayerManager GetPlayerManager()
		{
			// When no object has the tag, FindWithTag returns null and the GetComponent call
			// throws instead of returning null.
			return GameObject.FindWithTag("Player").GetComponent(typeof(IHighjumpPlayerManager)) as IHighjumpPlayerManager;
		}
		
		public static HighjumpCameraManager GetCameraManager()
		{
			return GameObject.FindWithTag("MainCamera").GetComponent(typeof(HighjumpCameraManager)) as HighjumpCameraManager;
		}
		
		public static HighjumpGuiManager GetGuiManager()
		{
			return GameObject.FindWithTag("Gui").GetComponent(typeof(HighjumpGuiManager)) as HighjumpGuiManager;
		}
		
		public static IFootpathManager GetFootpathManager()
		{
			return GameObject.FindWithTag("Footpath").GetComponent(typeof(IFootpathManager)) as IFootpathManager;
		}
		
		public static Common.InGameInterfaces.IScoreManager GetHighJumpScoreManager()
		{
			return GameObject.FindWithTag("Managers").GetComponent(typeof(Common.InGameInterfaces.IScoreManager)) as Common.InGameInterfaces.IScoreManager;
		}
		
		public static Common.InGameInterfaces.IEquipmentManager GetEquipmentManager()
		{
			return GameObject.FindWithTag("Equipment").GetComponent(typeof(Common.InGameInterfaces.IEquipmentManager)) as Common.InGameInterfaces.IEquipmentManager;
		}
		
		public static IHeightSelectionInput GetHeightSelectionInput()
		{
			return GameObject.FindWithTag("Managers").GetComponent(typeof(IHeightSelectionInput)) as IHeightSelectionInput;
		}
		
		public static IHighjumpSoundManager GetSoundManager()
		{
			return GameObject.FindWithTag("Sounds").GetComponent(typeof(IHighjumpSoundManager)) as IHighjumpSoundManager;
		}
		
		public static Common.InGameInterfaces.IGuiSpriteUiManager GetGuiSpriteUIComponent()
		{
			return GameObject.FindWithTag("GuiSprite").GetComponent(typeof(Common.InGameInterfaces.IGuiSpriteUiManager)) as Common.InGameInterfaces.IGuiSpriteUiManager;
		}
		
		public static HighjumpHeightSelectionMananger GetHighjumpHeightSelectionMananger()
		{
			return GameObject.FindWithTag("Managers").GetComponent(typeof(HighjumpHeightSelectionMananger)) as HighjumpHeightSelectionMananger;
		}
		
		public static HighjumpNetworkManager GetHighjumpNetworkManager(){
			return GameObject.FindWithTag("Managers").GetComponent(typeof(HighjumpNetworkManager))  as HighjumpNetworkManager;
		}
		
	}
}
