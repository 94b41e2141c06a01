/*
 * Describes where a unit should go: either a followed Transform, read fresh on each getTargetPos
 * call, or a fixed position, optionally shifted by an offset.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using React;

public class DestinationTarget
{
    public Transform Target;
    public Vector3 TargetPos = new Vector3(0, 0, 0);
    public Vector3 Offset = new Vector3(0, 0, 0);
    public float KeepDistance;
    public bool IsTargetObject;
    public bool HasOffset = false;
    public float DestAngle = 1000;

    public void setTarget(Transform target)
    {
        Target = target;
        IsTargetObject = true;
        HasOffset = false;
    }
	
    public void setTarget(Transform target, Vector3 offset)
    {
        Target = target;
        IsTargetObject = true;
        Offset = new Vector3(offset.x, offset.y, offset.z);
        HasOffset = true;
    }

    public void setTarget(Vector3 targetPos)
    {
        TargetPos = targetPos;
        IsTargetObject = false;
        Target = null;
        HasOffset = false;
    }

    /// <summary>
    /// Copies every field from target; null clears only Target, leaving the other fields and the
    /// mode as they were.
    /// </summary>
    public void setTarget(DestinationTarget target)
    {
        if (target != null)
        {
            Target = target.Target;
            TargetPos = target.TargetPos;
            Offset = target.Offset;
            KeepDistance = target.KeepDistance;
            IsTargetObject = target.IsTargetObject;
            HasOffset = target.HasOffset;
            DestAngle = target.DestAngle;
        }
        else
        {
            Target = null;
        }
    }

    public IEnumerator<NodeResult> setFollowTargetToAttacker()
    {
        yield return NodeResult.Continue;
        yield return NodeResult.Success;
    }

    public Vector3 getTargetPos()
    {
        // In object mode the cached position is refreshed, so after the Target is destroyed the
        // last known position is kept.
        if(IsTargetObject && Target != null)
        {
            TargetPos = Target.position;
        }
        if(HasOffset)
        {
            return TargetPos + Offset;
        }
        return TargetPos;
    }

    /// <summary>
    /// Compares only Target, TargetPos and KeepDistance, ignoring offset and angle; target must not
    /// be null.
    /// </summary>
    public bool IsSame(DestinationTarget target)
    {
        if(Target == target.Target && TargetPos == target.TargetPos && KeepDistance == target.KeepDistance)
        {
            return true;
        }
        return false;
    }
}
