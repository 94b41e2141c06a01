/*
 * Serializable skill settings with cooldown, charge, energy and resource costs, plus the actions
 * that fire the skill. run checks canUseSkill against the unit's energy, then dispatches on Index
 * to torpedoLauncher or animatorTrigger. warpMove is a separate entry point. Each of the three
 * actions calls consume to deduct charge, energy and the shared resource, then resets CurrentDelay
 * to InitDelay. canAvailableSkill checks only the costs that are in use, and canUseSkill also
 * needs the delay to have reached zero.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Skill
{
    public enum SkillMethod
    {
        FieldTab=0, FieldTabAndInActive=1, ButtonTab=2, None=3
    };

    public enum SkillIndex{
        Torpedo=0, Animator=1, WarpMove=2, None=3 
    };

    public SkillIndex Index = SkillIndex.None;

    public SkillMethod Method = SkillMethod.FieldTab;

    public float ConsumeEnergyAmount = 0f;

	public float ConsumeResourceAmount = 0f;
	
    public float InitDelay = 3f;
	
	public int MaxChargingCount = 5;

    public float RechargingPerTick = 0.05f;
	public float ConsumeChargingCount = 1f;
	
    public float CurrentDelay = 3f;
	
    public float CurrentChargingCount = 0f;
	
    public Transform LaunchVehiclePrefab = null;
    public List<Transform> LaunchPointBoneList = new List<Transform>();

    public Animator TargetAnimator = null;
    public string TriggerName = "";

    public bool PressingActive = false;

    public string DefaultSpriteName = "";
    public string OnSpriteName = "";

    public float WarpRangeRadius = 5f;

    public void consume(UnitValue unitValue)
    {
        // Deducts without checking. run makes the check through canUseSkill before it dispatches,
        // but warpMove calls consume without any check.
        CurrentChargingCount -= ConsumeChargingCount;
        unitValue.EnergyPoint -= ConsumeEnergyAmount;
		
		if (ResourceManager.Instance != null)
		{
			ResourceManager.Instance.CurrentResource -= ConsumeResourceAmount;
		}
    }
	
	public bool isUseChargingCount()
	{
		// The charge check applies only when MaxChargingCount is positive; a value of 0 or less
		// turns it off.
		if (MaxChargingCount > 0)
		{
			return true;
		}
		return false;
	}
	
	public bool canUseSkill(float energy)
	{
		if(CurrentDelay > 0f)
		{
			return false;
		}
		
		return canAvailableSkill(energy);
	}
	
	
	public bool canAvailableSkill(float energy)
	{
		// With CurrentChargingCount 0.5 and ConsumeChargingCount 1 the result is -0.5, so the
		// skill stays unavailable until the charge reaches 1.
		if(isUseChargingCount() && (CurrentChargingCount - ConsumeChargingCount)<0f)
		{
			return false;
		}
		
		if(isUseEnergy() && (energy - ConsumeEnergyAmount)<0f)
		{
			return false;
		}
		
		if (isUseResource())
		{
			// A skill with a resource cost is unavailable when no ResourceManager exists, whereas
			// consume just skips the deduction in that case.
			if (ResourceManager.Instance == null) {
				return false;
			}
			
            if (ResourceManager.Instance.CurrentResource < ConsumeResourceAmount)
			{
				return false;
			}
		}
		
		return true;
	}
	
	public bool isUseEnergy()
	{
		if (ConsumeEnergyAmount > 0f)
		{
			return true;
		}
		return false;
	}
	
	public bool isUseResource()
	{
		if (ConsumeResourceAmount > 0f)
		{
			return true;
		}
		return false;
	}
	
	
    public void run(UnitValue unitValue)
    {
		if(!canUseSkill(unitValue.EnergyPoint))
		{
			return ;
		}

        switch (Index)
        {
            case SkillIndex.Torpedo:
                // Aims at a point one unit ahead along the unit's forward axis.
                torpedoLauncher(unitValue.transform.position + unitValue.transform.forward, unitValue);
                break;
            case SkillIndex.Animator:
                animatorTrigger(unitValue);
				break;
        }
    }



    public void torpedoLauncher(Vector3 pos, UnitValue unitValue)
    {
        if (LaunchVehiclePrefab == null)
        {
            return;
        }

        consume(unitValue);

        launchWithPos(pos, unitValue, LaunchVehiclePrefab);
        
        CurrentDelay = InitDelay;
    }



    /// <summary>
    /// launch test
    /// </summary>
    /// <param name="pos"></param>
    /// <param name="unitValue"></param>
    /// <param name="Torpedo"></param>
    public void launchWithPos(Vector3 pos, UnitValue unitValue, Transform Torpedo)
    {

        if (Torpedo == null)
        {
            return;
        }

        // Explicit launch bones take priority. Children whose names contain "torpedo"
        // (case-sensitive) are searched only when the list is null or empty.
        if ((LaunchPointBoneList != null) && (LaunchPointBoneList.Count > 0))
        {

            int count = LaunchPointBoneList.Count;
            for (int i = 0; i < count; ++i)
            {
                Transform torpedoBone = LaunchPointBoneList[i];

                // Fires one projectile per bone, each turned about Z by getAngle from the bone to
                // pos, minus 90 degrees.
                Quaternion rotation = Quaternion.AngleAxis(AttributeUtil.getAngle(torpedoBone.position, pos) - 90, Vector3.forward);
                UnityEngine.Object.Instantiate(Torpedo, torpedoBone.position, rotation);
            }

            return;
        }


        // Only direct children are searched, not deeper descendants.
        for (int i = 0; i < unitValue.transform.childCount; i++)
        {
            Transform torpedoBone = unitValue.transform.GetChild(i);

            if (torpedoBone.name.Contains("torpedo") == false)
            {
                continue;
            }

            Quaternion rotation = Quaternion.AngleAxis(AttributeUtil.getAngle(torpedoBone.position, pos) - 90, Vector3.forward);
            UnityEngine.Object.Instantiate(Torpedo, torpedoBone.position, rotation);
        }
    }


    public void animatorTrigger(UnitValue unitValue)
    {

        // Activates the animator's object first, so the trigger is set on an active Animator.
        if (!TargetAnimator.gameObject.activeSelf)
        {
            TargetAnimator.gameObject.SetActive(true);
        }

        consume(unitValue);

        TargetAnimator.SetTrigger(TriggerName);
        
        CurrentDelay = InitDelay;
    }


    public void warpMove(UnitValue unitValue, Vector3 pos)
    {
        consume(unitValue);

        // Skill is not a MonoBehaviour, so it runs the warp coroutines on PlayerInfo.Instance.
        PlayerInfo.Instance.StartCoroutine(PlayerInfo.Instance.warpMove(unitValue.transform, pos));

        if (unitValue.unit.flagShip != null)
        {
            foreach (var t in unitValue.unit.flagShip.UnderCommandUnitList)
            {
                // Each commanded unit keeps its offset from the flagship: a unit 2 units to the
                // right lands 2 units to the right of pos.
                PlayerInfo.Instance.StartCoroutine(PlayerInfo.Instance.warpMove(t, pos + (t.position-unitValue.transform.position)));
            }
        }

        CurrentDelay = InitDelay;
    }

}
