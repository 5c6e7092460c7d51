/*
 * Swaps the animated pole for a physics pole. Start records the transform of the first Renderer in
 * its children. TurnToRigidbody spawns the RigidbodyPole prefab at that pose, makes it
 * non-kinematic, tells the animation manager to unsubscribe, and destroys this object.
 */
using UnityEngine;

public class PolevaultPoleManager : MonoBehaviour {

	private Transform bonePart = null;
	
	// Use this for initialization
	void Start () {
		
		bonePart = this.gameObject.GetComponentInChildren(typeof(Renderer)).transform;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public GameObject TurnToRigidbody()
	{
		
		Object poleObject = Resources.Load("Events/Polevault/RigidbodyPole", typeof(GameObject));
		GameObject pole = Instantiate(poleObject) as GameObject;

		pole.transform.position = bonePart.position;
		pole.transform.rotation = bonePart.rotation;
		pole.rigidbody.isKinematic = false;
		PolevaultAnimationManager animationManager = this.gameObject.GetComponent(typeof(PolevaultAnimationManager)) as PolevaultAnimationManager;
        animationManager.CleanUpForDestruction();
		Destroy(this.gameObject);

		return pole;
	}

}
