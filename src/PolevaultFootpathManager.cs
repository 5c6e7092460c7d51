/*
 * Holds five named Bezier curves that guide the player through the run-up and the vault, and
 * routes callers to the curve for a player state. Awake finds each curve by GameObject name.
 * Initialise, ResetHeight and AdjustHeightOfCurve act only on the jump and fall curves. Position
 * queries and repositioning go through GetCurveForState, which maps Running, LowerPole,
 * RunningPole, StartJump and JumpOver to a curve and throws for every other state.
 */
using System;
using PolevaultEvent;
using UnityEngine;

public class PolevaultFootpathManager : MonoBehaviour, IPolevaultFootpathManager
{
    private IPolevaultPositionableBezierCurveManager startRunCurve;
    private IPolevaultPositionableBezierCurveManager lowerPoleCurve;
    private IPolevaultPositionableBezierCurveManager runPoleCurve;
    private IPolevaultPositionableBezierCurveManager jumpCurve;
    private IPolevaultPositionableBezierCurveManager fallCurve;

    public PolevaultFootpathManager()
    {

    }

    void Awake()
    {
        startRunCurve = GameObject.Find("StartRunCurve").GetComponent(typeof(IPolevaultPositionableBezierCurveManager)) as IPolevaultPositionableBezierCurveManager;
        lowerPoleCurve = GameObject.Find("LowerPoleCurve").GetComponent(typeof(IPolevaultPositionableBezierCurveManager)) as IPolevaultPositionableBezierCurveManager;
        runPoleCurve = GameObject.Find("RunPoleCurve").GetComponent(typeof(IPolevaultPositionableBezierCurveManager)) as IPolevaultPositionableBezierCurveManager;
        jumpCurve = GameObject.Find("JumpCurve").GetComponent(typeof(IPolevaultPositionableBezierCurveManager)) as IPolevaultPositionableBezierCurveManager;
        fallCurve = GameObject.Find("FallCurve").GetComponent(typeof(IPolevaultPositionableBezierCurveManager)) as IPolevaultPositionableBezierCurveManager;
    }


    public void Initialise()
    {
        jumpCurve.Initialise();
        fallCurve.Initialise();
    }


    /// <summary>
    /// Throws for any state without a curve, such as Idle or JumpSuccess, so callers must query
    /// only in the five mapped states.
    /// </summary>
    public Vector3 GetPositionAtTime(float time,PlayerStateEnum state)
    {
        IBezierCurveManager curve =  GetCurveForState(state);

        return curve.GetPositionAtTime(time);
    }

    public void RepositionCurve(Vector3 position, PlayerStateEnum state,bool MoveAll)
    {
        IPolevaultPositionableBezierCurveManager curve =  GetPositionableCurveForState(state);


        // MoveAll shifts every waypoint to position; otherwise only the first waypoint is moved
        // there.
        if(MoveAll)
        {
            curve.MoveAllWaypoint(position);
        }
        else
        {
            curve.MoveFirstWaypoint(position);
        }


    }

    IPolevaultPositionableBezierCurveManager GetPositionableCurveForState(PlayerStateEnum state)
    {
        // The cast cannot yield null here because every curve field is declared as the
        // positionable type.
        return GetCurveForState(state) as IPolevaultPositionableBezierCurveManager;
    }

    /// <summary>
    /// States without a curve break out of the switch and reach the throw below.
    /// </summary>
    IBezierCurveManager GetCurveForState(PlayerStateEnum state)
    {
        switch(state)
        {
            case PlayerStateEnum.None:
                break;
            case PlayerStateEnum.Idle:
                break;
            case PlayerStateEnum.IdelToReady:
                break;
            case PlayerStateEnum.Running:
                return startRunCurve;
            case PlayerStateEnum.LowerPole:
                return lowerPoleCurve;
            case PlayerStateEnum.RunningPole:
                return runPoleCurve;
            case PlayerStateEnum.JumpEarly:
                break;
            case PlayerStateEnum.JumpLate:
                break;
            case PlayerStateEnum.StartJump:
                return jumpCurve;
            case PlayerStateEnum.JumpOver:
                return fallCurve;
            case PlayerStateEnum.JumpSuccess:
                break;
            case PlayerStateEnum.JumpFail:
                break;
            default:
                break;
        }

        throw new Exception("Invalid PlayerStateEnum passed intoFootpathManager");
    }

    public void ResetHeight()
    {
        jumpCurve.ResetHeight();
        fallCurve.ResetHeight();
    }

    /// <summary>
    /// Only StartJump and JumpOver are accepted; any other state logs an error and leaves both
    /// curves unchanged.
    /// </summary>
    public void AdjustHeightOfCurve(float distanceOverBaseJump,PlayerStateEnum state)
    {
        if(state == PlayerStateEnum.StartJump)
        {
            jumpCurve.AdjustHeightOfCurve(distanceOverBaseJump);
        }
        else if(state == PlayerStateEnum.JumpOver)
        {
            fallCurve.AdjustHeightOfCurve(distanceOverBaseJump);
        }
        else
        {
            Debug.LogError("Invalid player state passed to AdjustHeightOfCurve");
        }
    }

    public void CreatePolevaultCurve(float angleOfJump, float power)
    {
    }
}
