/*
 * Sets the unit to go straight when its target is null, then after SelfDestroyTimer seconds plays
 * its death with SelfDestroyEffectScale.
 */
using UnityEngine;
using System.Collections;

public class Torpedo : UnitValue {

	public float SelfDestroyTimer = 10f;
	public float SelfDestroyEffectScale = 1.0f;

	// Use this for initialization
	IEnumerator Start () {
		unit.destination.GoStraitIfTagetNull = true;

		yield return new WaitForSeconds(SelfDestroyTimer);

		selfDestroy();
	
	}
	

	private void selfDestroy()
	{
		// The scale is set before playDead starts, so the effect uses it.
		unit.destroyable.DestroyEffectScale = SelfDestroyEffectScale;
		StartCoroutine(unit.destroyable.playDead());
	}
}
