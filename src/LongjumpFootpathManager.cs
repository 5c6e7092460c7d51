/*
 * Maps player states to two Bezier curves found in the scene at Awake: a run-up curve for Running
 * and a jumping curve for Jumping. Position queries and repositioning calls are forwarded to
 * whichever curve matches the state. CreateLongjumpCurve turns a launch angle and power into the
 * initial vector for the jumping curve.
 */
using System;
using UnityEngine;
using LongjumpEvent;

public class LongjumpFootpathManager : MonoBehaviour, ILongjumpFootpathManager
{
    private ILongjumpPositionableBezierCurveManager runUpCurve;
    private ILongjumpPositionableBezierCurveManager jumpingCurve;

    private void Awake()
    {
        runUpCurve = GameObject.Find("RunUpCurve").GetComponent(typeof(ILongjumpPositionableBezierCurveManager)) as ILongjumpPositionableBezierCurveManager;
        jumpingCurve = GameObject.Find("JumpingCurve").GetComponent(typeof(ILongjumpPositionableBezierCurveManager)) as ILongjumpPositionableBezierCurveManager;
    }

    public void Initialise()
    {

    }

    public Vector3 GetPositionAtTime(float time, PlayerStateEnum state)
    {
        // Throws through GetCurveForState for any state other than Running or Jumping.
        return GetCurveForState(state).GetPositionAtTime(time);
    }

    public void RepositionCurve(Vector3 position, PlayerStateEnum state, bool MoveAll)
    {
        ILongjumpPositionableBezierCurveManager curve = GetPositionableCurveForState(state);

        // MoveAll chooses between moving every waypoint and moving only the first.
        if (MoveAll)
        {
            curve.MoveAllWaypoint(position);
        }
        else
        {
            curve.MoveFirstWaypoint(position);
        }
    }

    private ILongjumpPositionableBezierCurveManager GetPositionableCurveForState(PlayerStateEnum state)
    {
        return GetCurveForState(state) as ILongjumpPositionableBezierCurveManager;
    }

    private IBezierCurveManager GetCurveForState(PlayerStateEnum state)
    {
        switch (state)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Waiting:
                break;
            case PlayerStateEnum.ReadyToRun:
                break;
            case PlayerStateEnum.Running:
                return runUpCurve;
            case PlayerStateEnum.Jumping:
                return jumpingCurve;
            case PlayerStateEnum.Landing:
                break;
            case PlayerStateEnum.LandSuccess:
                break;
            case PlayerStateEnum.LandFail:
                break;
            case PlayerStateEnum.JumpEarly:
                break;
            case PlayerStateEnum.NoJump:
                break;
            default:
                break;
        }

        // Every state except Running and Jumping breaks out of the switch and reaches this throw.
        throw new Exception("Invalid PlayerStateEnum passed intoFootpathManager");
    }

    public void ResetHeight()
    {
    }

    public void CreateLongjumpCurve(float angleOfJump, float power)
    {
        float angle = angleOfJump * Mathf.Deg2Rad;

        // Example: 30 degrees and power 1 give (0, 0.5, 0.866) scaled by 10, which is (0, 5,
        // 8.66). The vector lies in the y-z plane and is already unit length before Normalize.
        Vector3 initialJumpingVector = new Vector3(0, Mathf.Sin(angle), Mathf.Cos(angle));
        initialJumpingVector.Normalize();
        initialJumpingVector *= (power * 10);

        jumpingCurve.CreateJumpingCurve(initialJumpingVector);
    }
}
