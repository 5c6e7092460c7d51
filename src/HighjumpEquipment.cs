/*
 * Lets a piece of equipment return to a saved pose. Awake records the scene pose both as the
 * original pose and as the last saved pose. SetNewPosition overwrites only the saved pose.
 * ResetPosition stops a moving non-kinematic rigidbody and moves the object back to the saved
 * pose. HardResetPosition first makes the original pose the saved one, then resets.
 */
using UnityEngine;
using HighjumpEvent;

public class HighjumpEquipment : MonoBehaviour, Common.InGameInterfaces.IEquipment {
	
	Vector3 lastSetPosition;
	Quaternion lastSetRotation;
	
	Vector3 originalPosition;
	Quaternion originalRotation;
		
	protected void Awake () {
		originalPosition = transform.position;
		originalRotation = transform.rotation;
		
		SetNewPosition();
	}
	
	public virtual void ResetPosition() {
		//If there is a rigidbody, don't set rigidbody physics - this way the equipment resets in the correct place
		if(rigidbody != null && !rigidbody.isKinematic) {
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}
		
		transform.rotation = lastSetRotation;
		transform.position = lastSetPosition;
	}
	
	public void SetNewPosition() {
		lastSetPosition = transform.position;
		lastSetRotation = transform.rotation;
	}
	
	public void HardResetPosition() {
		lastSetPosition = originalPosition;
		lastSetRotation = originalRotation;
		// Because the saved pose is overwritten here, later ResetPosition calls also return to the
		// original pose until SetNewPosition is called again.
		ResetPosition();
	}
}
