/*
 * Tracks whether the high jump bar stays up during an attempt. Entering any trigger marks the bar
 * as failed and asks the equipment manager to drop it. A collision with a collider whose name
 * contains "Bip01" flags a player touch and plays the bar-hit sound. A reset restores the saved
 * pose and sets the state back to Succeed.
 */
using System;
using UnityEngine;
using Common.InGameInterfaces;
using HighjumpEvent;

public class HighjumpBar : HighjumpEquipment {
	
	IHighjumpSoundManager soundManager;
	IEquipmentManager equipmentManager;
	
	BarState currentBarState;
	
	public BarState CurrentBarState {
		get {
			return currentBarState;	
		}
		set {
			currentBarState = value;	
		}
	}
	
	void Awake () {
		// The base Awake runs first so the starting pose is recorded before the managers are
		// looked up.
		base.Awake();
		
		soundManager = HighjumpEvent.SingletonManager.GetSoundManager();
		equipmentManager = HighjumpEvent.SingletonManager.GetEquipmentManager();
	}
	
	public override void ResetPosition() {
		base.ResetPosition();
		CurrentBarState = BarState.Succeed;
	}
	
	void OnTriggerEnter(Collider collider) {
		print("On TRIGGER ENTER - Bar fallen off "+collider.name);
		CurrentBarState = BarState.Fail;
		(equipmentManager as HighjumpEquipmentManager).BarFallenOffDropBar();
	}
	
	void OnCollisionEnter(Collision collision) {
		if(collision.collider.name.Contains("Bip01")) {
			equipmentManager.BarHasBeenTouchedByPlayer = true;
			print("Bar Collision : "+collision.collider.name);
			soundManager.PlayerBarCollisionSound();
		}
	}
}
