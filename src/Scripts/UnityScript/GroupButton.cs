/*
 * Sliding UI button that holds one unit group. The first click with units selected creates the
 * group object and registers this button with its FlagShip. The base version instantiates
 * GroupPanelPrefab at the selection position, tinted with ButtonColor. Later clicks either center
 * the field on the group or add the selected units to it. setCount takes the unit count and
 * updates the label, dragging, slide position and ActiveWhenGroupSetList; a zero count calls
 * OnCountZero, which destroys the group and hides the group buttons. Releasing the button snaps it
 * to one of three positions, and Update scales DismissButton with how far the button has slid.
 */
using UnityEngine;
using System.Collections.Generic;


public class GroupButton : MonoBehaviour
{
	public GameObject GroupPanelPrefab;
	public UILabel CountLabel;
	public UnityEngine.GameObject DismissButton;

	public Color ButtonColor = Color.white;
	
	protected GameObject mGroupObject;
	
	/// <summary>
	/// Widget width, read in Start, used as the full slide distance.
	/// </summary>
	private float mWidth;
	
	private int mUnitCount;
	
	public List<GameObject> ActiveWhenGroupSetList = new List<GameObject>();
	
	public virtual void Start()
	{
		if(CountLabel != null)
		{
			CountLabel.text = string.Empty;
		}
		mWidth = GetComponent<UIWidget>().width;
		// Dragging stays off until setCount reports at least one unit.
		GetComponent<UIDragObject>().enabled = false;
		
		for(int i = 0; i < ActiveWhenGroupSetList.Count; i++)
		{
			ActiveWhenGroupSetList[i].SetActive(false);
		}
	}
	
	public virtual void click()
	{
		MultiSelection.removeNoUnderCommandShip();
		// 그룹이 이미 있는 경우
		if(mGroupObject != null)
		{
			
			// 유닛을 선택하지 않은 상태인 경우
			if(MultiSelection.getSelectedUnitList().Count < 1)
			{
				// The group exists but nothing is selected, so the selection is cleared and the
				// field target jumps to the group.
				MultiSelection.clear();
				FieldScroll.Instance.ToMovePos = mGroupObject.transform.position;
			}else{
				mGroupObject.GetComponent<FlagShip>().addMultiSelectedUnit();
			}
			
			SelectCircle.Instance.SetTarget(mGroupObject.transform);
			
		}else{
			
			// There is no group and nothing selected, so there is nothing to create.
			if(MultiSelection.getSelectedUnitList().Count < 1)
			{
				MultiSelection.clear();
				return;
			}
			mGroupObject = getGroupObject();
			
			if(mGroupObject != null)
			{
				mGroupObject.GetComponent<FlagShip>().setGroupButton(this);
				SelectCircle.Instance.SetTarget(mGroupObject.transform);
			}
		}
	}
	
	protected virtual GameObject getGroupObject()
	{
		Vector3 multiPosition = MultiSelection.getPosition();
		// A zero position is treated as no selection, so a selection centered exactly on the
		// origin also creates no group.
		if(multiPosition == Vector3.zero)
		{
			return null;
		}
		
		GameObject panel = GameObject.Instantiate(GroupPanelPrefab, multiPosition, Quaternion.identity) as GameObject;
		
		panel.GetComponent<GroupTouchPanel>().setColor(ButtonColor);
		
		return panel;
	}
	
	public void fleetDismiss()
	{
		mGroupObject.GetComponent<FlagShip>().removeAllUnderCommandUnit();
		iTween.MoveTo(this.gameObject, iTween.Hash("x", 0, "easeType", "easeInQuad", "islocal", true, "time", 0.2f));
	}
	
	public void setCount(int count)
	{
		mUnitCount = count;
		
		
	if(count < 1)
		{
			CountLabel.text = string.Empty;
			
			GetComponent<UIDragObject>().enabled = false;
			
			iTween.MoveTo(this.gameObject, iTween.Hash("x", 0, "easeType", "easeInQuad", "islocal", true, "time", 0.2f));
			for(int i = 0; i < ActiveWhenGroupSetList.Count; i++)
			{
				ActiveWhenGroupSetList[i].SetActive(false);
			}
			
			OnCountZero();
		}else{
			CountLabel.text = string.Empty + count;
			
			GetComponent<UIDragObject>().enabled = true;
			
			// Slides out to x 15 to mark the button as holding units, but does not pull back a
			// button that is already further out.
			if(this.transform.localPosition.x < 15)
			{
				iTween.MoveTo(this.gameObject, iTween.Hash("x", 15, "easeType", "easeInQuad", "islocal", true, "time", 0.2f));
			}
			
			for(int i = 0; i < ActiveWhenGroupSetList.Count; i++)
			{
				ActiveWhenGroupSetList[i].SetActive(true);
			}
			
			OnCountZeroOver();
		}
	}
	
	public int getCount()
	{
		return mUnitCount;
	}
	
	protected virtual void OnCountZero()
	{
		Destroy(mGroupObject);
		mGroupObject = null;
		
		// Expects the button's grandparent to carry GroupButtons.
		transform.parent.parent.GetComponent<GroupButtons>().OnMultiDeselection();
	}
	
	protected virtual void OnCountZeroOver()
	{
			
	}
	
	private void OnPress(bool isPress)
	{
		if(!isPress)
		{
			// On release: past half the width it opens fully; otherwise it rests at 15 if the
			// group has units and at 0 if not. For example, with width 100, x 60 goes to 100 and x
			// 40 goes to 15.
			if(this.transform.localPosition.x > mWidth * 0.5f)
			{
				iTween.MoveTo(this.gameObject, iTween.Hash("x", mWidth, "easeType", "easeInQuad", "islocal", true, "time", 0.2f));
			}else if(mUnitCount > 0){
				iTween.MoveTo(this.gameObject, iTween.Hash("x", 15, "easeType", "easeInQuad", "islocal", true, "time", 0.2f));
			}else{
				iTween.MoveTo(this.gameObject, iTween.Hash("x", 0, "easeType", "easeInQuad", "islocal", true, "time", 0.2f));
			}
		}
	}
	
	private void Update()
	{
		if(DismissButton == null)
		{
			return;
		}
		// Example: with width 100, x 15 gives 0.15, which is below 0.2 and so becomes 0, hiding
		// the button; x 50 gives 0.5.
		float scale = this.transform.localPosition.x / mWidth;
        if (scale < 0.2f)
        {
            scale = 0;
        }
		DismissButton.transform.localScale = new Vector3(scale, scale, 1);
	}
}
