/*
 * Forwards this body part's trigger contacts to its parent objects. The touched collider's name
 * picks one of four messages sent with SendMessageUpwards, and colliders with any other name are
 * ignored.
 */
using UnityEngine;

public class BoneColliderUnit : MonoBehaviour 
{

	void OnTriggerEnter( Collider collider )
	{
        if (collider.name == "underMattCollider")
        {
            SendMessageUpwards("CrashedIntoMatColliderMessageReceiver");
        }

		else if (collider.name == "MatTriggerCollider" )
		{
			SendMessageUpwards("LandedOnMatMessageReceiver");
			return;
		}

		if (collider.name == "overBarCollider")
		{
			SendMessageUpwards("HitOverBarColliderMessageReceiver");
			return;
		}

		if (collider.name == "underBarCollider")
		{
			SendMessageUpwards("HitUnderBarColliderMessageReceiver");
			return;
		}





	}



}
