/*
 * Registers each enabled spawner in a static list and keeps a shared list of every unit prefab
 * that at least one enabled spawner can produce; EnemyMainAI reads both when choosing and spawning
 * units. A prefab named EGG is listed under the unit held in its PlayMaker variable, so spawning
 * that unit instantiates the egg instead. All other prefabs map to themselves.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class EnemySpwaner : MonoBehaviour {

    private const int SpwanRange = 4;
    public static List<GameObject> AvailableSpwanUnitList = new List<GameObject>();
    public static List<EnemySpwaner> SpwanerList = new List<EnemySpwaner>();
    public List<GameObject> UnitPrefabList = new List<GameObject>();
    public List<Vector3> SpwanPointOffsetList = new List<Vector3>();
    private List<GameObject> mAvailableSpwanUnitLis = new List<GameObject>();
    private Dictionary<GameObject, GameObject> mUnitMatchDiction = new Dictionary<GameObject, GameObject>();  // Key : unitPrefab, Value : target
    void OnEnable()
    {
        // Built only once per component, so re-enabling the component reuses the same mapping.
        if (mAvailableSpwanUnitLis.Count < 1)
        {
			foreach( GameObject go in UnitPrefabList )
			{
				if( String.Compare( go.GetComponent<UnitValue>().UnitName, "EGG" ) == 0 )
				{
					PlayMakerFSM fsm = go.GetComponent<PlayMakerFSM>();
					HutongGames.PlayMaker.FsmGameObject valuable = fsm.FsmVariables.FindFsmGameObject( "생성할 유닛" );
					if( valuable != null && valuable.Value != null )
					{
						mUnitMatchDiction[ valuable.Value ] = go;
						mAvailableSpwanUnitLis.Add( valuable.Value );
					}
				}
				else
				{
					mAvailableSpwanUnitLis.Add( go );
					mUnitMatchDiction[go] = go;
				}
			}
        }

        if (!SpwanerList.Contains(this))
        {
            SpwanerList.Add(this);
            foreach (GameObject go in mAvailableSpwanUnitLis)
            {
                if (!AvailableSpwanUnitList.Contains(go))
                {
                    AvailableSpwanUnitList.Add(go);
                }
            }
        }
    }

    void OnDisable()
    {
        if (SpwanerList.Contains(this))
        {
            SpwanerList.Remove(this);
            foreach (GameObject go in mAvailableSpwanUnitLis)
            {
                // A unit leaves the shared list only when no remaining spawner can still produce
                // it.
                if (AvailableSpwanUnitList.Contains(go) && !SpwanerList.Exists(spwaner => spwaner.canSpwan(go)))
                {
                    AvailableSpwanUnitList.Remove(go);
                }
            }
        }
    }

    public bool spwanUnit(GameObject unitPrefab, int count)
    {
        if (unitPrefab == null || !mAvailableSpwanUnitLis.Contains(unitPrefab))
        {
            return false;
        }

        Vector3 spwanPos = Vector3.zero;

        for (int i = 0; i < count; ++i)
        {
            if (SpwanPointOffsetList.Count > 0)
            {
                spwanPos = SpwanPointOffsetList[UnityEngine.Random.Range(0, SpwanPointOffsetList.Count)];
            }
            else
            {
                // Integer Random.Range excludes its maximum, so each axis offset runs from -4 to
                // 3.
                spwanPos = new Vector3(UnityEngine.Random.Range(-SpwanRange, SpwanRange), UnityEngine.Random.Range(-SpwanRange, SpwanRange));
            }

            // Instantiates the mapped prefab, which for a unit listed through an egg is the egg
            // itself.
            Instantiate(mUnitMatchDiction[unitPrefab], spwanPos + this.transform.position, Quaternion.identity);
        }

        return true;
    }

    public bool canSpwan(GameObject unitPrefab)
    {
        if (mAvailableSpwanUnitLis.Contains(unitPrefab))
        {
            return true;
        }
        return false;
    }
}
