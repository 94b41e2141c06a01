/*
 * Runs a carrier's fighter launcher. A coroutine started from Start polls for a target every
 * CommandFrequencyTime seconds. Each cycle it launches at most one fighter while fewer are out
 * than ReadyFighterCount, then orders every live fighter at the target, or in manual mode with no
 * target clears their orders. FixedUpdate refills ReadyFighterCount toward FighterControlMaxCount,
 * one every FighterPrepairTime seconds. storeFighter and reportDestroied change mFighterList and
 * ReadyFighterCount, the state shared by all these paths.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class FighterCommandPost : Weapons {
    public Transform FireBone;
    public Transform FighterUnit;
    /// <summary>
    /// Caps how many launched fighters may exist at once. Launching does not lower it; only
    /// reportDestroied does, and FixedUpdate raises it back toward FighterControlMaxCount.
    /// </summary>
    public int ReadyFighterCount;

    public int FighterControlMaxCount = 4;
    public float CommandFrequencyTime = 0.5f;
    public float FighterPrepairTime = 10;

    [Description("공격 타겟을 지정한 경우에만 공격 함.")]
    public bool DoNotUseAutoTarget;

    /// <summary>
    /// Countdown to the next ready fighter. A value of zero or below means a new countdown starts
    /// on the next physics step.
    /// </summary>
    private float mFighterPrepairTime;
    /// <summary>
    /// Launched fighters. Entries whose objects Unity has destroyed compare equal to null and are
    /// pruned before each order.
    /// </summary>
    private List<Transform> mFighterList = new List<Transform>();

    // Use this for initialization
    void Start () {
        // Clamp so a preset ready count never starts above the maximum.
        if (ReadyFighterCount > FighterControlMaxCount) {
            ReadyFighterCount = FighterControlMaxCount;
        }
        // The coroutine starts only if Init succeeds and both the launch bone and the fighter
        // prefab are assigned; otherwise only FixedUpdate runs.
        if (Init() && FireBone != null && FighterUnit != null) {
            StartCoroutine(attack());
        }
	}

    public string getStatus() {
        string retStatus = string.Empty;
        if (AttackRange > 0) {
            retStatus += Localization.Get("ID_PARTS_ATTACKRANGE") + " : " + this.AttackRange;
        }
        UnitValue fighterUnitValue = FighterUnit.GetComponent<UnitValue>();
        if (fighterUnitValue != null) {
            retStatus += "\n" + Localization.Get("ID_PARTS_SHIPPLANE") + " : " + fighterUnitValue.getUnitNameForUI() + " X " + FighterControlMaxCount;
        }

        return retStatus;
    }
	
	void FixedUpdate () {
        if (ReadyFighterCount < FighterControlMaxCount) {
            if (mFighterPrepairTime <= 0) {
                // Example: with FighterPrepairTime 10 and a 0.02 s fixed step, the timer is set to
                // 10 here and the count rises by one about 500 steps later. The next step then
                // restarts the countdown if the count is still below the maximum.
                mFighterPrepairTime += FighterPrepairTime;
            } else {
                mFighterPrepairTime -= Time.fixedDeltaTime;
                if (mFighterPrepairTime <= 0) {
                    ReadyFighterCount++;
                }
            }
        }   
    }

    public IEnumerator attack() {
        GameObject target = null;
        while(true) {
            // 타겟을 찾고..
            target = getTarget();

            // 수동 조종 모드인 경우 타겟이 지정 되지 않은 상태로 타겟을 지정 해야 출격 가능 함..
            if (DoNotUseAutoTarget && target == null) {
                // Manual mode without a target clears every fighter's target. This is checked
                // before the halt test, so it also happens while halted.
                returnRequest();
                yield return new WaitForSeconds(CommandFrequencyTime);
                continue;
            }
            
            // 이동이 중단된 상황에서는 출격 명령을 내리지 않음..
            if (mUnit.IsHalt) {
                yield return new WaitForSeconds(1);
                continue;
            }
            
            // 전투기 출격 명령..
            if (target != null && mFighterList.Count < ReadyFighterCount) {
                // One launch per cycle: with CommandFrequencyTime 0.5 and four ready, fighters
                // leave at roughly 0, 0.5, 1.0 and 1.5 seconds.
                Transform fighter = Instantiate(FighterUnit, FireBone.position, FireBone.rotation) as Transform;

                mFighterList.Add(fighter);
                Fighter fighterComponent = fighter.GetComponent<Fighter>();
                fighterComponent.BelongCarrier = FireBone;
                fighterComponent.Full = 30;
                fighterComponent.FighterCommand = this;
            }
            
            // 타겟 지정해서 출격..
            if (mFighterList.Count > 0) {
                // Walk backwards so RemoveAt does not shift entries not yet visited.
                for (int i = mFighterList.Count - 1; i > -1; i--) {
                    if (mFighterList[i] == null) {
                        mFighterList.RemoveAt(i);
                    }
                }

                mUnit.ShowSpeechBubble("RUN_FIGHTER");

                foreach (Transform fighter in mFighterList) {
                    if (fighter == null) {
                        continue;
                    }
                    // target is the same for every fighter, so a null target ends the loop at the
                    // first live fighter and no order is given.
                    if (target == null) {
                        break;
                    }

                    fighter.GetComponent<Fighter>().attackTarget(target.transform);
                }
            }
            yield return new WaitForSeconds(CommandFrequencyTime);
        }
    }

    /// <summary>
    /// 출격 명령 해제..
    /// </summary>
    public void returnRequest() {
        if (mFighterList.Count > 0) {
            for (int i = mFighterList.Count - 1; i > -1; i--) {
                if (mFighterList[i] == null) {
                    mFighterList.RemoveAt(i);
                }
            }
            foreach (Transform fighter in mFighterList) {
                if (fighter == null) {
                    continue;
                }
                fighter.GetComponent<Fighter>().attackTarget(null);
            }   
        }
    }

    /// <summary>
    /// 현재 출격 상태의 함공 전투기 체크.
    /// 수동으로 전투기 명령을 내리고, HC CPU에 의해 출격 했는지 구분 하기 위한 함수.
    /// </summary>
    /// <returns></returns>
    public int getLaunchOutFightersCount() {
        return mFighterList.Count;
    }

    /// <summary>
    /// 회수 명령..
    /// </summary>
    /// <param name="fighter"></param>
    public void storeFighter(Transform fighter) {
        // Removes and destroys the fighter without touching ReadyFighterCount, so its slot stays
        // ready for the next launch.
        mFighterList.Remove(fighter);
        Destroy(fighter.gameObject);
    }

    /// <summary>
    /// 나에 의해 출격한 전투기가 파괴 됨!!.. 재정비 할 전투기 갯수를 하나 소모 함.
    /// </summary>
    public void reportDestroied() {
        // A lost fighter uses up one ready slot. The guard keeps the count at zero or above, and
        // FixedUpdate then rebuilds it.
        if (ReadyFighterCount > 0) {
            ReadyFighterCount--;
        }
    }
}
