using UnityEngine;

/// <summary>
/// 이동 목표 지점이나 공격 대상에 표시되는 원.
/// Target 이 있으면 대상을 따라가고, 없으면 MoveTo 위치에 놓인다.
/// 드래그 중(DoNotMoveToUpdate)이 아니면 유닛 목적지(UnitDestination)를 따라 MoveTo 를 갱신한다.
/// </summary>
public class TargetCircle : MonoBehaviour {

    // 공격 대상. 설정되면 대상을 따라간다.
    public Transform Target;
    // 원이 놓일 위치
    public Vector3 MoveTo;
    // true 이면 터치로 옮기는 중이므로 목적지에서 MoveTo 를 갱신하지 않는다.
    public bool DoNotMoveToUpdate;
    // 이동 명령을 받은 유닛의 목적지
    public Destination UnitDestination;

    void Awake()
    {
        MoveTo = transform.position;
    }

    void Update()
    {
        if (Target != null)
        {
            MoveTo = Target.position;
        }
        else if (!DoNotMoveToUpdate && UnitDestination != null)
        {
            MoveTo = new Vector3(UnitDestination.TargetPos.x, UnitDestination.TargetPos.y, MoveTo.z);
        }

        transform.position = MoveTo;
    }

    public void setColor(Color color)
    {
        GetComponent<Renderer>().material.color = color;
    }

    public void setAlpha(float alpha)
    {
        Color color = GetComponent<Renderer>().material.color;
        GetComponent<Renderer>().material.color = new Color(color.r, color.g, color.b, alpha);
    }
}
