/*
 * Holds one attempt's measured value and whether that attempt counted as successful.
 */
using UnityEngine;

namespace Common.InGame
{
	public class ValueSuccessAttempt
	{
		public float Value;
		public bool Success;
		
		public ValueSuccessAttempt (float theValue, bool success)
		{
			Value = theValue;
			Success = success;
		}

	}
}
