/*
 * Binds each player movement state to a named Bezier curve object in the scene. Position queries
 * are answered by passing the time to the curve for the given state. Most curves are positionable,
 * so they can be moved to start at the player's position. The jump-up and fall curves can also be
 * stretched in height and reset. Awake must have found every curve before Initialise, queries or
 * resets are used.
 */
using System;
using HighjumpEvent;
using UnityEngine;

public class HighjumpFootpathManager : MonoBehaviour, IFootpathManager
{
    private IBezierCurveManager runningCurve;
    private IBezierCurveManager hitPostCurve;
    private IHighjumpPositionableBezierCurveManager jumpEarlyCurve;
    private IHighjumpPositionableBezierCurveManager readyToJumpCurve;
    private IHighjumpPositionableBezierCurveManager jumpUpCurve;
    private IHighjumpPositionableBezierCurveManager hangInAirCurve;
    private IHighjumpPositionableBezierCurveManager fallCurve;
    private IHighjumpPositionableBezierCurveManager landCurve;
    private IHighjumpPositionableBezierCurveManager landSuccessCurve;

    private void Awake()
    {
        // Each lookup assumes the named object exists and carries the component. If the object is
        // missing, GameObject.Find returns null and the GetComponent call throws.
        runningCurve = GameObject.Find("RunningBezierCurve").GetComponent(typeof(IBezierCurveManager)) as IBezierCurveManager;
        hitPostCurve = GameObject.Find("HitPostBezierCurve").GetComponent(typeof(IBezierCurveManager)) as IBezierCurveManager;
        jumpEarlyCurve = GameObject.Find("JumpEarlyBezierCurve").GetComponent(typeof(IHighjumpPositionableBezierCurveManager)) as IHighjumpPositionableBezierCurveManager;
        readyToJumpCurve = GameObject.Find("ReadyToJumpCurve").GetComponent(typeof(IHighjumpPositionableBezierCurveManager)) as IHighjumpPositionableBezierCurveManager;
        jumpUpCurve = GameObject.Find("JumpUpCurve").GetComponent(typeof(IHighjumpPositionableBezierCurveManager)) as IHighjumpPositionableBezierCurveManager;
        hangInAirCurve = GameObject.Find("HangInAirCurve").GetComponent(typeof(IHighjumpPositionableBezierCurveManager)) as IHighjumpPositionableBezierCurveManager;
        fallCurve = GameObject.Find("FallCurve").GetComponent(typeof(IHighjumpPositionableBezierCurveManager)) as IHighjumpPositionableBezierCurveManager;
        landCurve = GameObject.Find("LandCurve").GetComponent(typeof(IHighjumpPositionableBezierCurveManager)) as IHighjumpPositionableBezierCurveManager;
        landSuccessCurve = GameObject.Find("LandSuccessCurve").GetComponent(typeof(IHighjumpPositionableBezierCurveManager)) as IHighjumpPositionableBezierCurveManager;
    }

    public void Initialise()
    {
        // Only the jump-up and fall curves are initialised, matching the two curves whose height
        // AdjustHeightOfCurve and ResetHeight change.
        jumpUpCurve.Initialise();
        fallCurve.Initialise();
    }

    public Vector3 GetVectorToCentreOfMat(Vector3 currentPosition)
    {
        // Looked up by name on every call. The returned vector runs from the given position to the
        // mat centre and is not normalised.
        Transform centreOfMatTransform = GameObject.Find("CentreOfMat").GetComponent(typeof(Transform)) as Transform;
        return centreOfMatTransform.position - currentPosition;
    }
    
    public Vector3 GetPositionAtTime(float time, PlayerStateEnum state)
    {
        return GetCurveForState(state).GetPositionAtTime(time);
    }

    public void RepositionCurve(Vector3 position, PlayerStateEnum state, Vector3 direction)
    {
        // The state must map to a positionable curve. The running and crashing curves are held by
        // the base interface, and if their component lacks the positionable one the cast gives
        // null.
        IHighjumpPositionableBezierCurveManager curve = GetPositionableCurveForState(state);
        curve.MoveFirstWaypoint(position, direction);
    }

    public void AdjustHeightOfCurve(float distanceOverBaseJump, PlayerStateEnum state)
    {
        if (state == PlayerStateEnum.JumpingUp)
        {
            jumpUpCurve.AdjustHeightOfCurve(distanceOverBaseJump);
        }
        else if (state == PlayerStateEnum.Falling)
        {
            fallCurve.AdjustHeightOfCurve(distanceOverBaseJump);
        }
        else
        {
            // Other states only log an error and leave every curve unchanged.
            Debug.LogError("Invalid player state passed to AdjustHeightOfCurve");
        }
    }

    private IHighjumpPositionableBezierCurveManager GetPositionableCurveForState(PlayerStateEnum state)
    {
        return GetCurveForState(state) as IHighjumpPositionableBezierCurveManager;
    }

    private IBezierCurveManager GetCurveForState(PlayerStateEnum state)
    {
        // States with no curve, such as Waiting or Finished, reach the default and throw, so
        // callers must ask only during movement states.
        switch (state)
        {
            case PlayerStateEnum.Running:
                return runningCurve;
            case PlayerStateEnum.ReadyToJump:
                return readyToJumpCurve;
            case PlayerStateEnum.JumpingUp:
                return jumpUpCurve;
            case PlayerStateEnum.Flipping:
                return hangInAirCurve;
            case PlayerStateEnum.Falling:
                return fallCurve;
            case PlayerStateEnum.Landing:
                return landCurve;
            case PlayerStateEnum.LandSuccess:
                return landSuccessCurve;
            case PlayerStateEnum.EarlyJump:
                return jumpEarlyCurve;
            case PlayerStateEnum.Crashing:
                return hitPostCurve;
            default:
                throw new Exception("Invalid PlayerStateEnum passed into HighjumpFootpathManager");
        }
    }

    public void ResetHeight()
    {
        // Rotation is reset on every positionable curve component under this object, not only on
        // the fields above. Height is reset only on the two adjustable curves.
        foreach (IHighjumpPositionableBezierCurveManager manager in GetComponentsInChildren(typeof(IHighjumpPositionableBezierCurveManager)))
        {
            manager.ResetRotation();
        }

        jumpUpCurve.ResetHeight();
        fallCurve.ResetHeight();
    }
}
