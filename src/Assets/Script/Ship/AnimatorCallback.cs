/*
 * Connects a unit's shield hit events to animator triggers and exposes methods that switch the
 * target unit's damage intake on and off.
 */
using UnityEngine;

public class AnimatorCallback : MonoBehaviour {
    Animator mAnimator;
    public string ShieldHitTriggerName = "ShieldHit";
    public string ShieldNormalHitTriggerName = "ShieldNormalHit";

    public UnitValue TargetUnit;
    void Start()
    {
        mAnimator = GetComponent<Animator>();
        // Subscription needs TargetUnit set in the inspector; SetDoNotTakeDamage and SetTakeDamage
        // also rely on it.
        if (TargetUnit != null)
        {
            TargetUnit.unit.destroyable.OnShieldHit += ShieldHit;
            TargetUnit.unit.destroyable.OnShieldNormalHit += ShieldNormalHit;
        }
    }

    public void ShieldHit()
    {
        mAnimator.SetTrigger(ShieldHitTriggerName);
    }

    public void ShieldNormalHit()
    {
        mAnimator.SetTrigger(ShieldNormalHitTriggerName);
    }

    public void SetDoNotTakeDamage()
    {
        TargetUnit.unit.destroyable.IsTakeDamage = false;
    }

    public void SetTakeDamage()
    {
        TargetUnit.unit.destroyable.IsTakeDamage = true;
    }
}
