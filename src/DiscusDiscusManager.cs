using UnityEngine;

using DiscusEvent;

/// <summary>
/// Marks the discus as landed the first frame it drops below 0.1 in y, then freezes the physics.
/// </summary>
public class DiscusDiscusManager : MonoBehaviour
{
    private bool discusHasLanded;

    public bool DiscusHasLanded
    {
        get { return discusHasLanded; }
        set { discusHasLanded = value;}
    }
    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() 
    {
        //able to rotate about the spin axes
        if ( !rigidbody.isKinematic )
        {
            // Once the discus has 'landed', we can set and kinematic and no longer effected by gravity, etc.
            // as physics becomes inaccurate in these instances
            if ( transform.position.y < 0.1f )
            {
                
                // Going kinematic before raising the event stops the check from firing again on
                // later frames, so landing is reported once.
                rigidbody.isKinematic = true;
                
                if ( DiscusHasLandedEvent != null )
                {
                    DiscusHasLandedEvent();
                }
                DiscusHasLanded = true;
            }
        }
    }

    public event DiscusHasLandedEventHandler DiscusHasLandedEvent;
}
