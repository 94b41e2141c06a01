/*
 * Raises a unit's stats and weapon values once, by a per-level percentage, and then removes
 * itself. Each LevelData grows one or two values in place through ref parameters, and each weapon
 * wrapper applies its own set of LevelData to the fields of one weapon. LevelController.Start
 * decides the level, with enemies and pirates taking EnemyMainAI.EnemyUnitLevel. It then scales
 * the UnitValue fields and every listed weapon, and destroys itself so that the increase cannot be
 * applied twice.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class LevelData
{
    /// <summary>
    /// When false, setLevel leaves the value unchanged.
    /// </summary>
    public bool IsUse = false;
    /// <summary>
    /// The fraction added per level, applied to the value as it is when setLevel is called.
    /// </summary>
    public float IncreaseRate = 0.05f;     //レベル当たりの増加割合
    public void setLevel(ref float TargetValue, int level)
    {
        if (!IsUse) {
            return;
        }
        // The value is multiplied by 1 plus IncreaseRate times level; for example, 100 with rate
        // 0.05 at level 3 becomes 115. Because the result builds on the current value, calling
        // this again would compound the increase.
        TargetValue += TargetValue * (IncreaseRate * level);
    }
    /// <summary>
    /// Scales two values by the same factor, such as a maximum and its current value, so a unit at
    /// full health or shield stays full after levelling.
    /// </summary>
    public void setLevel(ref float TargetValueFirst,ref float TargetValueSecond, int level)
    {
        if (!IsUse) {
            return;
        }
        TargetValueFirst += TargetValueFirst * (IncreaseRate * level);
        TargetValueSecond += TargetValueSecond * (IncreaseRate * level);
    }
}

[System.Serializable]
public class NormalWeaponLevelData
{
    public NormalWeapon Target;
    public LevelData    AttackRange         = new LevelData();
    public LevelData    Damage              = new LevelData();
    public LevelData    HitRatePlus         = new LevelData();
    public LevelData    StunTime            = new LevelData();
    public LevelData    Piercing            = new LevelData();
    public LevelData    BeforeDelay         = new LevelData();	//	射撃後隙
    public LevelData    SplashRange         = new LevelData();      //爆発範囲
    public LevelData    SplashDamage        = new LevelData();      //爆発範囲ダメージ
    public LevelData    SplashPiercing      = new LevelData();      //爆発範囲防御貫通 

    public void setLevel(int level)
    {
        // A level below 1 or an unassigned weapon leaves the weapon untouched.
        if (level < 1 || Target == null) {
            return;
        }
        AttackRange.setLevel(ref Target.AttackRange, level);
        Damage.setLevel(ref Target.Damage, level);
        HitRatePlus.setLevel(ref Target.HitRatePlus, level);
        StunTime.setLevel(ref Target.StunTime, level);
        Piercing.setLevel(ref Target.Piercing, level);
        BeforeDelay.setLevel(ref Target.BeforeDelay, level);
        SplashRange.setLevel(ref Target.SplashRange, level);
        SplashDamage.setLevel(ref Target.SplashDamage, level);
        SplashPiercing.setLevel(ref Target.SplashPiercing, level);
    }
}

[System.Serializable]
public class LaserWeaponLevelData
{
    public LaserWeapon Target;
    public LevelData    AttackRange         = new LevelData();
    public LevelData    Damage              = new LevelData();
    public LevelData    KeepUpTime          = new LevelData();
    public LevelData    SplashRange         = new LevelData();      //爆発範囲
    public void setLevel(int level)
    {
        // Same guard as the other weapon wrappers: no change for a level below 1 or a missing
        // weapon.
        if (level < 1 || Target == null) {
            return;
        }
        AttackRange.setLevel(ref Target.AttackRange, level);
        Damage.setLevel(ref Target.Damage, level);
        KeepUpTime.setLevel(ref Target.KeepUpTime, level);
        SplashRange.setLevel(ref Target.SplashRange, level);
    }
}

[System.Serializable]
public class ProximityWeaponLevelData
{
    public ProximityWeapon Target;
    public LevelData    SplashRange         = new LevelData();      //爆発範囲
    public LevelData    AttackRange         = new LevelData();
    public LevelData    Damage              = new LevelData();
    public LevelData    StunTime            = new LevelData();
    public LevelData    Piercing            = new LevelData();
    public LevelData    AttackPostDelay     = new LevelData();

    public void setLevel(int level)
    {
        // Skips scaling when the level is below 1 or no weapon is assigned.
        if (level < 1 || Target == null) {
            return;
        }
        SplashRange.setLevel(ref Target.SplashRange, level);
        AttackRange.setLevel(ref Target.AttackRange, level);
        Damage.setLevel(ref Target.Damage, level);
        StunTime.setLevel(ref Target.StunTime, level);
        Piercing.setLevel(ref Target.Piercing, level);
        AttackPostDelay.setLevel(ref Target.AttackPostDelay, level);
    }
}

[System.Serializable]
public class LauncherWeaponLevelData
{
    public LauncherWeapon Target;
    public LevelData AttackRange = new LevelData();
    public LevelData BeforeDelay = new LevelData();

    public void setLevel(int level)
    {
        // Skips scaling when the level is below 1 or no weapon is assigned.
        if (level < 1 || Target == null) {
            return;
        }
        BeforeDelay.setLevel(ref Target.BeforeDelay, level);
        AttackRange.setLevel(ref Target.AttackRange, level);
    }
}

/// <summary>
/// 最初のレベルを設定して、消える
/// </summary>
public class LevelController : MonoBehaviour {

    /// <summary>
    /// The UnitValue on the same object whose fields are scaled in place.
    /// </summary>
    UnitValue mTargetUnitValue;
    /// <summary>
    /// The inspector value is used for player and other sides; for enemy and pirate units, Start
    /// overwrites it.
    /// </summary>
    public  int CurrentLevel = 0;

    public LevelData MaxHealth          = new LevelData();
    public LevelData MaxShield          = new LevelData();
    public LevelData Defence            = new LevelData();
    public LevelData AvoidRate          = new LevelData();
    public LevelData SeekRange          = new LevelData();

    public List<NormalWeaponLevelData>      NormalWeaponLevelDataList        = new List<NormalWeaponLevelData>();
    public List<ProximityWeaponLevelData>   ProximityWeaponLevelDataList     = new List<ProximityWeaponLevelData>();
    public List<LauncherWeaponLevelData>    LauncherWeaponLevelDataList      = new List<LauncherWeaponLevelData>();
    public List<LaserWeaponLevelData>       LaserWeaponLevelDataList         = new List<LaserWeaponLevelData>();

	// Use this for initialization
	void Start () {
        mTargetUnitValue = GetComponent<UnitValue>();
        // Without a UnitValue there is nothing to scale, so the component removes itself at once.
        if (mTargetUnitValue == null) {
            Destroy(this);
            return;
        }
        if (mTargetUnitValue.Side == UnitValue.TeamSide.ENEMY || mTargetUnitValue.Side == UnitValue.TeamSide.PIRATE) {
            CurrentLevel = EnemyMainAI.EnemyUnitLevel;
        }
        if (CurrentLevel > 0) {
            // Maximum and current health grow together, and so do maximum and current shield, so
            // current values keep their ratio to the maximum.
            MaxHealth.setLevel(ref mTargetUnitValue.MaxHealthPoint,ref mTargetUnitValue.HealthPoint, CurrentLevel);
            Defence.setLevel(ref mTargetUnitValue.Defence, CurrentLevel);
            MaxShield.setLevel(ref mTargetUnitValue.MaxShieldPoint, ref mTargetUnitValue.ShieldPoint, CurrentLevel);
            AvoidRate.setLevel(ref mTargetUnitValue.AvoidRate, CurrentLevel);
            SeekRange.setLevel(ref mTargetUnitValue.SeekRange, CurrentLevel);

            // Each weapon wrapper has its own guards, so an entry with no target or with IsUse off
            // is skipped without stopping the rest.
            for (int i = 0; i < NormalWeaponLevelDataList.Count; i++) {
                NormalWeaponLevelDataList[i].setLevel(CurrentLevel);
            }
            for (int i = 0; i < ProximityWeaponLevelDataList.Count; i++) {
                ProximityWeaponLevelDataList[i].setLevel(CurrentLevel);
            }
            for (int i = 0; i < LauncherWeaponLevelDataList.Count; i++) {
                LauncherWeaponLevelDataList[i].setLevel(CurrentLevel);
            }
            for (int i = 0; i < LaserWeaponLevelDataList.Count; i++) {
                LaserWeaponLevelDataList[i].setLevel(CurrentLevel);
            }
        }

        // Removing the component after the single pass keeps the in-place increase from being
        // applied more than once.
        Destroy(this);
	}
}
