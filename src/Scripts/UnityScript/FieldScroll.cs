/*
 * Turns presses and drags on the field into a target camera position, ToMovePos; this class
 * computes that target but never moves FollowCamera itself. A press stores the start screen point,
 * and each OnDrag adds the world-space difference between the start point and the current point to
 * the target. The target is then clamped by checkBoundary, and on release a final OnDrag runs
 * followed by checkLimit. Holding left shift with a mouse, or a tap with exactly two fingers,
 * instead builds a world-space rectangle for MultiSelection. A static Instance holds the first
 * copy created.
 */
using UnityEngine;

public class FieldScroll : MonoBehaviour
{
	public static FieldScroll Instance;

    public Vector3 ToMovePos;
    public Vector3 TouchStartPos;
    public Vector3 TouchStartMovePos;
    /// <summary>
    /// These four are fractions, multiplied by CameraShowTopPos or CameraShowRightPos in
    /// checkBoundary during a drag.
    /// </summary>
    public float UnderBoundLimit = -0.1f;
    public float OverBoundLimit = 0.1f;
    public float LeftBoundLimit = -0.1f;
    public float RightBoundLimit = 0.1f;
	
	/// <summary>
	/// Vertical and horizontal reference extents; together with the camera's orthographic size they
	/// widen the clamp range when the camera is zoomed in.
	/// </summary>
	public float CameraShowTopPos = 100;
	
	public float CameraShowRightPos = 60;
	
	public float CameraWidthRatio = 0.6f;
	
	/// <summary>
	/// Absolute limits that checkLimit applies only when a drag is released.
	/// </summary>
	public float UnderLimit;
	public float OverLimit;
	public float LeftLimit;
	public float RightLimit;
	
	public Camera FollowCamera;
	/// <summary>
	/// Finger that started the current touch drag; -1 until a touch has begun one.
	/// </summary>
	private int mFingerId = -1;
	
	private Vector3 mMultiSelectionForPC_Start = Vector3.zero;
	private Vector3 mMultiSelectionForPC_End = Vector3.zero;
	
	public bool IsTouchDown = false;
	
	public bool IsIgnoreTouch = false;
	
	/// <summary>
	/// Any press that arrives within this many seconds of a two-finger tap is ignored, so lifting
	/// the two fingers does not start a drag.
	/// </summary>
	private const float mTapRiftDelay = 0.3f;
	
	private float mPreviousTwoTapTime = 0;

    void Awake()
    {
		// A later copy returns early: Instance stays on the first copy, and the later copy's
		// FollowCamera and ToMovePos are left as they were.
		if(Instance != null)
		{
			return;
		}
		
		Instance = this;
		
		if(FollowCamera == null)
		{
			FollowCamera = (Camera.main);
		}
        // The target starts at the camera position, so the first drag moves relative to the
        // current view.
        ToMovePos = FollowCamera.transform.position;
    }
	
	public void OnPress(bool isPress)
	{
		if(IsIgnoreTouch)
		{
			return;
		}
		
		if(Time.time - mPreviousTwoTapTime <= mTapRiftDelay)
		{
			return;
		}
		
		if(isPress)
		{
			dragStart();
		}else{
			dragEnd();
		}
	}
	
