/*
 * Draggable marker for one unit group, carrying a FlagShip on the same object. On Start it anchors
 * MoveTo at the spawn point and adds the current selection to the FlagShip. Press, drag and
 * release set MoveTo to the pointer's world position and LookAngle toward it. Update eases the
 * panel toward MoveTo, rotates it and scales it with the camera zoom. A second finger touching
 * while the panel is held turns the panel toward that finger and blocks the move for the rest of
 * the gesture. setTargetEnemy passes a target to every commanded unit that has a TouchControl.
 */
using UnityEngine;

public class GroupTouchPanel : MonoBehaviour
{
	public Vector3 MoveTo;
	public bool IsTouchDown;
	public float LookAngle;
	public float PanelSize = 0.15f;
	private SpriteRenderer mPanelImage;
	public TrailRenderer Trail;
	
	private bool mRotateFlag = false;
	
	private FlagShip mFlagShip;

	private void Awake()
	{
		// Fetched in Awake, which runs during Instantiate, so setColor works when called right
		// after spawning and before Start.
		mPanelImage = GetComponentInChildren<SpriteRenderer>();
	}
	
	private void Start()
	{
		MoveTo = this.transform.position;
		mFlagShip = GetComponent<FlagShip>();
		
		mFlagShip.addMultiSelectedUnit();
	}
	
	private void OnPress(bool isPress)
	{
		if(isPress)
		{
			dragStart();
		}else{
			dragEnd();
		}
	}
	
	private void dragStart()
	{
		if(!GameManager.Instance.GameControlActive)
		{
			return;
		}
		
		MultiSelection.clear();
		IsTouchDown = true;
		SelectCircle.Instance.SetTarget(this.transform);
		
		MoveTo = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		// Z is zeroed so the target lies on the play plane rather than at the camera's depth.
		MoveTo.z = 0;
	}
	
	private void OnDrag(Vector2 delta)
	{
		if(!GameManager.Instance.GameControlActive)
		{
			return;
		}
		
		// While rotating, or with more than one touch, the current destination is kept.
		if(mRotateFlag || Input.touchCount > 1)
		{
			return;
		}
		
		MoveTo = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		MoveTo.z = 0;
		LookAngle = AttributeUtil.getAngle(this.transform.position, MoveTo);
	}
	
	private void dragEnd()
	{
		if(!GameManager.Instance.GameControlActive)
		{
			return;
		}
		
		
		IsTouchDown = false;
		// Ending a rotation only clears the flag, so the destination set before the rotation
		// stays.
		if(mRotateFlag)
		{
			mRotateFlag = false;
			return;
		}
		
		MoveTo = Camera.main.ScreenToWorldPoint(Input.mousePosition);
		MoveTo.z = 0;
		LookAngle = AttributeUtil.getAngle(this.transform.position, MoveTo);
	}
	
	private void Update()
	{
		// Moves a share of Time.deltaTime * 10 of the remaining distance each frame; at 60 frames
		// per second that is about a sixth.
		this.transform.position = Vector3.Lerp(this.transform.position, MoveTo, Time.deltaTime * 10);

		this.transform.localRotation = Quaternion.AngleAxis(LookAngle, Vector3.forward);
		 
		// Scaling by orthographic size keeps the panel the same size on screen; for example, size
		// 10 times 0.15 gives a scale of 1.5.
		float size = Camera.main.orthographicSize * PanelSize;
		this.transform.localScale = new Vector3(size, 
			size,
			size);
		
		if(Trail != null)
		{
			Trail.startWidth = size * 0.9f;
			Trail.endWidth = size * 0.4f;
		}
		
		// A second touch while held turns the panel toward that finger and sets mRotateFlag, which
		// OnDrag and dragEnd check.
		if(IsTouchDown && Input.touchCount == 2)
		{
			LookAngle = AttributeUtil.getAngle(this.transform.position, Camera.main.ScreenToWorldPoint(Input.GetTouch(1).position));
			mRotateFlag = true;
		}
	}
	
	public void setColor(Color color)
	{
		mPanelImage.color = color;
	}
	
	public Color getColor()
	{
		
		return mPanelImage.color;
	}
	
	public void setTargetEnemy(Transform target)
	{
		TouchControl control = null;
		for(int i = 0; i < mFlagShip.UnderCommandUnitList.Count; i++)
		{
			// Null entries and units without a TouchControl are skipped.
			if(mFlagShip.UnderCommandUnitList[i] == null)
			{
				continue;
			}
			control = mFlagShip.UnderCommandUnitList[i].GetComponent<TouchControl>();
			if(control != null)
			{
				control.setTargetEnemy(target);
			}
		}
	}
}
