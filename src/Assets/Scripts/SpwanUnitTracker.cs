/*
 * Keeps spawned units and counts how many are still alive, pruning destroyed or inactive ones on
 * each count.
 */
using UnityEngine;
using System.Collections.Generic;
public class SpwanUnitTracker : MonoBehaviour {

	public List<GameObject> SpwanUnitList = new List<GameObject>();

	public void addUnit(GameObject unit)
	{
		SpwanUnitList.Add(unit);
	}

	public int getUnitCount()
	{
		// Removals are collected first because removing from SpwanUnitList inside its own foreach
		// would throw.
		List<GameObject> remove = new List<GameObject>();
		
		foreach(GameObject unit in SpwanUnitList)
		{
			if(unit==null || !unit.activeSelf)
			{
				remove.Add(unit);
			}
		}
		
		foreach(GameObject unit in remove)
		{
			SpwanUnitList.Remove(unit);
		}

		return SpwanUnitList.Count;
	}
}
