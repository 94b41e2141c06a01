/*
 * Moves a circle onto the selected target each frame and shows its renderers only while that
 * target is active; SetTarget hides the previous unit's range and shows the new one's.
 */
using UnityEngine;

/// <summary>
/// 선택된 함선(또는 그룹 패널)을 따라다니는 선택 원.
/// 대상이 바뀌면 이전 유닛의 사거리 원과 스킬 UI 를 숨기고, 새 유닛의 것을 표시한다.
/// </summary>
public class SelectCircle : MonoBehaviour {

    public static SelectCircle Instance;

    private Transform mTarget;
    private Renderer[] mRenderers;

    void Awake()
    {
        Instance = this;
        mRenderers = GetComponentsInChildren<Renderer>();
        setVisible(false);
    }

    void Update()
    {
        if (mTarget == null)
        {
            setVisible(false);
            return;
        }

        // Keeps its own z so the circle stays at its drawing depth while following the target in x
        // and y.
        transform.position = new Vector3(mTarget.position.x, mTarget.position.y, transform.position.z);
        setVisible(mTarget.gameObject.activeInHierarchy);
    }

    public void SetTarget(Transform target)
    {
        // Setting the same target again returns early, so its range is not hidden and shown again.
        if (mTarget == target)
        {
            return;
        }

        if (mTarget != null)
        {
            Unit prevUnit = mTarget.GetComponent<Unit>();
            if (prevUnit != null)
            {
                prevUnit.hideRange();
            }
        }

        mTarget = target;

        if (mTarget != null)
        {
            transform.position = new Vector3(mTarget.position.x, mTarget.position.y, transform.position.z);
            Unit unit = mTarget.GetComponent<Unit>();
            if (unit != null)
            {
                unit.showRange();
            }
        }
        // Passing null hides the circle, and Update keeps it hidden until a new target is set.
        setVisible(mTarget != null);
    }

    public Transform GetTarget()
    {
        return mTarget;
    }

    void setVisible(bool isVisible)
    {
        foreach (Renderer ren in mRenderers)
        {
            if (ren != null)
            {
                ren.enabled = isVisible;
            }
        }
    }
}
