/*
 * Missile that destroys itself SelfDestroyTimer seconds after Start by scaling its destroy effect
 * and running the destroyable's playDead coroutine. setTarget locks onto a given object.
 * setMoveTargetToClosestEnemyShip is a React behaviour-tree node that targets the nearest ship or
 * platform within seek range and reports Failure when it finds none.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("StarRaid/MissileUnit")]
public class MissileUnit : UnitValue {
    public float SelfDestroyTimer = 10f;
    public float SelfDestroyEffectScale = 1f;
    
    // Use this for initialization
    IEnumerator Start ()
    {
        yield return new WaitForSeconds(SelfDestroyTimer);

        selfDestroy();
    }

    public void setTarget(Transform target)
    {
        unit.destination.TargetObject = target;
        unit.destination.GoStraitIfTagetNull = true;
    }

    public IEnumerator<React.NodeResult> setMoveTargetToClosestEnemyShip()
    {
        unit.destination.TargetObject = unit.search.getNearestUnitInDistance(unit.search.SeekRange, ShipGrade.SHIP_AND_PLATFORM);

        if (unit.destination.TargetObject == null)
        {
            yield return React.NodeResult.Failure;
        }
			
		yield return React.NodeResult.Success;
    }

    void selfDestroy()
    {
        unit.destroyable.DestroyEffectScale = SelfDestroyEffectScale;
        StartCoroutine(unit.destroyable.playDead());
    }
}
