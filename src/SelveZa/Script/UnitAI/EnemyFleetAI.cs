/*
 * Runs one enemy fleet. It claims units from the shared waiting pool in EnemyMainAI.MainAI and
 * attaches a copy of the UnitAI prefab to each one. It also provides queries and commands, such as
 * power totals, target lookups, movement and arrival checks, which either forward to the main AI
 * or loop over the fleet's units. Destroyed units are removed from mUnitList whenever a method
 * walks the list. With IsDebug on, it shows HUD labels that follow the fleet and each claimed
 * unit, refreshes the fleet label every two seconds from its PlayMaker FSM, and removes unit
 * labels whose targets are gone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class EnemyFleetAI : MonoBehaviour {
    public GameObject UnitLabel;
    public GameObject UnitAI;
    public bool IsDebug = false;
    public string FleetName = "EnemyFleet";

    List<Unit> mUnitList = new List<Unit>();
    List<UIFollowTarget> mFollowTargetList = new List<UIFollowTarget>();
    UILabel mFleetInfoLabel = null;

    PlayMakerFSM mFSM = null;

    void Start()
    {
        if (IsDebug)
        {
            GameObject go = NGUITools.AddChild(HUDRoot.go, UnitLabel);
            UIFollowTarget follow = go.GetComponent<UIFollowTarget>();
            follow.target = this.transform;

            mFleetInfoLabel = go.GetComponentInChildren<UILabel>();
            mFleetInfoLabel.text = FleetName;
            StartCoroutine(updateDebugLabel());
        }
    }
    void FixedUpdate()
    {
        if (IsDebug)
        {
            // Walks backwards so RemoveAt does not skip entries. When a label's follow target has
            // been destroyed, the label's GameObject is destroyed too.
            for (int i = mFollowTargetList.Count - 1; i >= 0; i--)
            {
                if (mFollowTargetList[i] == null)
                {
                    mFollowTargetList.RemoveAt(i);
                    continue;
                }
                if (mFollowTargetList[i].target == null)
                {
                    UIFollowTarget follow = mFollowTargetList[i];
                    mFollowTargetList.RemoveAt(i);

                    Destroy(follow.gameObject);
                }
            }
        }
    }

    /// <summary>
    /// Loops for as long as the coroutine lives. Every 2 seconds it rebuilds the label text from
    /// the FSM's active state name and the FSM variables named in the calls. The FSM used is the
    /// first one found among the children on the first run.
    /// </summary>
    IEnumerator updateDebugLabel()
    {
        if (mFSM == null)
        {
            mFSM = this.GetComponentInChildren<PlayMakerFSM>();
        }

        while(true)
        {
            int targetNumber = mFSM.FsmVariables.GetFsmInt("타겟번호").Value;
            float targetPower = getPlayerTotalPower(targetNumber);
            float ourPower = mFSM.FsmVariables.GetFsmFloat("함대전투력").Value;
            mFleetInfoLabel.text = FleetName + "\n" + mFSM.Fsm.ActiveStateName + "\n" + "타겟번호 : " + targetNumber + "\n"
                                    + "타겟전투력 : " + targetPower + "\n" + "함대전투력 : " + ourPower;
            yield return new WaitForSeconds(2);
        }
    }

    void OnDestroy()
    {
        this.mUnitList.Clear();
    }

    public int getTargetNumber(int targetNumber)
    {
        return EnemyMainAI.MainAI.getTargetNumber(targetNumber);
    }

    public int getDefenceTargetNumber()
    {
        return EnemyMainAI.MainAI.getDefenceTargetNumber();
    }

    /// <summary>
    /// Sums TotalPower over living units and drops destroyed ones as it goes; an empty fleet gives
    /// 0.
    /// </summary>
    public float getFleetTotalPower()
    {
        float totalPower = 0;

        for (int i = mUnitList.Count - 1; i >= 0; i--)
        {
            Unit unit = mUnitList[i];
            if (unit == null)
            {
                mUnitList.RemoveAt(i);
                continue;
            }
            totalPower += unit.search.Info.TotalPower;
        }

        return totalPower;
    }

    /// <summary>
    /// Returns (0, 70, 0) when the main AI gives no platform. Otherwise it returns the platform's
    /// position moved 2 units down in y.
    /// </summary>
    public Vector3 getRandomPlatformPosition()
    {
        SearchInfo info = EnemyMainAI.MainAI.getRandomEnemyPlatform();
        if (info == null)
        {
            return new Vector3(0, 70, 0);
        }

        return new Vector3(info.FixPosition.x, info.FixPosition.y - 2, 0);
    }

    public float getPlayerTotalPower(int targetNumber)
    {
        return EnemyMainAI.MainAI.getPlayerTotalPower(targetNumber);
    }

    public Vector3 getTargetPosition(int targetNumber)
    {
        return EnemyMainAI.MainAI.getTargetPosition(targetNumber);
    }

    /// <summary>
    /// Moves the fleet object, then writes the same position into the standby Vector3 variable
    /// named in each unit's FSM, if that FSM has one.
    /// </summary>
    public void moveToPosition(Vector3 position)
    {
        this.transform.position = position;
        for (int i = mUnitList.Count - 1; i >= 0; i--)
        {
            Unit unit = mUnitList[i];
            if (unit == null)
            {
                mUnitList.RemoveAt(i);
                continue;
            }
            PlayMakerFSM fsm = unit.GetComponentInChildren<PlayMakerFSM>();

            HutongGames.PlayMaker.FsmVector3 standbyPos = fsm.FsmVariables.GetFsmVector3("대기위치");
            if (standbyPos != null)
            {
                standbyPos.Value = position;
            }
        }
    }

    /// <summary>
    /// True once more than arrivalRate of the living units are inside the square of side 2*radius
    /// around position. For example, with 5 units and rate 0.5, the third arrival gives 3/5 = 0.6
    /// &gt; 0.5. The test is strictly greater than, so rate 1 never succeeds, and an empty fleet
    /// returns false.
    /// </summary>
    public bool isArrival(Vector3 position, float radius, float arrivalRate)
    {
        Rect arrivalRect = new Rect(position.x - radius, position.y - radius, radius * 2, radius * 2);
        int arrivalCount = 0;
        mUnitList.RemoveAll(unit => unit == null);
        foreach (var unit in mUnitList)
        {
            if (arrivalRect.Contains(unit.search.Info.FixPosition))
            {
                arrivalCount++;
                if ((float)arrivalCount / mUnitList.Count > arrivalRate)
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Makes up to requestUnitCount attempts, each taking a random unit from the waiting pool.
    /// Destroyed units, and units whose unitValue name contains "worker", are removed from the pool
    /// and use up an attempt without being claimed. The loop stops early once the pool is empty.
    /// </summary>
    public void requestUnit(Vector3 position, int requestUnitCount)
    {
        for (int i = 0; i < requestUnitCount; i++)
        {
            int totalUnit = EnemyMainAI.MainAI.WaitingUnitList.Count;
            if (totalUnit < 1) return;

            int index = Random.Range(0, totalUnit);
            Unit unit = EnemyMainAI.MainAI.WaitingUnitList[index];

            if (unit == null)
            {
                EnemyMainAI.MainAI.WaitingUnitList.RemoveAt(index);
                continue;
            }
            else if (unit.unitValue.name.Contains("worker"))
            {
                // 모든 worker : 수거전문 !
                EnemyMainAI.MainAI.WaitingUnitList.RemoveAt(index);
                continue;
            }
            mUnitList.Add(unit);
            EnemyMainAI.MainAI.WaitingUnitList.RemoveAt(index);
            // The claimed unit gets the requested position as its destination. Its Reactor
            // component is destroyed, and a copy of the UnitAI prefab is attached as its child.
            unit.destination.TargetPos = position;



            Destroy(unit.gameObject.GetComponent<Reactor>());

            GameObject handler = Object.Instantiate(UnitAI) as GameObject;
            handler.transform.SetParent(unit.transform);

            // Debug label showing the fleet name, the unit name and the unit's power, tracked so
            // FixedUpdate can remove it after the unit is gone.
            if (IsDebug)
            {

                GameObject go = NGUITools.AddChild(HUDRoot.go, UnitLabel);
                UIFollowTarget follow = go.GetComponent<UIFollowTarget>();
                follow.target = unit.transform;

                UILabel label = go.GetComponentInChildren<UILabel>();
                label.fontSize = 16;
                label.text = FleetName + "\n" + unit.unitValue.UnitName + "\nTotalPower : " + unit.search.Info.TotalPower;
                this.mFollowTargetList.Add(follow);
            }
        }
    }
}
