/*
 * Shows a before-and-after comparison of a part's stats for an upgrade, with one row per stat.
 * Each row is a child object with Prev and Next labels. setParts hides every row, fills the level
 * row, fills the rows for one weapon or module kind found on the current part, then fills the
 * movement and defence rows. Each filled row goes through setObject, which counts the rows shown
 * so far and starts a coroutine that reveals each row 0.1 seconds after the previous one. setParts
 * resets that count and stops the pending reveals on every call.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecificationTable : MonoBehaviour
{
    /// <summary>
    /// These are the row objects, one per stat. Each must have children named Prev and Next that
    /// carry a UILabel, because setObject finds the labels by those names.
    /// </summary>
    public GameObject Level;
    public GameObject DPS;
    public GameObject AttackDamage;
    public GameObject AttackRange;
    public GameObject AttackCount;
    public GameObject SplashRange;
    public GameObject AttackSpeed;
    public GameObject HitRate;
    public GameObject AttackDuration;
    public GameObject ChargingDuration;
    public GameObject StunDuration;
    public GameObject Defence;
    public GameObject MaxSpeed;
    public GameObject TurnSpeed;
    public GameObject Accelation;
    public GameObject Decelation;
    public GameObject MoveType;
    public GameObject ShipPlane;
    public GameObject RepairAmount;
    public GameObject WarpRegion;
    /// <summary>
    /// Counts the rows revealed since the last setParts. setObject multiplies it by 0.1 seconds to
    /// stagger the reveals, so the third row appears 0.3 seconds in.
    /// </summary>
    int mDisplayCount = 0;

    /// <summary>
    /// This table sits on the same object and is repositioned after each reveal, so the visible
    /// rows stack without gaps.
    /// </summary>
    UITable mTable;

    void Awake()
    {
        // Every row starts hidden, so only rows that a setter fills later become visible.
        Level.SetActive(false);
        DPS.SetActive(false);
        AttackDamage.SetActive(false);
        AttackRange.SetActive(false);
        AttackCount.SetActive(false);
        SplashRange.SetActive(false);
        AttackSpeed.SetActive(false);
        HitRate.SetActive(false);
        AttackDuration.SetActive(false);
        ChargingDuration.SetActive(false);
        StunDuration.SetActive(false);
        Defence.SetActive(false);
        MaxSpeed.SetActive(false);
        TurnSpeed.SetActive(false);
        Accelation.SetActive(false);
        Decelation.SetActive(false);
        MoveType.SetActive(false);
        ShipPlane.SetActive(false);
        RepairAmount.SetActive(false);
        WarpRegion.SetActive(false);

        // Cached here because targetActive calls Reposition after every row it reveals.
        mTable = GetComponent<UITable>();
    }

    public void setParts(Parts prev, Parts next)
    {
        // Resetting the count and stopping pending reveals stops rows from an earlier comparison
        // from appearing late or with longer delays.
        mDisplayCount = 0;
        StopAllCoroutines();
        // Hides every child, not only the named rows, so the table starts empty for this
        // comparison.
        for (int i = 0; i < transform.childCount; ++i)
        {
            transform.GetChild(i).gameObject.SetActive(false);
        }
        // The level row compares the raw Name strings, and setLevel localizes them itself.
        setLevel(prev.Name, next.Name);

        // The first component kind found on prev, checked in this order, decides which stats are
        // shown. next is expected to carry the same kind, and each branch compares only the first
        // component of that kind.
        if (prev.GetComponent<NormalWeapon>() != null)
        {
            NormalWeapon[] prevWeaponArray = prev.GetComponents<NormalWeapon>();
            NormalWeapon[] nextWeaponArray = next.GetComponents<NormalWeapon>();

            if (prevWeaponArray.Length > 0 && nextWeaponArray.Length > 0)
            {
                this.setNormalWeapon(prevWeaponArray[0], nextWeaponArray[0]);
            }
        }
        else if (prev.GetComponent<LaserWeapon>() != null)
        {
            LaserWeapon[] prevLaser = prev.GetComponents<LaserWeapon>();
            LaserWeapon[] nextLaser = next.GetComponents<LaserWeapon>();

            if (prevLaser.Length > 0 && nextLaser.Length > 0)
            {
                this.setLaserWeapon(prevLaser[0], nextLaser[0]);
            }
        }
        else if (prev.GetComponent<LauncherWeapon>() != null)
        {
            LauncherWeapon[] prevLauncherWeapon = prev.GetComponents<LauncherWeapon>();
            LauncherWeapon[] nextLauncherWeapon = next.GetComponents<LauncherWeapon>();

            if (prevLauncherWeapon.Length > 0 && nextLauncherWeapon.Length > 0)
            {
                this.setLauncherWeapon(prevLauncherWeapon[0], nextLauncherWeapon[0]);
            }
        }
        else if (prev.GetComponent<FighterCommandPost>() != null)
        {
            FighterCommandPost[] prevArray = prev.GetComponents<FighterCommandPost>();
            FighterCommandPost[] nextArray = next.GetComponents<FighterCommandPost>();
            if (prevArray.Length > 0 && nextArray.Length > 0)
            {
                // Fighter posts pass the whole arrays, because plane counts are summed over every
                // post on the part.
                this.setFighterCommandPost(prevArray, nextArray);
            }
        }
        else if (prev.GetComponent<RepairBeam>() != null)
        {
            RepairBeam[] prevRepairBeamArray = prev.GetComponents<RepairBeam>();
            RepairBeam[] nextRepairBeamArray = next.GetComponents<RepairBeam>();

            if (prevRepairBeamArray.Length > 0 && nextRepairBeamArray.Length > 0)
            {
                this.setRepairBeam(prevRepairBeamArray[0], nextRepairBeamArray[0]);
            }
        }
        else if (prev.GetComponent<WarpRegion>() != null && next.GetComponent<WarpRegion>() != null)
        {
            setWarpRegion(prev.GetComponent<WarpRegion>().Radius, next.GetComponent<WarpRegion>().Radius);
        }

        // These rows are filled for every part kind and after the kind-specific rows, so they are
        // revealed last.
        setMaxSpeed(prev.MaxSpeed, next.MaxSpeed);
        setTurnSpeed(prev.RotateSpeed, next.RotateSpeed);
        setAccelation(prev.Acceleration, next.Acceleration);
        setDecelation(prev.Deceleration, next.Deceleration);
        setDefence(prev.DefenceAdd, next.DefenceAdd);
    }

    public void setNormalWeapon(NormalWeapon prev, NormalWeapon next)
    {
        setAttackDamage(prev.Damage, next.Damage);
        setAttackRange(prev.AttackRange, next.AttackRange);
        setSplashRange(prev.SplashRange, next.SplashRange);
        setHitRate(prev.HitRatePlus, next.HitRatePlus);
        setStunDuration(prev.StunTime, next.StunTime);
    }

    public void setLaserWeapon(LaserWeapon prev, LaserWeapon next)
    {
        setAttackDamage(prev.Damage, next.Damage);
        setAttackRange(prev.AttackRange, next.AttackRange);
        setSplashRange(prev.SplashRange, next.SplashRange);
        setChargingDuration(prev.RechargeTime, next.RechargeTime);
        setAttackDuration(prev.KeepUpTime, next.KeepUpTime);
    }

    public void setLauncherWeapon(LauncherWeapon prev, LauncherWeapon next)
    {
        // Range is shown whenever either value is positive, even when the launched vehicle has no
        // attack data.
        setAttackRange(prev.AttackRange, next.AttackRange);

        if (prev.FireInfoList.Count > 0 && next.FireInfoList.Count > 0)
        {
            // Damage, splash and stun come from the first proximity attack of the vehicle launched
            // by the first fire entry, not from the launcher itself.
            UnitValue prevUnitValue = prev.FireInfoList[0].LaunchVehicle.GetComponent<UnitValue>();
            UnitValue nextUnitValue = next.FireInfoList[0].LaunchVehicle.GetComponent<UnitValue>();

            if (prevUnitValue != null &&
                prevUnitValue.ProximityAttackInfoList.Count > 0 &&
                nextUnitValue != null &&
                nextUnitValue.ProximityAttackInfoList.Count > 0)
            {
                ProximityAttackInfo prevProx = prevUnitValue.ProximityAttackInfoList[0];
                ProximityAttackInfo nextProx = nextUnitValue.ProximityAttackInfoList[0];

                setAttackDamage(prevProx.Damage, nextProx.Damage);
                setSplashRange(prevProx.SplashRange, nextProx.SplashRange);
                setStunDuration(prevProx.StunTime, nextProx.StunTime);

                // Attack speed shows the launcher's BeforeDelay. Like the three rows above, it
                // appears only when both launched vehicles have a UnitValue with at least one
                // proximity attack.
                setAttackSpeed(prev.BeforeDelay, next.BeforeDelay);
            }
        }
    }

    public void setRepairBeam(RepairBeam prev, RepairBeam next)
    {
        setRepairAmount(prev.Damage, next.Damage);
        setAttackRange(prev.AttackRange, next.AttackRange);
        this.setChargingDuration(prev.RechargeTime, next.RechargeTime);
        this.setAttackDuration(prev.KeepUpTime, next.KeepUpTime);
    }

    public void setFighterCommandPost(FighterCommandPost[] prevArray, FighterCommandPost[] nextArray)
    {
        // Range is taken from the first post only.
        setAttackRange(prevArray[0].AttackRange, nextArray[0].AttackRange);
        setShipPlane(getShipPlaneInfo(prevArray), getShipPlaneInfo(nextArray));
    }

    /// <summary>
    /// Sums FighterControlMaxCount for each plane type, choosing the type by a substring of the
    /// FighterUnit object's name. The checks run in order, so a name that contains both Fighter and
    /// AF17 counts as a fighter, and a name that matches none adds nothing. Two posts with counts 3
    /// and 2 whose unit names contain Fighter give "5 Fighter  ".
    /// </summary>
    string getShipPlaneInfo(FighterCommandPost[] array)
    {
        int fighter = 0;
        int bomber = 0;
        int fighter_bomber = 0;
        for (int i = 0; i < array.Length; ++i)
        {
            if (array[i].FighterUnit.gameObject.name.Contains("Fighter"))
            {
                fighter += array[i].FighterControlMaxCount;
            }
            else if (array[i].FighterUnit.gameObject.name.Contains("boomer"))
            {
                bomber += array[i].FighterControlMaxCount;
            }
            else if (array[i].FighterUnit.gameObject.name.Contains("AF17"))
            {
                fighter_bomber += array[i].FighterControlMaxCount;
            }
        }

        string result = string.Empty;

        // Types with a count of zero are left out. If no post matched any type, the result stays
        // empty.
        if (fighter > 0)
        {
            result += fighter + " Fighter  ";
        }

        if (bomber > 0)
        {
            result += bomber + " Bomber  ";
        }

        if (fighter_bomber > 0)
        {
            result += fighter_bomber + " Fighter-bomber";
        }

        return result;
    }

    /// <summary>
    /// Both labels are written at once, but the row becomes visible only after its delay. The delay
    /// grows with each call: the first row appears at 0.1 seconds and the fourth at 0.4.
    /// </summary>
    void setObject(GameObject target, string prev, string next)
    {
        target.transform.FindChild("Prev").GetComponent<UILabel>().text = prev;
        target.transform.FindChild("Next").GetComponent<UILabel>().text = next;
        mDisplayCount++;
        StartCoroutine(targetActive(target, mDisplayCount * 0.1f));
    }

    IEnumerator targetActive(GameObject target, float delay)
    {
        yield return new WaitForSeconds(delay);
        target.SetActive(true);
        // Reposition runs after activation so the layout includes the row that was just made
        // visible.
        mTable.Reposition();
    }

    public void setLevel(string prev, string next)
    {
        // If both names are the same, the level row is hidden instead of showing a comparison.
        if (prev.CompareTo(next) == 0)
        {
            Level.SetActive(false);
            return;
        }

        // Keeps only the text from the last LV onward, so "Cannon LV3" becomes "LV3". Text without
        // LV is shown whole.
        string prevString = Localization.Get(prev);
        if (prevString.Contains("LV"))
        {
            prevString = prevString.Substring(prevString.LastIndexOf("LV"));
        }

        string nextString = Localization.Get(next);
        if (nextString.Contains("LV"))
        {
            nextString = nextString.Substring(nextString.LastIndexOf("LV"));
        }

        setObject(Level, prevString, nextString);
    }

    /// <summary>
    /// Shows both strings as given, with no filtering for zero or equality.
    /// </summary>
    public void setDPS(string prev, string next)
    {
        setObject(DPS, prev, next);
    }

    public void setAttackDamage(float prev, float next)
    {
        // Skipped only when neither value is positive, so a stat that goes from 0 to 5 still
        // shows.
        if (prev <= 0 && next <= 0)
        {
            return;
        }

        // Equal values show only the previous value and leave Next blank. For example, 10 and 12
        // show both, while 10 and 10 show 10 alone.
        if (prev == next)
        {
            setObject(AttackDamage, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(AttackDamage, prev + string.Empty, next + string.Empty);
        }
    }

    public void setAttackRange(float prev, float next)
    {
        if (prev <= 0 && next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(AttackRange, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(AttackRange, prev + string.Empty, next + string.Empty);
        }
    }

    public void setAttackCount(string prev, string next)
    {
        // Equal strings leave Next blank, the same as the float rows.
        if (prev.CompareTo(next) == 0)
        {
            setObject(AttackCount, prev, string.Empty);
        }
        else
        {
            setObject(AttackCount, prev, next);
        }
    }

    public void setSplashRange(float prev, float next)
    {
        if (prev <= 0 && next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(SplashRange, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(SplashRange, prev + string.Empty, next + string.Empty);
        }
    }

    public void setAttackSpeed(float prev, float next)
    {
        // This and the following attack and defence setters use the same filter and equality rule
        // as setAttackDamage.
        if (prev <= 0 && next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(AttackSpeed, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(AttackSpeed, prev + string.Empty, next + string.Empty);
        }
    }

    public void setHitRate(float prev, float next)
    {
        if (prev <= 0 && next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(HitRate, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(HitRate, prev + string.Empty, next + string.Empty);
        }
    }

    public void setAttackDuration(float prev, float next)
    {
        if (prev <= 0 && next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(AttackDuration, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(AttackDuration, prev + string.Empty, next + string.Empty);
        }
    }

    public void setChargingDuration(float prev, float next)
    {
        if (prev <= 0 && next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(ChargingDuration, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(ChargingDuration, prev + string.Empty, next + string.Empty);
        }
    }

    public void setStunDuration(float prev, float next)
    {
        if (prev <= 0 && next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(StunDuration, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(StunDuration, prev + string.Empty, next + string.Empty);
        }
    }

    public void setDefence(float prev, float next)
    {
        if (prev <= 0 && next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(Defence, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(Defence, prev + string.Empty, next + string.Empty);
        }
    }

    /// <summary>
    /// Unlike the attack stats, this row is skipped when either value is not positive. Parts
    /// movement fields default to -1, which applyPartsAbility treats as leaving the unit's value
    /// unchanged. So 3 to 4 shows, but -1 to 4 does not.
    /// </summary>
    public void setMaxSpeed(float prev, float next)
    {
        //프리팹 기본값
        if (prev <= 0 || next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(MaxSpeed, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(MaxSpeed, prev + string.Empty, next + string.Empty);
        }
    }

    public void setTurnSpeed(float prev, float next)
    {
        //프리팹 기본값
        if (prev <= 0 || next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(TurnSpeed, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(TurnSpeed, prev + string.Empty, next + string.Empty);
        }
    }

    public void setAccelation(float prev, float next)
    {
        //프리팹 기본값
        if (prev <= 0 || next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(Accelation, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(Accelation, prev + string.Empty, next + string.Empty);
        }
    }

    public void setDecelation(float prev, float next)
    {
        // Uses the same either-side rule as the other movement rows.
        if (prev <= 0 || next <= 0)
        {
            return;
        }

        if (prev == next)
        {
            setObject(Decelation, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(Decelation, prev + string.Empty, next + string.Empty);
        }
    }

    public void setMoveType(string prev, string next)
    {
        // Shows both strings as given, with no filtering.
        setObject(MoveType, prev, next);
    }

    public void setShipPlane(string prev, string next)
    {
        setObject(ShipPlane, prev, next);
    }

    public void setRepairAmount(float prev, float next)
    {
        // There is no zero filter here, so a repair amount of 0 on both sides still shows a row
        // reading 0.
        if (prev == next)
        {
            setObject(RepairAmount, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(RepairAmount, prev + string.Empty, next + string.Empty);
        }
    }

    public void setWarpRegion(float prev, float next)
    {
        // Like the repair amount, the radius row has no zero filter.
        if (prev == next)
        {
            setObject(WarpRegion, prev + string.Empty, string.Empty);
        }
        else
        {
            setObject(WarpRegion, prev + string.Empty, next + string.Empty);
        }
    }
}
