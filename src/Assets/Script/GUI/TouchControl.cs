/*
 * Turns press, drag, release and double-click input on a player unit into orders. A drag shows a
 * target circle joined to the unit by a trace line. Releasing on the unit itself cancels,
 * releasing on a flagship joins its fleet, and releasing elsewhere moves the unit there, leaving
 * its fleet if that point is too far away. The multiDrag methods give the same move or join flow
 * for group drags driven by given world positions, and a separate red circle and line mark an
 * attack target set through setTargetEnemy. The move markers are removed once the unit reaches the
 * destination they marked.
 */
using UnityEngine;

public class TouchControl : MonoBehaviour {

    /// <summary>
    /// True between a press that passed the control checks and its release; while set, arrival does
    /// not remove the markers.
    /// </summary>
    public bool IsTouchDown = false;
    /// <summary>
    /// World point under the circle; also the destination handed to the unit on release and
    /// compared against it to detect arrival.
    /// </summary>
    private Vector3 mTargetCirclePos;

    private Transform mTargetCircle;
    private TargetCircle mTargetCircleScript;
    private Transform mTraceLine;

    public Transform AttackTargetCircle;
    public Transform AttackTraceLine;

    private Unit unit;
    private UnderShip underShip;
	// Use this for initialization
	void Start () {
        unit = transform.GetComponent<Unit>();
        underShip = transform.GetComponent<UnderShip>();
	}
	
    void FixedUpdate()
    {
        // Clears only when the unit has reached the destination this control set; Vector3 == is
        // approximate in Unity, and any other destination leaves the markers in place.
        if(IsTouchDown == false && unit.destination.TargetPos == mTargetCirclePos && unit.destination.isArrival())
        {
            clear();
        }
    }

    /// <summary>
    /// The move circle and line take the full colour, while the attack markers take only its alpha
    /// so they stay red.
    /// </summary>
    public void setTraceLineColor(Color color)
    {
        if(mTraceLine != null)
        {
            mTraceLine.GetComponent<TraceLine>().setColor(color);
        }
        if(mTargetCircle != null)
        {
            mTargetCircle.GetComponent<TargetCircle>().setColor(color);
        }
        if(AttackTargetCircle != null)
        {
            AttackTargetCircle.GetComponent<TargetCircle>().setAlpha(color.a);
        }
        if(AttackTraceLine != null)
        {
            AttackTraceLine.GetComponent<TraceLine>().setAlpha(color.a);
        }
    }
    
    void OnPress(bool isPress) {

        if(isPress == true)
        {
            dragStart();

        }else
        {
            dragEnd();
        }
        
    }

    void dragStart()
    {
        if(GameManager.Instance.GameControlActive == false || unit.IsHalt == true)
        {
            return;
        }
        // Starting a single-unit drag drops any group selection.
        MultiSelection.clear();
        IsTouchDown = true;

        Transform SelectCircle = Refs.Instance.RefSelectCircle;
        if(SelectCircle != null)
        {
            SelectCircle.GetComponent<SelectCircle>().SetTarget(transform);
        }
        // Circle and line are created lazily and reused across drags until clear() destroys them.
        if(mTargetCircle == null)
        {
            mTargetCircle = Instantiate(Refs.Instance.TargetCircle, transform.position, Quaternion.identity) as Transform;
            mTargetCircleScript = mTargetCircle.GetComponent<TargetCircle>();
        }
        mTargetCirclePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mTargetCircle.GetComponent<Renderer>().enabled = true;
        mTargetCircleScript.MoveTo = mTargetCirclePos;
        mTargetCircleScript.DoNotMoveToUpdate = true;

        if(mTraceLine == null)
        {
            mTraceLine = Instantiate(Refs.Instance.TraceLine, transform.position, Quaternion.identity) as Transform;
            mTraceLine.GetComponent<TraceLine>().set(transform,mTargetCircle);
        }
        setTraceLineColor(Refs.Instance.TranceLineSelectedColor);
        GameManager.Instance.OnUnitTab(transform, mTargetCirclePos);
    }

