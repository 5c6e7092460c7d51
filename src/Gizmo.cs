/*
 * Draws a yellow 0.4-radius wire sphere in the object's local space.
 */
using UnityEngine;

public class Gizmo : MonoBehaviour {

	void OnDrawGizmos() {

		Gizmos.color = Color.yellow;
		Gizmos.matrix = this.transform.localToWorldMatrix;
		Gizmos.DrawWireSphere(Vector3.zero, 0.4f);
	}

}
