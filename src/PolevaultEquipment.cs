/*
 * Keeps two saved poses for a piece of equipment: the pose captured in Awake, and a checkpoint
 * that SetNewPosition overwrites with the current transform. ResetPosition returns to the
 * checkpoint, after zeroing the velocities of a non-kinematic rigidbody. HardResetPosition first
 * replaces the checkpoint with the Awake pose and then resets.
 */
using Common.InGameInterfaces;
using PolevaultEvent;
using UnityEngine;

public class PolevaultEquipment : MonoBehaviour, IEquipment
{
	private Vector3 lastSetPosition;
	private Quaternion lastSetRotation;

	private Vector3 originalPosition;
	private Quaternion originalRotation;

	#region Unity Hooks

	protected void Awake()
	{
		originalPosition = transform.position;
		originalRotation = transform.rotation;
		SetNewPosition();
	}

    #endregion

    #region IEquipment Members

    public virtual void ResetPosition()
	{
		if (rigidbody != null && rigidbody.isKinematic == false)
		{
			rigidbody.velocity = Vector3.zero;
			rigidbody.angularVelocity = Vector3.zero;
		}

		transform.rotation = lastSetRotation;
		transform.position = lastSetPosition;

	}

	public void SetNewPosition()
	{
		lastSetPosition = transform.position;
		lastSetRotation = transform.rotation;
	}

	public void HardResetPosition()
	{
		lastSetPosition = originalPosition;
		lastSetRotation = originalRotation;
		ResetPosition();
	}
	
	#endregion
}