    void OnDrag(Vector2 delta) {
        if (GameManager.Instance.GameControlActive == false || unit.IsHalt == true) {
            return;
        }
        // 1 << 8 limits the ray to layer 8, up to 100 units away.
        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 20));
        RaycastHit hit;
        int mask = 1 << 8;
        if(Physics.Raycast(ray, out hit, 100, mask) && hit.collider.transform != transform) {
            UnitValue tVal = hit.collider.transform.GetComponent<UnitValue>();
            // Hovering over a player flagship other than this unit snaps the circle onto it as a
            // join target.
            if(tVal != null && tVal.Side == UnitValue.TeamSide.PLAYER && tVal.Grade == UnitValue.ShipGrade.FLAG_SHIP) {
                mTargetCirclePos = tVal.transform.position;
                mTargetCirclePos.z = 0.2f;
                mTargetCircleScript.MoveTo = mTargetCirclePos;
                return;
            }
        }

        mTargetCirclePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mTargetCirclePos.z = 0.2f;
        mTargetCircleScript.MoveTo = mTargetCirclePos;
    }

    void dragEnd()
    {
        if (GameManager.Instance.GameControlActive == false || unit.IsHalt == true) {
            return;
        }
        IsTouchDown = false;
        mTargetCircleScript.DoNotMoveToUpdate = false;

        Ray ray = Camera.main.ScreenPointToRay(new Vector3(Input.mousePosition.x, Input.mousePosition.y, 20));
        RaycastHit hit;
        int mask = 1 << 8;
        if(Physics.Raycast(ray, out hit, 100, mask))
        {
            // Releasing on the unit itself removes the markers and, unless it is in a fleet, makes
            // it hold on itself instead of moving.
            if (hit.collider.transform == transform)
            {
                clear();
                if (unit.underShip == null || unit.underShip.ParentShip == null)
                {
                    unit.destination.TargetObject = transform;
                }
                return;
            }
            else if (hit.collider.transform.GetComponent<FlagShip>() != null)
            {
                setTargetFlagShip(hit.collider.transform);
                return;
            }
        }
        // z is 0 here, unlike the 0.2 used while dragging; TargetPos below gets this same value,
        // so the arrival check in FixedUpdate matches.
        mTargetCirclePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
        mTargetCirclePos.z = 0f;
        mTargetCircleScript.UnitDestination = unit.destination;
        unit.destination.TargetObject = null;
        // Runs before TargetPos is set because it measures the fleet leave distance from the new
        // mTargetCirclePos.
        leaveFleetCheck();
        unit.destination.TargetPos = mTargetCirclePos;
        unit.destination.LookAngle = AttributeUtil.getAngle(transform.position, mTargetCirclePos);
    }

    void OnDoubleClick() {
        // Converts the bottom-left and top-right screen corners to world space, giving the visible
        // area as a rect, and selects units with this unit's name inside it.
        Vector3 lp = Camera.main.ScreenToWorldPoint(new Vector3(0,0,0));
        Vector3 rd = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        Rect cameraRect = new Rect(lp.x, lp.y, Mathf.Abs(lp.x - rd.x), Mathf.Abs(lp.y - rd.y));

        MultiSelection.setSelect(cameraRect, unit.unitValue.UnitName);
    }

    /// <summary>
    /// Only acts for a unit under a flagship: e.g. with a leave range of 10, a destination 12 from
    /// the flagship removes it from the fleet, while 8 just updates its place in the formation.
    /// </summary>
    public void leaveFleetCheck()
    {
        if(underShip == null)
        {
            return;
        }
        if(underShip.ParentShip != null)
        {
            FlagShip parentShip = underShip.ParentShip.GetComponent<FlagShip>();
            if(parentShip != null)
            {
                if(Vector3.Distance(parentShip.transform.position, mTargetCirclePos) > parentShip.getFleetLeaveRange())
                {
                    unit.ShowSpeechBubble("LEAVING_TO_FLAGSHIP");
                    unit.unitValue.ParentUniqueId = string.Empty;
                    parentShip.removeUnderCommandUnit(transform);
                    LeaveFleetButton.Instance.setTargetUnit(null);
                }
                else
                {
                    parentShip.updateRelativePos(transform, mTargetCirclePos);
                }
            }
        }
    }

    public void setTargetEnemy(Transform target)
    {
        // Choosing the current attack target again toggles it off.
        if(AttackTargetCircle != null && AttackTargetCircle.GetComponent<TargetCircle>().Target == target)
        {
            clearAttackTarget();
            unit.ShowSpeechBubble("CLEAR_ATTACK_TARGET");
            return;
        }
        // The attack order is set even when the target has no ExposurePart; only the markers below
        // need one.
        transform.GetComponent<Unit>().setAttackTarget(target);
        Destroyable targetDestroybale = target.GetComponent<Destroyable>();
        if(targetDestroybale != null && targetDestroybale.ExposurePart != null)
        {
            if(AttackTargetCircle == null)
            {
                AttackTargetCircle = Instantiate(Refs.Instance.TargetCircle, target.position, Quaternion.identity) as Transform;
            }
            AttackTargetCircle.GetComponent<TargetCircle>().Target = target;
            if(AttackTraceLine == null)
            {
                AttackTraceLine = Instantiate(Refs.Instance.TraceLine, transform.position, Quaternion.identity) as Transform;
                AttackTraceLine.GetComponent<TraceLine>().set(transform, AttackTargetCircle);
            }
            AttackTargetCircle.GetComponent<TargetCircle>().setColor(Color.red);
            AttackTraceLine.GetComponent<TraceLine>().setColor(Color.red);
            // The circle is sized on x and y to the width of the exposure part's renderer bounds.
            AttackTargetCircle.localScale = new Vector3(targetDestroybale.ExposurePart.GetComponent<Renderer>().bounds.size.x,
                                                        targetDestroybale.ExposurePart.GetComponent<Renderer>().bounds.size.x, 1);
            // Requires an EnemyTouchControl on the target; this control registers itself in its
            // aim list.
            target.GetComponent<EnemyTouchControl>().AimTouchList.Add(this);
            unit.ShowSpeechBubble("SET_ATTACK_TARGET");
        }
    }

    /// <summary>
    /// Joins the flagship's fleet, points the leave-fleet button at this unit and removes the move
    /// markers.
    /// </summary>
    void setTargetFlagShip(Transform target)
    {
        if(underShip == null)
        {
            return;
        }
        FlagShip flagShip = target.GetComponent<FlagShip>();
        if(flagShip == null)
        {
            return;
        }

        flagShip.addUnderCommandUnit(transform);
        unit.ShowSpeechBubble("ADDING_TO_FLAGSHIP");
        LeaveFleetButton.Instance.setTargetUnit(transform);
        clear();
    }

    /// <summary>
    /// Fields are not nulled, but Unity reports destroyed objects as null, so setTargetEnemy
    /// recreates the markers next time.
    /// </summary>
    public void clearAttackTarget()
    {
        if(AttackTargetCircle != null)
        {
            Destroy(AttackTargetCircle.gameObject);
        }
        if(AttackTraceLine != null)
        {
            Destroy(AttackTraceLine.gameObject);
        }
        transform.GetComponent<Unit>().setAttackTarget(null);
    }

    /// <summary>
    /// Removes every marker so none outlive a disabled or destroyed unit.
    /// </summary>
    public void OnDisable()
    {
        clearAttackTarget();
        clear();
    }

    public void clear()
    {
        if(mTraceLine != null)
        {
            Destroy(mTraceLine.gameObject);
        }
        if(mTargetCircle != null)
        {
            Destroy(mTargetCircle.gameObject);
        }
    }

    /// <summary>
    /// Group-drag counterpart of dragStart, taking a world position; it skips the game-control
    /// check and must run before multiDrag, which uses mTargetCircleScript without creating it.
    /// </summary>
    public void multiDragStart(Vector3 pos)
    {
        if (unit.IsHalt == true)
        {
            return;
        }
        if (mTargetCircle == null)
        {
            mTargetCircle = Instantiate(Refs.Instance.TargetCircle, transform.position, Quaternion.identity) as Transform;
            mTargetCircleScript = mTargetCircle.GetComponent<TargetCircle>();
        }

        mTargetCircleScript.DoNotMoveToUpdate = true;
        mTargetCircle.GetComponent<Renderer>().enabled = true;
        mTargetCirclePos = pos;
        mTargetCirclePos.z = 0.2f;
        mTargetCircleScript.MoveTo = mTargetCirclePos;
    }

    public void multiDrag(Vector3 pos)
    {
        if(unit.IsHalt == true)
        {
            return;
        }
        mTargetCirclePos = pos;
        mTargetCirclePos.z = 0.2f;
        mTargetCircleScript.MoveTo = mTargetCirclePos;
    }

    /// <summary>
    /// With a flagship under the release point the unit joins that fleet; otherwise it moves as in
    /// dragEnd, but keeps z at 0.2.
    /// </summary>
    public void multiDragEnd(Vector3 pos,GameObject flagShip)
    {
        if (unit.IsHalt == true)
        {
            return;
        }
        mTargetCircleScript.DoNotMoveToUpdate = false;
        if (flagShip != null)
        {
            setTargetFlagShip(flagShip.transform);
        }
        else
        {
            mTargetCirclePos = pos;
            mTargetCirclePos.z = 0.2f;
            mTargetCircleScript.MoveTo = mTargetCirclePos;
            mTargetCircleScript.UnitDestination = unit.destination;
            unit.destination.TargetObject = null;
            leaveFleetCheck();
            unit.destination.TargetPos = mTargetCirclePos;
            unit.destination.LookAngle = AttributeUtil.getAngle(transform.position, mTargetCirclePos);
        }
    }
}
