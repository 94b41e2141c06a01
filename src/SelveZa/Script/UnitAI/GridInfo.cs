/*
 * Keeps totals for one grid cell. addUnit counts each SearchInfo as player side (player or
 * alliance) or enemy side, adds its power to that side's total, flags enemy platforms and workers,
 * and marks the cell dirty. reset clears the totals but keeps the last TargetOrder in
 * PrevTargetOrder.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GridInfo : IComparer<GridInfo> {
    public Rect GridRect = new Rect(0, 0, 0, 0);
    public int Index;
    public int PosX;
    public int PosY;

    public int PlayerTotalPower;
    public int EnemyTotalPower;
    public int PlayerCount;
    public int EnemyCount;

    public bool IsDirty = false;
    public int TargetOrder = 0;
    public int PrevTargetOrder = 0;

    public bool IsExistEnemyPlatform = false;
    public bool IsExistEnemyWorker = false;

    public void reset()
    {
        this.PlayerTotalPower = 0;
        this.EnemyTotalPower = 0;
        this.PlayerCount = 0;
        this.EnemyCount = 0;
        this.GridRect.Set(0, 0, 0, 0);
        this.IsDirty = false;

        this.PrevTargetOrder = this.TargetOrder;
        this.TargetOrder = 0;
        this.IsExistEnemyPlatform = false;
        this.IsExistEnemyWorker = false;
    }   

    /// <summary>
    /// A shallow field copy; Rect is a struct, so the clone gets its own GridRect.
    /// </summary>
    public GridInfo clone()
    {
        return (GridInfo)this.MemberwiseClone();
    }

    void addPlayerUnit(SearchInfo info)
    {
        this.PlayerCount++;
        this.PlayerTotalPower += info.TotalPower;
    }

    void addEnemyUnit(SearchInfo info)
    {
        this.EnemyCount++;
        this.EnemyTotalPower += info.TotalPower;
        if (info.Grade == UnitValue.ShipGrade.PLATFORM)
        {
            this.IsExistEnemyPlatform = true;
        }
        else if (info.Grade == UnitValue.ShipGrade.WORKER)
        {
            this.IsExistEnemyWorker = true;
        }
    }

    public void addUnit(SearchInfo info)
    {
        // Every side other than player or alliance counts as enemy.
        if (info.Side == UnitValue.TeamSide.PLAYER || info.Side == UnitValue.TeamSide.ALLIANCE)
        {
            addPlayerUnit(info);
        }
        else
        {
            addEnemyUnit(info);
        }

        this.IsDirty = true;
    }

    /// <summary>
    /// Sorts cells by descending PlayerTotalPower. For example, x=30 and y=50 returns 20, so x is
    /// placed after y.
    /// </summary>
    public int Compare(GridInfo x, GridInfo y)
    {
        return y.PlayerTotalPower - x.PlayerTotalPower;
    }
}
