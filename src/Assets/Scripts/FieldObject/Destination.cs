/*
 * Each physics step, works out the point a unit should head for, the angle to reach it and the
 * distance to it. The point comes from TargetObject when one is set, from straight ahead when
 * GoStraitIfTagetNull is set, or else stays where it was last put; Destroyable.playDead pins it to
 * the unit's own position. When following a FlagShip with a non-zero OffsetWithAngle, the point is
 * shifted by that offset, turned to the leader's facing. Callers then read isArrival and
 * isLookTarget.
 */
using UnityEngine;

/// <summary>
/// 移動・回転用の目的地用クラス
/// </summary>
[AddComponentMenu("StarRaid/Destination")]
public class Destination : MonoBehaviour
{
    public Transform    TargetObject;                               //設定するとこの移動対象のTransformに追従する
    public Vector3      TargetPos               = Vector3.zero;     //目標地点
    public float        TargetAngle;                                //目標地点に向かうための角度
    public float        LookAngle;                                  //ターゲットを見るための角度
    public float        InitAngle;                                  // 角度
    public float        Distance;                                   //目標地点までの距離
    public Vector3      OffsetWithAngle         = Vector3.zero;     //ターゲット基準の目的地を移動先の角度から角度算出
    public Unit         unit;
    /// <summary>
    /// When true and there is no TargetObject, the destination is kept 1000 units ahead of the
    /// current facing, so the unit keeps moving and never arrives.
    /// </summary>
    public bool         GoStraitIfTagetNull     = false;
    /// <summary>
    /// isArrival reports true once Distance is at or below this value.
    /// </summary>
    public float        DistanceTolerance       = 0.01f;
    public bool         UseLookAngle            = true;             //目標地点に来た時に登録済みの角度で回転するのか

    /// <summary>
    /// 初期化
    /// </summary>
    private void Awake()
    {
        // A TargetObject set before Awake gives the starting point; otherwise the unit starts at
        // its own position and so counts as arrived.
        if (TargetObject != null) {
            TargetPos = TargetObject.position;
        } else {
            TargetPos = transform.position;
        }
        unit = GetComponent<Unit>();
        // LookAngle starts as the angle of the current facing direction, and InitAngle keeps that
        // starting value.
        LookAngle = AttributeUtil.getAngle(Vector3.zero, transform.up);
        InitAngle = LookAngle;
    }

    private void FixedUpdate()
    {
        //1フレーム前のターゲット位置で補正する
        if (TargetObject != null) {
            TargetPos = TargetObject.position;
            //自分より先に動くTransformが追従対象の場合は壁や障害物を考慮して座標を算出する
            if (OffsetWithAngle != Vector3.zero && TargetObject.GetComponent<FlagShip>() != null) {
                Unit targetUnit = TargetObject.GetComponent<Unit>();
                if (targetUnit != null) {
                    //対象がユニットの場合は向かう方向から目標領域も算出する
                    if (!targetUnit.destination.isArrival()) {
                        // While the leader is still moving, the point is pulled up to twice this
                        // unit's MoveSpeed toward the leader's own destination, so followers aim
                        // ahead of where the leader is now.
                        TargetPos = Vector3.MoveTowards(TargetPos, targetUnit.destination.TargetPos, unit.movement.MoveSpeed * 2);
                    }
                    // The offset is turned around Z by the leader's LookAngle minus 90. For
                    // example, LookAngle 90 adds the offset unchanged, while LookAngle 180 turns
                    // an offset of (1,0,0) into (0,1,0).
                    TargetPos += Quaternion.AngleAxis(targetUnit.destination.LookAngle - 90, new Vector3(0, 0, 1)) * OffsetWithAngle;
                    LookAngle = targetUnit.destination.LookAngle;
                } else {
                    //対象がユニットではない場合はタッチセルの角度で移動を行う
                    float TouchLookAngle = TargetObject.GetComponent<GroupTouchPanel>().LookAngle;
                    TargetPos += Quaternion.AngleAxis(TouchLookAngle - 90, new Vector3(0, 0, 1)) * OffsetWithAngle;
                    LookAngle = TouchLookAngle;
                }
            }
        } else {
            if (GoStraitIfTagetNull) {
                //何もターゲットが無い場合は真っ直ぐ進む
                TargetPos = transform.position + transform.up * 1000;
            }
        }
        // Distance is measured in 2D, so a difference in z does not count toward arrival.
        TargetAngle = AttributeUtil.getAngle(transform.position, TargetPos);
        Distance = Vector2.Distance(TargetPos, transform.position);

    }

    /// <summary>
    /// ターゲットが設定されているか
    /// </summary>
    /// <returns></returns>
    public bool isTargetNull()
    {
        if (TargetObject == null) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 目標地点に到着しているか
    /// </summary>
    /// <returns></returns>
    public bool isArrival()
    {
        // Distance only changes in FixedUpdate, so it is still 0 if this is called before the
        // first step; in that case it is measured here rather than reporting a false arrival.
        if (Distance == 0) {
            Distance = Vector2.Distance(TargetPos, transform.position);
        }
        if (Distance <= DistanceTolerance) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 目標地点到着後に角度を調整するかの設定
    /// </summary>
    /// <param name="isUse"></param>
    public void setUseLookAngle(bool isUse)
    {
        UseLookAngle = isUse;
    }

    /// <summary>
    /// アライメントの設定
    /// </summary>
    /// <param name="tolerance"></param>
    public void setDistanceTolerance(float tolerance)
    {
        DistanceTolerance = tolerance;
    }

    /// <summary>
    /// ターゲットに向かっているか
    /// </summary>
    /// <returns></returns>
    public bool isLookTarget()
    {
        // Facing counts as reached when the movement's TowardAngle is within 0.5 degrees of
        // LookAngle.
        if (Mathf.Abs(unit.movement.TowardAngle- LookAngle) < 0.5f ) {
            return true;
        }
        return false;
    }
}
