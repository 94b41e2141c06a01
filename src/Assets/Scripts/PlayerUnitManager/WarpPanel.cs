using UnityEngine;

/// <summary>
/// 전투 필드의 워프 패널. 패널 위에 모인 함선들이 워프 아웃 대상이 된다. (PlayerInfo.getWarpReadyUnitList)
/// 로비에는 없으므로 Instance 가 null 이면 로비이다.
/// </summary>
public class WarpPanel : MonoBehaviour
{
    public static WarpPanel Instance = null;

    void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// 패널이 덮는 필드 영역. 유닛은 z = 0 평면에 있으므로 x, y 만 본다.
    /// </summary>
    public Bounds getBounds()
    {
        Bounds bounds = GetComponent<Renderer>().bounds;
        return new Bounds(new Vector3(bounds.center.x, bounds.center.y, 0f),
                          new Vector3(bounds.size.x, bounds.size.y, 1000f));
    }
}
