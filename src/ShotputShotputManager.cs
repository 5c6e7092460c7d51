using UnityEngine;

using ShotputEvent;

/// <summary>
/// Marks the shot as landed the first frame it drops below 0.1 in y, then freezes the physics.
/// </summary>
public class ShotputShotputManager : MonoBehaviour
{
    private bool shotputHasLanded;

    public bool ShotputHasLanded
    {
        get { return shotputHasLanded; }
        set { shotputHasLanded = value;}
    }
    // Use this for initialization
    void Start() { }

    // Update is called once per frame
    void Update() 
    {
        // The shot held in the hand is kinematic, so only the thrown copy is checked.
        if ( !rigidbody.isKinematic )
        {
            // Once the shot has 'landed', we can set and kinematic and no longer effected by gravity, etc.
            // as physics becomes inaccurate in these instances
            if ( transform.position.y < 0.1f )
            {
                // Going kinematic before raising the event stops the check from firing again on
                // later frames, so landing is reported once.
                rigidbody.isKinematic = true;
                
                if ( ShotputHasLandedEvent != null )
                {
                    ShotputHasLandedEvent();
                }
                ShotputHasLanded = true;
            }
        }
    }

    public event ShotputHasLandedEventHandler ShotputHasLandedEvent;
}
