/*
 * Tracks whether the vault bar was cleared. Entering any trigger marks it Fail, and ResetPosition
 * restores the base pose and sets it back to Succeed. A solid collision with a collider whose name
 * contains Bip01 flags a player touch and asks for the bar-hit sound.
 */
using System;
using Common.InGameInterfaces;
using UnityEngine;
using PolevaultEvent;

public class PolevaultBar : PolevaultEquipment
{
	private IPolevaultSoundManager soundManager;
	private IEquipmentManager equipmentManager;
	
	private BarState currentBarState = BarState.Succeed;

	public BarState CurrentBarState
	{
		get { return currentBarState; }
		set { currentBarState = value; }
	}
	
	void Awake()
	{
		// This Awake hides the base one, so the base call is needed to capture the start
		// transform.
		base.Awake();
		
		soundManager = SingletonManager.GetPolevaultSoundManager();
		equipmentManager = SingletonManager.GetEquipmentManager();
	}

	public override void ResetPosition()
	{
		base.ResetPosition();
		CurrentBarState = BarState.Succeed;
	}


	private void OnTriggerEnter(Collider collider)
	{
		CurrentBarState = BarState.Fail;
	}

    #region Collision physics sim

    void OnCollisionEnter(Collision collision)
    {
        if (collision.collider.name.Contains("Bip01"))
        {
            equipmentManager.BarHasBeenTouchedByPlayer = true;
            soundManager.PlayerBarCollisionSound();
        }
    }
    #endregion
}
