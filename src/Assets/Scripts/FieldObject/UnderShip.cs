using UnityEngine;

/// <summary>
/// 함대(FlagShip)에 들어갈 수 있는 함선. ParentShip 은 지금 속한 함대의 기함 (또는 그룹 패널)
/// </summary>
[AddComponentMenu("StarRaid/UnderShip")]
public class UnderShip : MonoBehaviour
{
    public Transform ParentShip;
}
