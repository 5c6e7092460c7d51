/*
 * Lets a hurdle be knocked over and put back. Awake records its starting pose and looks up the
 * player manager. Collisions with a collider whose name contains "Bip01" and whose impact force
 * exceeds 0.1 are reported to that manager. ResetHurdle restores the recorded pose.
 */
using UnityEngine;
using HurdlesEvent;

public class Hurdle : MonoBehaviour {

	private IHurdlesPlayerManager playerManager;

	private Vector3 InitialPosition {get;set;}
	private Quaternion InitialRotation {get; set;}
	
	// Use this for initialization
	void Awake () {
		InitialPosition = transform.position;
		InitialRotation = transform.rotation;
		playerManager = SingletonManager.GetPlayerManager();
	}
	
	public void ResetHurdle(){
		// The body is made kinematic so physics does not act while it is moved. Turning kinematic
		// off afterwards lets it respond to hits again.
		rigidbody.isKinematic = true;
		transform.rotation = InitialRotation;
		transform.position = InitialPosition;
		rigidbody.isKinematic = false;
	}
	
	void OnCollisionEnter(Collision collision){
		if(collision.collider.name.Contains("Bip01")){
			float forceHit = collision.impactForceSum.magnitude;
			if(forceHit > 0.1){
				playerManager.OnPlayerHitHurdle(forceHit);
			}
		}
	}
	

}
