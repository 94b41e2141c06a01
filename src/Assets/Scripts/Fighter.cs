/*
 * Fighter that circles an attack target and then returns to its carrier. attackTarget sets the
 * target and picks a random point DistanceFromEnemy away from it at a random angle. FixedUpdate
 * picks a new point every PositionSetMinTime to PositionSetMaxTime seconds. Full counts down each
 * physics step. When Full runs out or the target is gone, the fighter heads back to BelongCarrier,
 * and once within ReturnRange it is handed to FighterCommand and FighterControl, if set. OnDestroy
 * reports the loss to both.
 */
using UnityEngine;

public class Fighter : UnitValue
{
    public Transform BelongCarrier = null;

    public float PositionSetMinTime = 1f;
    public float PositionSetMaxTime = 2f;
    public float DistanceFromEnemy = 2f;
    public float Full = 60f;
    public float ReturnRange = 0.5f;

    public FighterControlInfo FighterControl = null;
    public FighterCommandPost FighterCommand = null;

    private float mPositionSetTime = 0;
    private Transform mTarget = null;

    public void attackTarget(Transform target)
    {
        // Passing the current target again does nothing, so the current point and timer are kept.
        if (mTarget == target) return;

        mTarget = target;
        unit.setAttackTarget(target);
        unit.movement.CurrentMove = Movement.MOVE.FowardNonStopMove;
        if (mTarget != null)
        {
            mPositionSetTime = UnityEngine.Random.Range(PositionSetMinTime, PositionSetMaxTime);
            setRandomPoint();
        }

    }

    void setRandomPoint()
    {
        Vector3 randomPoint = new Vector3(DistanceFromEnemy, 0, 0);

        // Rotates the offset (DistanceFromEnemy, 0, 0) about Z by a random whole angle from 0 to
        // 359 degrees: 90 degrees with the default distance gives (0, 2, 0) from the target.
        Vector3 relativePoint = Quaternion.AngleAxis(UnityEngine.Random.Range(0, 360), new Vector3(0, 0, 1)) * randomPoint;

        unit.destination.TargetObject = null;
        unit.destination.TargetPos = mTarget.position + relativePoint;
        unit.movement.CurrentMove = Movement.MOVE.FowardNonStopMove;
    }

    /// <summary>
    /// Declared new, so it hides the base class's FixedUpdate instead of overriding it.
    /// </summary>
    new public void FixedUpdate()
    {
        // Counts down by fixedDeltaTime, so the default of 60 gives about 60 seconds of attack
        // before the fighter turns back.
        if (Full > 0)
        {
            Full -= Time.fixedDeltaTime;
        }

        if (mTarget == null || Full <= 0)
        {
            unit.movement.CurrentMove = Movement.MOVE.FowardMove;
            returnToCarrier();

            if (unit.destination.Distance < ReturnRange)
            {
                if (FighterCommand != null)
                {
                    FighterCommand.storeFighter(transform);
                }

                if (FighterControl != null)
                {
                    FighterControl.storeFighter(transform);
                }
            }
            
            return;
        }


        if (mPositionSetTime > 0)
        {
            mPositionSetTime -= Time.fixedDeltaTime;
        }
        else
        {
            mPositionSetTime = Random.Range(PositionSetMinTime, PositionSetMaxTime);
            setRandomPoint();
        }
    }

    public void returnToCarrier()
    {
        // A carrier whose root object is inactive cannot take the fighter back, so the fighter's
        // health is set to 0 instead.
        if (BelongCarrier != null && !BelongCarrier.root.gameObject.activeSelf)
        {
            unit.unitValue.HealthPoint = 0f;
            return;
        }

        if (BelongCarrier != null)
        {
            unit.destination.TargetObject = BelongCarrier;
        }
    }

    void OnDestroy()
    {
        if (FighterControl != null)
        {
            FighterControl.reportDestroied();
        }

        if (FighterCommand != null)
        {
            FighterCommand.reportDestroied();
        }
    }
}
