/*
 * Drives its object along the curve of a BezierCurveManager found under its parent. While
 * unpaused, Update advances a timer, samples the curve at elapsed time over loop length, faces
 * that point and moves halfway toward it.
 */
using UnityEngine;

public class FlythoughController : MonoBehaviour {
	
	BezierCurveManager bezierManager;
	
	[SerializeField]
	private float timeElapsed = 0;
	
	public float timelimit;
	
	public float TimeElapsed {
		get {return timeElapsed; }
		set {timeElapsed = value; }
	}
	
	public float secondsForFullLoop = 10;
	public float SecondsForFullLoop {
		get {return secondsForFullLoop; }
		set {secondsForFullLoop = value; }
	}
	
	private bool paused = true;
	public bool Paused {
		get {return paused; }
		set {paused = value; }
	}
	
	public bool looping = true;
	
	void Awake()
	{
		bezierManager = transform.parent.GetComponentInChildren(typeof(BezierCurveManager)) as BezierCurveManager;
	}

	// Use this for initialization
	void Start () {
		transform.LookAt(bezierManager.GetPositionAtTime(0.01f));
	}
	
	// Update is called once per frame
	void Update () {
		if(!Paused)
		{
			// When not looping, the controller pauses itself on the first frame after the timer
			// passes timelimit, and the timer stays where it was.
			if(!looping && TimeElapsed > timelimit)
			{
				Paused = true;
				return;
			}
			TimeElapsed += Time.deltaTime;
			// The curve parameter is elapsed time divided by loop seconds; for example, 5 s into a
			// 10 s loop samples the curve at 0.5.
			Vector3 pos = bezierManager.GetPositionAtTime(TimeElapsed/SecondsForFullLoop);
			
			transform.LookAt(pos);
			transform.position = Vector3.Lerp(transform.position,pos,0.5f);
		}
	}
	
	public void ResetController ()
	{
		transform.position = bezierManager.GetPositionAtTime(0);
		transform.LookAt(bezierManager.GetPositionAtTime(0.1f));
		
		
		timeElapsed = 0;
	}
}
