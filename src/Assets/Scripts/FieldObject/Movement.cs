using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 이동 제어. Destination.TargetPos 쪽으로 회전하면서 앞으로 전진하고,
/// 도착하면 멈춘 뒤 Destination.LookAngle 로 회전한다.
/// </summary>
[AddComponentMenu("StarRaid/Movement")]
public class Movement : MonoBehaviour
{
    public enum MOVE
    {
        FowardMove,         // 앞으로 이동하여 목적지에서 정지
        FowardNonStopMove,  // 멈추지 않고 계속 앞으로 이동 (전투기, 미사일)
    }

    public MOVE CurrentMove = MOVE.FowardMove;

    /// <summary> 최대 이동 속도 (초당 거리) </summary>
    public float MoveSpeed = 0.5f;
    public float MoveSpeedAdd = 0;
    /// <summary> 회전 속도 (초당 라디안, Vector3.RotateTowards 와 같은 단위) </summary>
    public float RotateSpeed = 1;
    public float RotateSpeedAdd = 0;
    /// <summary> 가속도 (초당 속도 증가량) </summary>
    public float Acceleration = 0.1f;
    public float AccelerationAdd = 0;
    /// <summary> 감속도 (초당 속도 감소량) </summary>
    public float Deceleration = 0.1f;
    public float DecelerationAdd = 0;

    /// <summary> 스턴 중에는 움직이지 않는다 </summary>
    public bool IsStuned = false;

    /// <summary> 향하고 있는 각도 (AttributeUtil.getAngle 기준, transform 의 z 회전 + 90) </summary>
    public float TowardAngle;

    private float mSpeed = 0;
    private Unit mUnit;
    private Destination mDestination;
    private List<SpriteRenderer> mBoostRendererList = new List<SpriteRenderer>();

    private void Awake()
    {
        mUnit = GetComponent<Unit>();
        mDestination = GetComponent<Destination>();
    }

    private void Start()
    {
        TowardAngle = AttributeUtil.getAngle(Vector3.zero, transform.up);
    }

    private void FixedUpdate()
    {
        if (IsStuned || mUnit.IsHalt) {
            mSpeed = 0;
            updateBoost();
            return;
        }

        float deltaTime = Time.fixedDeltaTime;
        float rotateDelta = (RotateSpeed + RotateSpeedAdd) * Mathf.Rad2Deg * deltaTime;
        float deceleration = Deceleration + DecelerationAdd;
        bool isNonStop = (CurrentMove == MOVE.FowardNonStopMove);
        Vector3 position = transform.position;
        Vector3 targetPos = mDestination.TargetPos;
        float distance = Vector2.Distance(targetPos, position);

        //도착 : 정지 후 지정된 각도로 회전
        if (!isNonStop && distance <= mDestination.DistanceTolerance) {
            mSpeed = 0;
            //목적지에 맞춘다 (Destination.isArrival 은 거리가 0 일 때 새 목적지로 다시 잰다)
            transform.position = new Vector3(targetPos.x, targetPos.y, position.z);
            if (mDestination.UseLookAngle) {
                rotateTo(mDestination.LookAngle, rotateDelta);
            }
            updateBoost();
            return;
        }

        float targetAngle = AttributeUtil.getAngle(position, targetPos);
        rotateTo(targetAngle, rotateDelta);

        float wantSpeed = MoveSpeed + MoveSpeedAdd;
        if (!isNonStop) {
            //목적지가 뒤에 있으면 멈추고 먼저 회전하고, 옆에 있으면 목적지로 돌아 들어갈 수 있는 속도까지 줄인다
            //(회전 반경 속도/회전속도 가 목적지를 지나는 원의 반지름 거리/(2 sin 각도차) 이하)
            float gap = Mathf.Abs(deltaAngle(TowardAngle, targetAngle));
            if (gap >= 90) {
                wantSpeed = 0;
            } else if (gap > 0) {
                wantSpeed = Mathf.Min(wantSpeed, (RotateSpeed + RotateSpeedAdd) * distance / (2 * Mathf.Sin(gap * Mathf.Deg2Rad)));
            }
            //감속해서 목적지에 멈출 수 있는 속도를 넘지 않는다
            if (deceleration > 0) {
                wantSpeed = Mathf.Min(wantSpeed, Mathf.Sqrt(2 * deceleration * distance));
            }
        }

        if (mSpeed < wantSpeed) {
            mSpeed = Mathf.Min(mSpeed + (Acceleration + AccelerationAdd) * deltaTime, wantSpeed);
        } else {
            mSpeed = Mathf.Max(mSpeed - deceleration * deltaTime, wantSpeed);
        }

        float moveDistance = mSpeed * deltaTime;
        if (!isNonStop && moveDistance >= distance) {
            position.x = targetPos.x;
            position.y = targetPos.y;
        } else {
            float radian = TowardAngle * Mathf.Deg2Rad;
            position += new Vector3(Mathf.Cos(radian), Mathf.Sin(radian), 0) * moveDistance;
        }
        transform.position = position;
        updateBoost();
    }

    /// <summary>
    /// maxDelta 이내로 angle 을 향해 회전
    /// </summary>
    private void rotateTo(float angle, float maxDelta)
    {
        float delta = deltaAngle(TowardAngle, angle);
        if (Mathf.Abs(delta) <= maxDelta) {
            TowardAngle = angle;
        } else {
            TowardAngle += (delta > 0) ? maxDelta : -maxDelta;
        }
        transform.rotation = Quaternion.AngleAxis(TowardAngle - 90, new Vector3(0, 0, 1));
    }

    /// <summary>
    /// from 에서 to 까지 가장 가까운 방향의 각도 차이 (-180 ~ 180)
    /// </summary>
    private static float deltaAngle(float from, float to)
    {
        float delta = (to - from) % 360;
        if (delta > 180) {
            delta -= 360;
        } else if (delta < -180) {
            delta += 360;
        }
        return delta;
    }

    private void updateBoost()
    {
        foreach (SpriteRenderer boost in mBoostRendererList) {
            if (boost != null) {
                boost.enabled = mSpeed > 0;
            }
        }
    }

    /// <summary>
    /// 위치를 바로 옮기고 멈춘다 (워프, 죽음)
    /// </summary>
    public void setPosition(Vector3 position)
    {
        transform.position = position;
        mSpeed = 0;
        updateBoost();
    }

    public void setMoveType(int type)
    {
        CurrentMove = (MOVE)type;
    }

    /// <summary>
    /// 이동 중에만 보이는 부스터 이미지 등록 (부스터 부품)
    /// </summary>
    public void addBoostRenderer(SpriteRenderer renderer)
    {
        if (!mBoostRendererList.Contains(renderer)) {
            mBoostRendererList.Add(renderer);
        }
        renderer.enabled = mSpeed > 0;
    }
}
