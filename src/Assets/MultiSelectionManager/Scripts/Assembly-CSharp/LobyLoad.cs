/*
 * Runs on lobby start and sends one analytics event per process run. After one fixed update it
 * records NextSceneName as a cleared stage on mission success, empties the player unit list, then
 * shows the post-mission prefab or, after WaitResultDisplay seconds, the result panel. It then
 * stops any recording and opens its sharing dialog.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LobyLoad : MonoBehaviour {
	
	public float WaitResultDisplay = 5;
	
	public static LobyLoad Instance = null;
	
	public List<GameObject> ActiveIfConnected = new List<GameObject>();
	public List<GameObject> DeactiveIfConnected = new List<GameObject>();
	
	/// <summary>
	/// Static, so the analytics event fires only on the first lobby load of the process.
	/// </summary>
	static bool mIsFisrtRun = true;
	
	IEnumerator Start () 
	{
		Instance = this;
		if(mIsFisrtRun){
			SA_Singleton<AndroidGoogleAnalytics>.instance.SendEvent("Loby", "Load", "TotalTP", SaveLoadManager.getTechnicalPoint());
			mIsFisrtRun = false;
		}
 		yield return new WaitForFixedUpdate();
 		if(GameManager.IsMissionClear 
			&& GameManager.NextSceneName != null
			&& GameManager.NextSceneName.Length > 0
			&& (!SaveLoadManager.isClearStage(GameManager.NextSceneName)))
		{
			SaveLoadManager.AddClearStage(GameManager.NextSceneName);
		}
 		
		
		PlayerInfo.Instance.PlayerUnitList.Clear();
		
		if(GameManager.AfterMissionFsmPrefab != null)
		{
			NGUITools.AddChild (HUDRoot.go,GameManager.AfterMissionFsmPrefab);
		}
		else
		{
			StartCoroutine(RewardDisplay(WaitResultDisplay));
		}
		
		if(Everyplay.IsRecording()){
			Everyplay.StopRecording(); 
			Everyplay.ShowSharingModal();
		}
	}
	
	/// <summary>
	/// Shows nothing when the mission was neither cleared nor failed.
	/// </summary>
	public IEnumerator RewardDisplay(float delay)
	{
		yield return new WaitForSeconds(delay);
		
		if(GameManager.IsMissionClear)
		{
			MissionSuccess.Instance.Show();
		}
		else if(GameManager.IsMissionFail)
		{
			MissionFailed.Instance.Show();
		}
		
	}
	
}
