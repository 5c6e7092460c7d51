/*
 * Turns a thrown javelin's pitch to follow its flight and detects when it lands. After a normal
 * throw, a coroutine records the vertical launch speed and pitch after the next physics step, and
 * each frame the pitch is then set from the current vertical speed. Once the javelin is below a
 * height of 0.1, it is made kinematic, the landed event fires, and the flag stops further updates.
 */
using UnityEngine;
using System.Collections;
using JavelinEvent;

public class RealJavelin : MonoBehaviour
{
    public event JavelinHasLandedEvent OnJavelinHasLanded;

    bool javelinHasLanded = false;
    public bool JavelinHasLanded
    {
        get { return javelinHasLanded; }
        set { javelinHasLanded = value; }
    }

    public bool IsNormalThrown { get; set; }
    public float InitialVelocity { get; set; }
    public float InitialAngle { get; set; }

    public bool InitialVelocitySet { get; set; }

    void Start()
    {
    }

    void Update()
    {
        if (IsNormalThrown)
        {
            if (!InitialVelocitySet)
                StartCoroutine(SetInitialVelocity());
            
            if (InitialVelocitySet && !JavelinHasLanded)
            {
                float originalY = transform.position.y;

                Vector3 currentVelocity = rigidbody.velocity;
                // t simplifies to currentVelocity.y / InitialVelocity: 1 at launch, 0 at the apex
                // and negative while falling. The pitch InitialAngle + (1 - t)(90 - InitialAngle)
                // then goes, for a 30 degree launch, from 30 to 90 at the apex and to 150 when
                // falling as fast as it rose.
                float t = -((InitialVelocity - currentVelocity.y) / (InitialVelocity * 1f) - 1f);

                if (currentVelocity.y>0) {
                    rigidbody.rotation = Quaternion.Euler((InitialAngle + ((1 - t) * (90 - InitialAngle))), 0, 0);
                    
                } else {
                    rigidbody.rotation = Quaternion.Euler(InitialAngle + ((1f - t) * (90f - InitialAngle)), 0, 0);
                }

                if (originalY < 0.1f)
                {
                    rigidbody.isKinematic = true;
                    if (OnJavelinHasLanded != null) {
                        OnJavelinHasLanded();
                    }
                    JavelinHasLanded = true;
                }
            }
        }
    }

    IEnumerator SetInitialVelocity() {
        yield return new WaitForFixedUpdate();
        InitialVelocity = rigidbody.velocity.y;
        InitialAngle = rigidbody.rotation.eulerAngles.x;
        InitialVelocitySet = true;

        // A zero launch speed would make the t calculation divide by zero.
        if (InitialVelocity == 0)
        {
            Debug.LogWarning("Initial Velocity zero, setting to small amount");
            InitialVelocity = 0.001f;
        }
    }
}
