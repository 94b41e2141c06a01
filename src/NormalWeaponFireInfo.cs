using UnityEngine;

/// <summary>
/// One shot of a NormalWeapon cycle, fired in list order.
/// </summary>
[System.Serializable]
public class NormalWeaponFireInfo {
    // 유닛의 회전에 따름.
    public Transform FireBone;
    // 유닛의 회전에 따름.
    public Vector3 FirePointOffset = Vector3.zero;

    // 이전 발사 딜레이. 동시 발사에는 0을 넣음..
    public float DelayPrevShot;
}
