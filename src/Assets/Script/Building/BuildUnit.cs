/*
 * Runs a construction site. On start it spawns the target unit at an offset, halted and
 * unfinished, with 1% of its health. Each physics step then maps elapsed time to a 0–100 progress
 * value for the animator and raises the unit's health along with it. At 100 the unit is released
 * and marked complete, and the site destroys itself after its closing animation.
 */
using UnityEngine;
using System.Collections;

public class BuildUnit : MonoBehaviour
{
    public float Delay = 1;
    public float CloseAnimationDuration = 4;

    private Animator mAnimator;
    private float mStartTime;
    private int mProgress = -1;
    private int mPrevProgress = -1;

    public Transform TargetUnitPrefab;

    public Vector2 TargetUnitOffset = Vector2.zero;

    private UnitValue mUnitValue;
    private float mHealthAddAmount;

    private Transform mTargetUnitInstance;

    void Start()
    {
        mAnimator = transform.GetComponent<Animator>();
        mAnimator.SetInteger("progress", -1);
        mStartTime = Time.time;
        mTargetUnitInstance = Instantiate(TargetUnitPrefab, new Vector3(transform.position.x + TargetUnitOffset.x,
                                                                        transform.position.y + TargetUnitOffset.y, 0), Quaternion.identity) as Transform;
        mUnitValue = mTargetUnitInstance.GetComponent<UnitValue>();
        mUnitValue.unit.IsHalt = true;
        mUnitValue.IsBuildComplete = false;
        mHealthAddAmount = mUnitValue.MaxHealthPoint / 100;
        mUnitValue.HealthPoint = mHealthAddAmount;
        mUnitValue.EnergyPoint = 0;
        mUnitValue.ShieldPoint = 0;
    }

    void FixedUpdate()
    {

        // Delay must be positive since it divides elapsed time; once progress reaches 100 this
        // block never runs again.
        if (Delay > 0 && 
            mAnimator != null &&
            mProgress < 100)
        {
            // The spawned unit was destroyed before completion, so the site jumps straight to its
            // closing phase.
            if(mTargetUnitInstance == null)
            {
                mProgress = 100;
                mAnimator.SetInteger("progress", mProgress);
                StartCoroutine(destroy());               
            }
            else
            {
                float tPassTime = Time.time - mStartTime;
                // Example: Delay 4 and 1 second elapsed give 25.
                mProgress = (int)((tPassTime / Delay) * 100);
                mAnimator.SetInteger("progress", mProgress);

                if (mPrevProgress != mProgress)
                {
                    // Adds one health amount per progress point gained; prev starts at -1, so the
                    // first frame at 0 already adds one, then health is clamped to the maximum.
                    int tAddAmountTime = mProgress - mPrevProgress;
                    mUnitValue.HealthPoint += mHealthAddAmount * tAddAmountTime;
                    mPrevProgress = mProgress;
                    if (mUnitValue.HealthPoint > mUnitValue.MaxHealthPoint)
                    {
                        mUnitValue.HealthPoint = mUnitValue.MaxHealthPoint;
                    }
                }

                if (mProgress >= 100)
                {
                    mUnitValue.unit.IsHalt = false;
                    mUnitValue.IsBuildComplete = true;
                    StartCoroutine(destroy());
                }
            }
        }
    }

    IEnumerator destroy()
    {
        // Reports the unit's count tag before waiting out the closing animation.
        GameManager.checkTagCount(mUnitValue.TagForCount);
        yield return new WaitForSeconds(CloseAnimationDuration);
        Destroy(gameObject);
    }

}
