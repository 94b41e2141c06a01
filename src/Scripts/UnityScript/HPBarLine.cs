/*
 * Keeps a HUD object positioned at a fixed offset from its unit and controls whether enemy HP bars
 * are visible. On Start it takes its parent as Target, unparents itself while keeping its world
 * offset, and adds a UnitComment that becomes the unit's HUD. Each frame it destroys itself once
 * the target is gone or inactive. Otherwise it hides an enemy's HP bar while the enemy is not
 * exposed, and follows the target.
 */
using UnityEngine;

public class HPBarLine : MonoBehaviour
{
	public Transform Target;
	
	private Unit mTargetUnit;
	
	private Vector3 mLocalPosition = Vector3.zero;
	
	void Start()
	{
		Target = this.transform.parent;
		// Unparenting keeps the unit's rotation and scale off this object; the offset is applied
		// again in Update.
		transform.parent = null;
		mLocalPosition = this.transform.position - Target.position;
		
		UnitComment unitComment = gameObject.AddComponent<UnitComment>();
		mTargetUnit = Target.GetComponent<Unit>();
		// Any side other than ENEMY counts as the player's side.
		unitComment.IsPlayer = (mTargetUnit.unitValue.Side == UnitValue.TeamSide.ENEMY) ? false : true;
		mTargetUnit.UnitHUD = unitComment;
	}

    void Update()
    {
		if(Camera.main == null)
		{
			return;
		}
		
		if(Target == null || !Target.gameObject.activeSelf)
		{
			GameObject.Destroy(this.gameObject);
			return;
		}
		
		if(mTargetUnit.unitValue.IsEnemySide && mTargetUnit.HPBar != null)
		{
			if(!mTargetUnit.search.isExposed())
			{
				// It returns while the bar is hidden, so the position is not updated that frame.
				mTargetUnit.HPBar.gameObject.SetActive(false);
				return;
			}else{
				mTargetUnit.HPBar.gameObject.SetActive(true);
			}
		}
		
		this.transform.position = Target.position + mLocalPosition;

    }
}
