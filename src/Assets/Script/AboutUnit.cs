using UnityEngine;

/// <summary>
/// Running tally per unit name of how many were made and how many destroyed.
/// </summary>
public class AboutUnit //여태까지 생성된 유닛과 파괴된 유닛의 정보를 담고있는 클래스
{
    public string UnitName;
    public int DestroiedCount = 0; //파괴된 유닛의 수
    public int MakedCount = 0; //총생성된 유닛의 수

    public AboutUnit(string unitName)
    {
        UnitName = unitName;
    }

    /// <summary>
    /// Made minus destroyed, e.g. 5 made and 2 destroyed gives 3.
    /// </summary>
    public int CurrentCount //현재 존재하는 유닛의 수
    {
        get{return MakedCount - DestroiedCount;}
    }

    public void addMakedUnit(UnitValue unitValue)
    {
        MakedCount++;
    }

    public void addDestroiedUnit(UnitValue unitValue)
    {
        DestroiedCount++;
    }
}