	void dragStart()
	{
		if(!GameManager.Instance.GameControlActive)
		{
			return;
		}
		
		// A shift press only records the world start corner of a PC box selection; no drag begins.
		if(Input.GetKey(KeyCode.LeftShift))
		{
			mMultiSelectionForPC_Start = FollowCamera.ScreenToWorldPoint(Input.mousePosition);
			return;
		}

		if(MultiSelection.isSelected())
		{
			MultiSelection.clear();
		}
		IsTouchDown = false;
		// Two or more touches are treated as a pinch; IsTouchDown stays false, so OnDrag ignores
		// the gesture. With no touches, the mouse position is used instead.
		if(Input.touchCount > 1)
		{
			// pinch
			return;
		}else if(Input.touchCount < 1){
            TouchStartPos = Input.mousePosition;
			IsTouchDown = true;
			return;
		}
		
		if(Input.touchCount > 0)
		{
			// A touch drag starts only in the Began phase, and the finger id is recorded so that a
			// different finger cannot continue it.
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				TouchStartPos = Input.GetTouch(0).position;
				IsTouchDown = true;
				mFingerId = Input.GetTouch(0).fingerId;
			}
		}
	}
	
	public void OnDrag(Vector2 delta)
	{
		if(!GameManager.Instance.GameControlActive)
		{
			return;
		}
		
		if(!IsTouchDown)
		{
			return;
		}
		if(Input.touchCount < 1)
		{
            TouchStartMovePos = Input.mousePosition;
        }
		else if(Input.touchCount > 0)
		{
			// If the first touch now belongs to another finger, the drag is cancelled.
			if(mFingerId != Input.GetTouch(0).fingerId)
			{
				IsTouchDown = false;
				return;
			}
			
			if (Input.GetTouch(0).phase != TouchPhase.Moved)
			{
				return;
			}
			
			TouchStartMovePos = Input.GetTouch(0).position;
		}

		// The start point minus the current point moves the target opposite to the pointer. For
		// example, a start at world x 5 and a current point at x 7 give -2, so the target x drops
		// by 2 and the field follows the finger.
		Vector2 screenMove = FollowCamera.ScreenToWorldPoint(TouchStartPos) - FollowCamera.ScreenToWorldPoint(TouchStartMovePos);
		ToMovePos = new Vector3(ToMovePos.x + screenMove.x, ToMovePos.y + screenMove.y, ToMovePos.z);
		// The start point is moved up so the next OnDrag adds only the new movement.
		TouchStartPos = TouchStartMovePos;
		checkBoundary();
	}
	
	void dragEnd()
	{
		if(!GameManager.Instance.GameControlActive)
		{
			return;
		}
		
		if(Input.GetKey(KeyCode.LeftShift))
		{
			mMultiSelectionForPC_End = FollowCamera.ScreenToWorldPoint(Input.mousePosition);
			
			// Min and Abs give a positive width and height whatever direction the box was dragged.
			Rect rect = new Rect(Mathf.Min(mMultiSelectionForPC_Start.x, mMultiSelectionForPC_End.x), Mathf.Min(mMultiSelectionForPC_Start.y, mMultiSelectionForPC_End.y),
			                     Mathf.Abs(mMultiSelectionForPC_Start.x - mMultiSelectionForPC_End.x), Mathf.Abs(mMultiSelectionForPC_Start.y - mMultiSelectionForPC_End.y));
			
			MultiSelection.setSelect(rect);
			return;
		}

		if(MultiSelection.isSelected())
		{
			MultiSelection.clear();
		}
		
		if(!IsTouchDown)
		{
			return;
		}
		
		if(Input.touchCount > 0)
		{
			// A touch release that is not in the Ended phase cancels the drag without a final
			// move.
			if (Input.GetTouch(0).phase != TouchPhase.Ended)
			{
				IsTouchDown = false;
				return;
			}
		}
		
		// Applies any movement since the last drag event; it must run before IsTouchDown is
		// cleared, because OnDrag ignores input once IsTouchDown is false.
		OnDrag(Vector2.zero);
		IsTouchDown = false;
		
		// After the drag, checkLimit clamps the target again, using the absolute limits rather
		// than the fractional ones.
		checkLimit();
	}
	
	void OnClick()
	{
		if(!GameManager.Instance.GameControlActive)
		{
			return;
		}
		
		// Any tap that is not exactly two fingers counts as a field tap, and it clears an existing
		// selection unless a two-finger tap happened within the last 0.3 seconds.
		if(Input.touchCount != 2)
		{
			if(MultiSelection.isSelected() && Time.time - mPreviousTwoTapTime > mTapRiftDelay)
			{
				MultiSelection.clear();
			}
			GameManager.Instance.OnFieldTab(FollowCamera.ScreenToWorldPoint(Input.mousePosition));
			return;
		}
		
		// The time of the two-finger tap is stored so OnPress and the next taps skip input for 0.3
		// seconds.
		mPreviousTwoTapTime = Time.time;
		Vector3 point1 = FollowCamera.ScreenToWorldPoint(Input.GetTouch(0).position);
		Vector3 point2 = FollowCamera.ScreenToWorldPoint(Input.GetTouch(1).position);
		
		Rect rect = new Rect(Mathf.Min(point1.x, point2.x), Mathf.Min(point1.y, point2.y), Mathf.Abs(point1.x - point2.x), Mathf.Abs(point1.y - point2.y));
		
		MultiSelection.setSelect(rect);
	}
	
	/// <summary>
	/// Example: with CameraShowTopPos 100, UnderBoundLimit -0.1 and orthographic size 50,
	/// UnderBound is -10 - (100 - 50) = -60 and OverBound is 10 + 50 = 60. Zooming in to size 20
	/// widens the range to -90 and 90.
	/// </summary>
	void checkBoundary()
	{
        float UnderBound = CameraShowTopPos * UnderBoundLimit - (CameraShowTopPos - FollowCamera.orthographicSize);
        float OverBound = CameraShowTopPos * OverBoundLimit + (CameraShowTopPos - FollowCamera.orthographicSize);
		float LeftBound = CameraShowRightPos * LeftBoundLimit - (CameraShowRightPos - FollowCamera.orthographicSize * CameraWidthRatio);
		float RightBound = CameraShowRightPos * RightBoundLimit + (CameraShowRightPos - FollowCamera.orthographicSize * CameraWidthRatio);
		
		if(ToMovePos.x < LeftBound)
		{
			ToMovePos.x = LeftBound;
		}
		if(ToMovePos.x > RightBound)
		{
			ToMovePos.x = RightBound;
		}
		
		if(ToMovePos.y < UnderBound)
		{
			ToMovePos.y = UnderBound;
		}
		if(ToMovePos.y > OverBound)
		{
			ToMovePos.y = OverBound;
		}
	}

    /// <summary>
    /// Example: with UnderLimit -20, CameraShowTopPos 100 and orthographic size 50, UnderBound is
    /// -20 - 50 = -70. The horizontal edges use the size times CameraWidthRatio.
    /// </summary>
    public void checkLimit()
    {
		float UnderBound = UnderLimit- (CameraShowTopPos - FollowCamera.orthographicSize);
		float LeftBound = LeftLimit- (CameraShowRightPos - FollowCamera.orthographicSize * CameraWidthRatio);
	    
		float OverBound = OverLimit + (CameraShowTopPos - FollowCamera.orthographicSize);
		float RightBound = RightLimit + (CameraShowRightPos - FollowCamera.orthographicSize * CameraWidthRatio);
		
		
		if(ToMovePos.x < LeftBound)
		{
			ToMovePos.x = LeftBound;
		}
		if(ToMovePos.x > RightBound)
		{
			ToMovePos.x = RightBound;
		}
		
		if(ToMovePos.y < UnderBound)
		{
			ToMovePos.y = UnderBound;
		}
		if(ToMovePos.y > OverBound)
		{
			ToMovePos.y = OverBound;
		}
    }
}
