/*
 * Static lookups for the scene components of the four hundred event. Each method finds the first
 * active object with a fixed tag and returns the component of the requested type, cast with as.
 * The input, GUI and network managers all share the Managers tag, so they must sit on that one
 * object. Each tag must be on an active object, or the GetComponent call runs on null; a missing
 * component gives null.
 */
using UnityEngine;

using Common.InGameInterfaces;
using Common.InGame;

namespace FourHundredEvent
{
  public class SingletonManager : CommonSingletonManager
  {
    /// <summary>
    /// The Player-tagged object must carry a component implementing IFourHundredPlayerManager, or
    /// the as cast returns null.
    /// </summary>
    public static IFourHundredPlayerManager GetPlayerManager()
    { 
      return GameObject.FindWithTag("Player").GetComponent(typeof(IFourHundredPlayerManager))
        as IFourHundredPlayerManager; 
    }

    public static IGuiSpriteUiManager GetGuiSpriteUIComponent()
    {
      return GameObject.FindWithTag("GuiSprite").GetComponent(typeof(IGuiSpriteUiManager))
        as IGuiSpriteUiManager;
    }

    public static IFourHundredInputManager GetFourHundredInputManager()
    { 
      return GameObject.FindWithTag("Managers").GetComponent(typeof(IFourHundredInputManager))
          as IFourHundredInputManager; 
    }

    public static FourHundredCameraManager GetFourHundredCameraManager()
    { 
      return GameObject.FindWithTag("MainCamera").GetComponent(typeof(FourHundredCameraManager))
          as FourHundredCameraManager; 
    }

    public static FourHundredGuiManager GetFourHundredGuiManager()
    { 
      return GameObject.FindWithTag("Managers").GetComponent(typeof(FourHundredGuiManager))
          as FourHundredGuiManager; 
    }

    public static IFourHundredSoundManager GetFourHundredSoundManager()
    { 
      return GameObject.FindWithTag("Sounds").GetComponent(typeof(IFourHundredSoundManager))
          as IFourHundredSoundManager; 
    }

    public static IFourHundredFootpathManager GetFourHundredFootpathManager()
    { 
      return GameObject.FindWithTag("Footpath").GetComponent(typeof(IFourHundredFootpathManager))
          as IFourHundredFootpathManager; 
    }

    public static FourHundredNetworkManager GetFourHundredNetworkManager()
    { 
      return GameObject.FindWithTag("Managers").GetComponent(typeof(FourHundredNetworkManager))
          as FourHundredNetworkManager; 
    }

    public static FourHundredDummyPlayerManager GetFourHundredDummyPlayerManager()
    { 
      return GameObject.FindWithTag("Dummy").GetComponent(typeof(FourHundredDummyPlayerManager))
          as FourHundredDummyPlayerManager; 
    }
  }
}
