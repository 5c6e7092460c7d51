using Common.InGameInterfaces;
using HundredMetresEvent;
using UnityEngine;

/// <summary>
/// Manages the constants for the HundredMetres.
/// </summary>
namespace HundredMetresEvent {
	public class HundredMetresConstants {
		public const float MinimumScoreForPlayer = 0.3f;
		public const float MaximumScoreForPlayer = 1f;
		/// <summary>
		/// Speeds are normalised, so the score ranges from 0.3 to 1.
		/// </summary>
		public const float PlayerRunSpeedMaximum = 0.4f; //This is the player run speed value when normalised to 100metres
	}
}
