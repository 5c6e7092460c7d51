using UnityEngine;

public delegate void PausedStateChangedEventHandler(bool paused);

/// <summary>
/// Base for managers; Update runs MyUpdate only while not paused.
/// </summary>
public abstract class ManagerBase : MonoBehaviour 
{
	/// <summary>
	/// Fires when the paused state changes
	/// </summary>
	public event PausedStateChangedEventHandler PausedStateChanged;

	private bool paused = false;
	public bool Paused
	{
		get { return paused; }
		set 
		{ 
			// The event fires only on a real change, so setting the same value twice does not
			// notify anyone twice.
			if (paused != value)					// only update child if state changes
			{
				paused = value; 						// update FSM variable
				if (PausedStateChanged != null)
					PausedStateChanged(paused); // call event
			}
		}
	}

    protected ManagerBase()
    {
    }

    void Update()
    {
        if (!paused)
        {
            MyUpdate();
        }
    }

    protected virtual void MyUpdate()
    {
    }
}
