/*
 * Keeps the scene's roster of player unit transforms and runs the warp sequences that move units
 * in, out, or between positions. Units enter through addPlayerUnit, which keeps a flagship at
 * index 0, and the lookup and warp-readiness queries walk the same list while skipping null
 * entries. The warp-readiness queries test unit positions against the bounds that
 * WarpPanel.Instance reports. warpOutPlayerUnit sets IsWarpOut for its whole run so that units
 * added meanwhile are ignored. It assigns lobby slots, then starts a warpOut coroutine for each
 * unit, holding back carriers until their launched fighters are back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class PlayerInfo : MonoBehaviour
{

    /// <summary>
    /// Only the first Awake sets this; later instances leave it pointing at the first one.
    /// </summary>
    public static PlayerInfo Instance = null;

    [Description("플레이어의 모든 유닛")]
    public List<Transform> PlayerUnitList = new List<Transform>();

    public bool IsWarpOut = false;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    public void addPlayerUnit(Transform unit)
    {
        // While a full warp-out is running, new units are dropped instead of being listed or
        // announced.
        if (this.IsWarpOut)
        {
            return;
        }

        // A flagship is put at the front so index 0 holds it, and other grades keep insertion
        // order; if several flagships are added, the latest one ends up first.
        if (unit.GetComponent<UnitValue>().Grade == UnitValue.ShipGrade.FLAG_SHIP)
        {
            this.PlayerUnitList.Insert(0, unit);
        }
        else
        {
            this.PlayerUnitList.Add(unit);
        }
        // 전투가 끝나고 로비씬으로 넘어갈 경우에는 UnitMakingObserver.Instance가없어 
        //아래 처리없으면, 에러 발생->  UnitMakingObserver 상속객체 MonoBehaviour 상속이라 그냥 new 하면 안됨
        if (UnitMakingObserver.Instance != null)
        {
            UnitMakingObserver.OnUnitMaked(unit);
        }

    }

    public Transform getUnitByUniqueId(string uniqueId)
    {
        foreach (Transform unit in PlayerUnitList)
        {
            if (unit == null)
            {
                continue;
            }
            // Returns the first non-null unit whose UniqueId compares equal, or null when none
            // match or the list is empty.
            if (unit.GetComponent<UnitValue>().UniqueId.CompareTo(uniqueId) == 0)
            {
                return unit;
            }
        }

        return null;
    }

    public int getRaidUnitCount()
    {
        int raidUnitCount = 0;
        // Counts units flagged IsRaid, the flag that updateWarpUnitList sets when it gives a unit
        // its lobby slot.
        foreach (Transform unit in PlayerUnitList)
        {
            UnitValue unitValue = unit.GetComponent<UnitValue>();
            if (unitValue.IsRaid)
            {
                raidUnitCount++;
            }
        }
        return raidUnitCount;
    }

    /// <summary>
    /// Sums the warp energy of live units inside the warp panel bounds; with units needing 3 and 5
    /// inside and one needing 4 outside, the result is 8. Null entries and destroyed units add
    /// nothing.
    /// </summary>
    public float NeedEnergyForWarp
    {
        get
        {
            Bounds bounds = WarpPanel.Instance.getBounds();
            float energy = 0;
            foreach (Transform unit in PlayerUnitList)
            {
                if (unit == null)
                {
                    continue;
                }
                UnitValue unitValue = unit.GetComponent<UnitValue>();
                if (unitValue.IsDestroyed)
                {
                    continue;
                }

                if (bounds.Contains(unit.position))
                {
                    energy += unitValue.NeedEnergyForWarp;
                }
            }

            return energy;
        }
    }

    /// <summary>
    /// Uses the same filter as NeedEnergyForWarp, so this list holds exactly the units whose energy
    /// that property sums.
    /// </summary>
    public List<Transform> getWarpReadyUnitList()
    {
        Bounds bounds = WarpPanel.Instance.getBounds();
        List<Transform> unitList = new List<Transform>();
        foreach (Transform unit in PlayerUnitList)
        {
            if (unit == null)
            {
                continue;
            }
            UnitValue unitValue = unit.GetComponent<UnitValue>();

            if (unitValue.IsDestroyed)
            {
                continue;
            }

            if (bounds.Contains(unit.position))
            {
                unitList.Add(unit);
            }
        }

        return unitList;
    }

    public void updateWarpUnitList()
    {
        // i advances for every non-null unit, not just for the ones given a slot, so each slot
        // follows the unit's place in the roster.
        int i = 0;
        foreach (Transform unit in this.PlayerUnitList)
        {
            if (unit == null)
            {
                continue;
            }
            UnitValue unitValue = unit.GetComponent<UnitValue>();
            // A zero LobyPosition marks a unit that has no lobby slot yet. Such a unit gets a slot
            // on the row y = -25, starting at x = -8 and stepping 0.5 per index, so index 4 lands
            // at (-6, -25, 0), and it is flagged IsRaid.
            bool bIsRaid = unitValue.LobyPosition == Vector3.zero;
            if (bIsRaid)
            {
                float xPosOffset = -8f + i * 0.5f;
                float yPosOffset = -25f;

                unitValue.LobyPosition = new Vector3(xPosOffset, yPosOffset, 0f);
                unitValue.IsRaid = true;
            }

            i += 1;
        }
    }

    /// <summary>
    /// Plays the warp effect, scaled by WarpEffectScale, at the unit, waits 0.2 s for it to show,
    /// then destroys the unit's GameObject. The list entry stays, and because a destroyed Transform
    /// compares equal to null in Unity, the null checks in the other loops skip it.
    /// </summary>
    public IEnumerator warpOut(Transform unit)
    {
        if (unit == null)
        {
            yield break;
        }


        UnitValue unitValue = unit.GetComponent<UnitValue>();

        //2. warp effect play
        Transform warpEffect = Instantiate(Refs.Instance.WarpEffect, unit.position, Quaternion.identity) as Transform;

        float scale = unitValue.WarpEffectScale;
        warpEffect.localScale = new Vector3(scale, scale, 1);

        //3. wait to play effect
        yield return new WaitForSeconds(0.2f);

        //5. destroy 유닛
        Destroy(unit.gameObject);
    }

    /// <summary>
    /// inDelay staggers arrivals. The unit moves only after the 0.2 s effect, and both its movement
    /// position and its destination target are set, so it stays at the arrival point.
    /// </summary>
    public IEnumerator warpIn(Transform unit, Vector3 position, float inDelay = 0f)
    {
        if (unit == null)
        {
            yield break;
        }

        UnitValue unitValue = unit.GetComponent<UnitValue>();
        if (unitValue == null)
        {
            yield break;
        }
        if (inDelay > 0f)
        {
            yield return new WaitForSeconds(inDelay);
        }

        Transform warpEffect = Instantiate(Refs.Instance.WarpEffect, position, Quaternion.identity) as Transform;
        warpEffect.localScale = new Vector3(unitValue.WarpEffectScale, unitValue.WarpEffectScale, 1);

        yield return new WaitForSeconds(0.2f);

        unitValue.unit.movement.setPosition(position);
        unitValue.unit.destination.TargetPos = position;

        yield break;
    }

    /// <summary>
    /// Takes about 0.8 s in all. It plays the effect at the origin, then after 0.2 s parks the unit
    /// at (1000, 1000, 0) with its destination there too so it holds still. After 0.4 s it plays
    /// the effect at the target, and 0.2 s later it places the unit there.
    /// </summary>
    public IEnumerator warpMove(Transform unit, Vector3 targetPosition)
    {
        if (unit == null)
        {
            yield break;
        }

        UnitValue unitValue = unit.GetComponent<UnitValue>();

        Transform effectStart = Instantiate(Refs.Instance.WarpEffect, unit.position, Quaternion.identity) as Transform;
        float scale = unitValue.WarpEffectScale;
        effectStart.localScale = new Vector3(scale, scale, 1);

        // Touch control is cleared only when the unit has one.
        if (unitValue.unit.touchControl)
        {
            unitValue.unit.touchControl.clear();
        }

        yield return new WaitForSeconds(0.2f);

        unitValue.unit.movement.setPosition(new Vector3(1000, 1000, 0));
        unitValue.unit.destination.TargetPos = new Vector3(1000, 1000, 0);

        yield return new WaitForSeconds(0.4f);

        Transform effectEnd = Instantiate(Refs.Instance.WarpEffect, targetPosition, Quaternion.identity) as Transform;
        effectEnd.localScale = new Vector3(unitValue.WarpEffectScale, unitValue.WarpEffectScale, 1);

        yield return new WaitForSeconds(0.2f);

        unitValue.unit.movement.setPosition(targetPosition);
        unitValue.unit.destination.TargetPos = targetPosition;

        yield break;
    }

    public IEnumerator warpOutPlayerUnit()
    {
        // Set first so that addPlayerUnit ignores units created during the warp-out; it is cleared
        // at the end.
        this.IsWarpOut = true;

        //복구대가 중인 유닛은 deley 될수 있으므로 clear, container도 제거 해야함
        //끝까지 container가 남아있으면 복구 성공에 따른 container 삭제 못함
        UnitRecover.RecoverWaitUnitList.Clear();

        //프리팹으로 유닛 추가하여 로비로 갈때 4장씩 나오는 현상제거
        PlayerInfo.Instance.updateWarpUnitList();

        List<UnitValue> CarrierList = new List<UnitValue>();

        // Null, inactive and destroyed units are skipped. Carriers that still have any fighter
        // launched are deferred to CarrierList, and every other unit starts warping out, spaced
        // 0.2 s apart.
        foreach (Transform unit in this.PlayerUnitList)
        {
            if (unit == null || !unit.gameObject.activeSelf)
            {
                continue;
            }
            UnitValue unitValue = unit.GetComponent<UnitValue>();
            if (unitValue.IsDestroyed)
            {
                continue;
            }

            if (unitValue.FighterControlInfoList.Count > 0)
            {
                bool isHaveLaunchedFighters = false;
                foreach (FighterControlInfo info in unitValue.FighterControlInfoList)
                {
                    if (info.getLaunchOutFightersCount() > 0)
                    {
                        //launch중인 함재기 존재
                        isHaveLaunchedFighters = true;
                        break;
                    }
                }

                //launch 함재기가 없는 경우만.
                if (isHaveLaunchedFighters == false)
                {
                    StartCoroutine(this.warpOut(unit));
                }
                else
                {
                    CarrierList.Add(unitValue);
                    // The continue skips the 0.2 s wait, so deferring a carrier costs no time.
                    continue;
                }
            }
            else
            {
                StartCoroutine(this.warpOut(unit));
            }
            yield return new WaitForSeconds(0.2f);
        }

        //launch 된 함재기
        for (int i = 0; i < 30; i++)
        {
            //carrier start 시 CR false면 destroy 안되지만 timer로 체크할대 밖에서 잡히는 문제있음, 혹시모르니 체크
            bool isHaveLaunchedFighters = false;
            // Checks the deferred carriers about once a second, for up to 30 rounds, and warps out
            // each carrier whose fighters have all returned. A carrier warped out in one round is
            // destroyed before the next check, and the null check then skips it.
            foreach (UnitValue unitValue in CarrierList)
            {
                if (unitValue == null || !unitValue.gameObject.activeSelf) continue;

                bool isCarrierHaveLaunchedFighters = false;
                foreach (FighterControlInfo info in unitValue.FighterControlInfoList)
                {
                    if (info.getLaunchOutFightersCount() > 0)
                    {
                        //launch중인 함재기 존재
                        isCarrierHaveLaunchedFighters = true;
                        isHaveLaunchedFighters = true;
                        break;
                    }
                }

                if (isCarrierHaveLaunchedFighters == false)
                {
                    StartCoroutine(this.warpOut(unitValue.transform));
                }
            }


            yield return new WaitForSeconds(1.0f);

            // Only a carrier that still has fighters out sets this flag, so the first round
            // without one ends the checks. After 30 rounds, roughly 30 s, the remaining carriers
            // are left where they are.
            if (isHaveLaunchedFighters == false)
            {
                break;
            }
        }

        //loading full screen에 약간 걸려서 조금 기다림
        yield return new WaitForSeconds(1.0f);

        // Cleared after a final 1 s wait, so addPlayerUnit accepts units again.
        this.IsWarpOut = false;
    }
}
