/*
 * Gives scenario scripts simple actions and checks: writing to Log, switching game control,
 * testing whether either side's unit list is empty, moving the camera through FieldScroll, and a
 * warp-out step run as a React behaviour-tree coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

[AddComponentMenu("StarRaid/ScenarioManager")]
public class ScenarioManager : MonoBehaviour {

	public static ScenarioManager Instance;

	void Awake ()
	{
		// Each Awake overwrites Instance, so the most recently awakened manager is the one other
		// code reaches.
		Instance = this;
	}

	public void AddLog(string log)
	{
		if(Log.Instance!=null)
		{
			Log.Instance.addLog(log);
		}
	}

	public void checkBackgroundObjects()
	{
		if(Camera.main.GetComponent<CameraMove>()!=null)
		{
			Camera.main.GetComponent<CameraMove>().checkBackgroundObjects();
		}
	}

	public void gameControlActive(bool isActive)
	{
		GameManager.Instance.GameControlActive = isActive;
	}

	public bool isPlayerUnitZero()
	{
		if(GameManager.PlayerUnitList.Count<1)
		{
			return true;
		}
		return false;
	}

	public bool isEnemyUnitZero()
	{
		if(GameManager.EnemyUnitList.Count<1)
		{
			return true;
		}
		return false;
	}


    public IEnumerator<React.NodeResult> warpOut()
    {
        StartCoroutine(PlayerInfo.Instance.warpOutPlayerUnit());
        // After starting the player's warp-out, the node reports Continue for 10000 ticks and then
        // Success, however long the warp-out itself takes.
        for (int i = 0; i < 10000; i++)
        {
            yield return React.NodeResult.Continue;
        }

        yield return React.NodeResult.Success;
    }

	public void cameraMoveToVector(Vector3 pos)
	{
		FieldScroll.Instance.ToMovePos = pos;
	}

	public void cameraMoveToGameObject(GameObject target)
	{
		if(target==null)
		{
			return;
		}
		FieldScroll.Instance.ToMovePos = target.transform.position;
	}

	public void cameraMoveToTransform(Transform target)
	{
		FieldScroll.Instance.ToMovePos = target.position;
	}
}
