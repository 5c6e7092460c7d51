using UnityEngine;
using Common.InGame;

namespace PolevaultEvent
{
	/// <summary>
	/// Constants class that holds all the constant variables for the polevault
	/// Everything is split into each section of the minigame and groups together constants with the same effect
	/// </summary>
	public class PolevaultConstants
    {
		#region Scoring

        /// <summary>
        /// The score range runs from 0.3 to 1.0.
        /// </summary>
        public const float MinimumScoreForPlayer = 0.3f;
        public const float MaximumScoreForPlayer = 1.0f;
		
		#endregion
		
		#region player
		
		/// <summary>
		/// The run speed that the player will be when he gets to the maximum speed controllable by the player
		/// </summary>
		public const float PlayerRunSpeedMaximum = 0.4f;
		
		#endregion
		
		#region Input
		
		/// <summary>
		/// The minimum swipe size that represents a jump swipe - y axis
		/// </summary>
		public const float JumpSwipeMinimumY = 80.0f;

		#endregion
		
		#region Jump up
		
		/// <summary>
		/// The point in the runup that jumping is valid at
		/// </summary>
		public const float MinimumPointThatJumpIsValidOnRunup = 0.55f;
        /// <summary>
        /// Comes just after MinimumPointThatJumpIsValidOnRunup, which is 0.55.
        /// </summary>
        public const float PointThatReadyToRunStartsRunning = 0.6f;
		
		#endregion
		
		#region Bar
		
        /// <summary>
        /// The height the bar increments by per key press
        /// </summary>
		public const float BarIncrementAmmountGame = 0.02f;

        /// <summary>
        /// The height that the bar increments by when note selecting the height
        /// </summary>
        public const float BarIncrementAmmountDisplay = 0.02f;
		
		/// <summary>
		/// The starting height of the bar
		/// </summary>
		public const float InitialBarHeight = 5.5f;
		
		/// <summary>
		/// The maximum height that the bar can be
		/// </summary>
		public const float BarHeightMaximum = 7f;
		
		/// <summary>
		/// Minimum height that the bar can be 
		/// </summary>
		public const float BarHeightMinimum = 5.3f;
		#endregion
    }

    /// <summary>
    /// Each getter does a tag search and a component lookup on every call, so callers cache the
    /// result in Awake.
    /// </summary>
    public class SingletonManager : CommonSingletonManager
    {
        public static IPolevaultPlayerManager GetPlayerManager()
        {
            return GameObject.FindWithTag("Player").GetComponent(typeof(IPolevaultPlayerManager)) as IPolevaultPlayerManager;
        }

        public static Common.InGameInterfaces.IGuiSpriteUiManager GetGuiSpriteUIComponent()
        {
            return GameObject.FindWithTag("GuiSprite").GetComponent(typeof(Common.InGameInterfaces.IGuiSpriteUiManager)) as Common.InGameInterfaces.IGuiSpriteUiManager;
        }

        public static IPolevaultInputManager GetPolevaultInputManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(IPolevaultInputManager)) as IPolevaultInputManager;
        }

        public static Common.InGameInterfaces.IEquipmentManager GetEquipmentManager()
        {
            return GameObject.FindWithTag("Equipment").GetComponent(typeof(Common.InGameInterfaces.IEquipmentManager)) as Common.InGameInterfaces.IEquipmentManager;
        }

        public static IPolevaultHeightSelectionInput GetHeightSelectionInput()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(IPolevaultHeightSelectionInput)) as IPolevaultHeightSelectionInput;
        }

        public static PolevaultHeightSelectionMananger GetPolevaultHeightSelectionMananger()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(PolevaultHeightSelectionMananger)) as PolevaultHeightSelectionMananger;
        }

        public static PolevaultCameraManager GetPolevaultCameraManager()
        {
            return GameObject.FindWithTag("MainCamera").GetComponent(typeof(PolevaultCameraManager)) as PolevaultCameraManager;
        }

        public static PolevaultGuiManager GetPolevaultGuiManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(PolevaultGuiManager)) as PolevaultGuiManager;
        }

        public static IPolevaultSoundManager GetPolevaultSoundManager()
        {
            return GameObject.FindWithTag("Sounds").GetComponent(typeof(IPolevaultSoundManager)) as IPolevaultSoundManager;
        }

        public static IPolevaultFootpathManager GetPolevaultFootpathManager()
        {
            return GameObject.FindWithTag("Footpath").GetComponent(typeof(IPolevaultFootpathManager)) as IPolevaultFootpathManager;
        }

        public static PolevaultNetworkManager GetPolevaultNetworkManager()
        {
            return GameObject.FindWithTag("Managers").GetComponent(typeof(PolevaultNetworkManager)) as PolevaultNetworkManager;
        }
    }
}
