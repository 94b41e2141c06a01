using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 워프 모듈 부품. 주변 Radius 안을 함선이 워프해 들어올 수 있는 영역으로 만든다.
/// 영역이 하나라도 있으면 건조한 함선은 영역 안을 탭해야만 워프해 들어온다. (GameManager.handleTapOnSelectButton)
/// </summary>
public class WarpRegion : MonoBehaviour
{
    // 활성화 되어 있는 모든 워프 영역
    public static List<WarpRegion> RegionList = new List<WarpRegion>();

    public float Radius = 5f;

    public Color ZoneColor = new Color(0f, 1f, 1f, 0.4f);
    public float ZoneLineWidth = 0.003f;

    // 영역 표시 원
    private Transform mZone;

    void OnEnable()
    {
        if (!RegionList.Contains(this))
        {
            RegionList.Add(this);
        }
    }

    void OnDisable()
    {
        RegionList.Remove(this);
        hideZone();
    }

    void OnDestroy()
    {
        RegionList.Remove(this);
    }

    /// <summary>
    /// 건조 버튼을 눌렀을 때 모든 워프 영역을 표시한다.
    /// </summary>
    public static void ShowZone()
    {
        foreach (WarpRegion region in RegionList)
        {
            region.showZone();
        }
    }

    public static void HideZone()
    {
        foreach (WarpRegion region in RegionList)
        {
            region.hideZone();
        }
    }

    public bool isInPosition(Vector3 pos)
    {
        return Vector2.Distance(transform.position, pos) <= Radius;
    }

    public string getStatus()
    {
        return Localization.Get("ID_PARTS_WARPREGION") + " : " + Radius;
    }

    void showZone()
    {
        if (mZone == null)
        {
            if (Refs.Instance == null || Refs.Instance.Circle == null)
            {
                return;
            }
            mZone = Instantiate(Refs.Instance.Circle, transform.position, Quaternion.identity) as Transform;
            mZone.parent = transform;
            Circle circle = mZone.GetComponent<Circle>();
            circle.xradius = Radius;
            circle.yradius = Radius;
            circle.segments = -1;
            circle.LineColor = ZoneColor;
            circle.lineWidth = ZoneLineWidth;
            mZone.name = "warpRegionZone";
        }
        mZone.gameObject.SetActive(true);
    }

    void hideZone()
    {
        if (mZone != null)
        {
            mZone.gameObject.SetActive(false);
        }
    }
}
