/*
 * Group button tied to the player's flagship from GameManager instead of a newly spawned group
 * panel. checkFlagShip looks up the flagship again and registers this button with its FlagShip; it
 * runs on Start and on both flagship over events. click refreshes the group object before the base
 * logic runs, so the base sees the current flagship, or null if there is none. The count hooks
 * only slide FlagshipLabel up or down.
 */
using UnityEngine;

public class FlagshipGroupButton : GroupButton
{
	public UILabel FlagshipLabel;
	
	public override void Start()
	{
		base.Start();
		checkFlagShip();
	}
	
	public void checkFlagShip()
	{
		mGroupObject = getGroupObject();
		
		if(mGroupObject != null)
		{
			mGroupObject.GetComponent<FlagShip>().setGroupButton(this);
		}
	}
	
	public void OnFlagShipOver()
	{
		checkFlagShip();
	}
	
	public void OnFlagShipNotOver()
	{
		checkFlagShip();
	}
	
	public override void click()
	{
		mGroupObject = getGroupObject();
		base.click();
	}
	
	protected override GameObject getGroupObject()
	{
		Transform flagShip = GameManager.Instance.getPlayerFlagShip();
		if(flagShip != null)
		{
			return flagShip.gameObject;
		}
		return null;
	}
	
	/// <summary>
	/// Does not call the base, so an empty count neither destroys the flagship nor hides the group
	/// buttons.
	/// </summary>
	protected override void OnCountZero()
	{
		iTween.MoveTo(FlagshipLabel.gameObject, iTween.Hash("y", 0, "easeType", "easeInQuad", "islocal", true, "time", 0.2f));
	}
	
	protected override void OnCountZeroOver()
	{
		iTween.MoveTo(FlagshipLabel.gameObject, iTween.Hash("y", 20, "easeType", "easeInQuad", "islocal", true, "time", 0.2f));
	}
}
