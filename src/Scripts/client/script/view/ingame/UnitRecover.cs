/*
 * Runs a recovery queue for units. addRecoverWaitUnit appends units to a shared static list. Each
 * UnitRecover takes the head item, counts down its remaining recover time every physics step,
 * rebuilds health from the elapsed fraction and lights a row of indicators. When the time runs
 * out, it warps the unit out, destroys it and pauses 4 seconds. getRecoverUnitToListWithCurrent
 * merges the queue with units currently in progress. warpIn and warpOut spawn the warp effect,
 * wait 0.2 seconds, and then place or destroy the unit.
 */
using UnityEngine;
using System.Collections;
using System.Xml;
using System.Collections.Generic;
using System;

public class UnitRecover : MonoBehaviour {

	public TextMesh RemainTimeLabel;
	public TextMesh ShipNameLabel;
    public UIPlayTween LightCirclePlay;
	
    public Transform[] LightCircleList;

	/// <summary>
	/// Cooldown in seconds; while it is positive the queue is paused. It is set to 4 after each
	/// unit finishes.
	/// </summary>
	float mWaitTime=0;

	[HideInInspector]
	public static List<WaitUnitInfo> RecoverWaitUnitList = new List<WaitUnitInfo>();

	public class WaitUnitInfo{
		public string UnitName=string.Empty;
		public string UniqueId=string.Empty;
		public Vector3 StartPosition = Vector3.zero;

		public string ParentUniqueId=string.Empty;
		public Vector3 positionGab = Vector3.zero;
		public float ParentAngle;

		public UnitValue TargetUnitValue=null;
	}

	public static void addRecoverWaitUnit( UnitValue unitValue ){
		WaitUnitInfo info = new WaitUnitInfo();
		info.UnitName = unitValue.UnitName;
		info.TargetUnitValue = unitValue;
		info.UniqueId = unitValue.UniqueId;
		// A parent id longer than 5 characters counts as set. The offset from the parent and the
		// parent's facing are recorded only if the parent is found.
		if( unitValue.ParentUniqueId.Length>5 ) {
			info.ParentUniqueId = unitValue.ParentUniqueId;
			Transform parent = PlayerInfo.Instance.getUnitByUniqueId(unitValue.ParentUniqueId);
			if( parent!=null ) {
				info.positionGab = parent.position - unitValue.transform.position;
				info.ParentAngle = parent.GetComponent<Destination>().LookAngle;
			}
		}
		// With no WarpPanel instance the lobby position is used; otherwise the battle position is
		// used.
		if( WarpPanel.Instance==null ){
			info.StartPosition = unitValue.LobyPosition;
		}else{
			info.StartPosition = unitValue.BattlePosition;
		}
		RecoverWaitUnitList.Add(info);
	}

	/// <summary>
	/// Units in progress that are not also still queued come first, in reverse find order because
	/// each is inserted at index 0. The queue follows in its own order.
	/// </summary>
	public static List<WaitUnitInfo> getRecoverUnitToListWithCurrent(){
		UnitRecover[] allRecover = FindObjectsOfType<UnitRecover>();
		List<WaitUnitInfo> list = new List<WaitUnitInfo>();
		foreach( WaitUnitInfo info in RecoverWaitUnitList ) list.Add(info);
		foreach( UnitRecover ur in allRecover ){
			if( ur==null || ur.mCurrentUnitInfo==null ) continue;
			bool isexist = false;
			foreach( WaitUnitInfo r in RecoverWaitUnitList ){
				if( r==null ) continue;
				if( r.UniqueId.CompareTo(ur.mCurrentUnitInfo.UniqueId)==0 ) {
					isexist=true;
					break;
				}
			}
			if( isexist==false ){
				list.Insert(0, ur.mCurrentUnitInfo);
			}
		}
		return list;
	}

	[Description("회복 속도의 배율")]
	public float RecoverSpeedScale=1.0f;



	void FixedUpdate () {
		if( mWaitTime>0 ) {
			mWaitTime-=Time.fixedDeltaTime;
			return;
		}
		// When idle, this instance takes the head of the shared queue and starts on it from the
		// next step.
		if( mCurrentUnitInfo==null ) {
			if( RecoverWaitUnitList.Count>0 ){
				mCurrentUnitInfo = RecoverWaitUnitList[0];
				RecoverWaitUnitList.RemoveAt(0);
				StartCoroutine(callUnit());
			}
			return;
		}
		// The countdown shrinks by fixedDeltaTime times RecoverSpeedScale, so a scale of 2
		// finishes in half the time.
		mCurrentUnitInfo.TargetUnitValue.CurrentRemainRecoverTime -= (Time.fixedDeltaTime*RecoverSpeedScale);
		int remainTime = Mathf.FloorToInt( mCurrentUnitInfo.TargetUnitValue.CurrentRemainRecoverTime );
		if( RemainTimeLabel!=null ) {
			RemainTimeLabel.text = remainTime.ToString();
		}
		// Health follows the elapsed fraction: with DestroyRecoverTime 20 and 5 remaining, hpScale
		// is 0.75, so health is 75% of the maximum.
		float hpScale = 1-(mCurrentUnitInfo.TargetUnitValue.CurrentRemainRecoverTime/mCurrentUnitInfo.TargetUnitValue.DestroyRecoverTime);
		mCurrentUnitInfo.TargetUnitValue.HealthPoint = mCurrentUnitInfo.TargetUnitValue.MaxHealthPoint * hpScale;
		if( LightCircleList!=null ){
			float timeScale = mCurrentUnitInfo.TargetUnitValue.CurrentRemainRecoverTime/mCurrentUnitInfo.TargetUnitValue.DestroyRecoverTime;
			// More lights show as time passes. At 100% remaining, 9-10 gives -1 and none are lit;
			// at 55%, 9-5 gives 4; near the end, 9 are lit.
			int showLightCount=9-Mathf.FloorToInt( timeScale*10 );
			for( int i=0; i<LightCircleList.Length; i++ ){
				if( i<showLightCount ) {
					LightCircleList[i].gameObject.SetActive(true);
				}else{
					LightCircleList[i].gameObject.SetActive(false);
				}
			}
		}

		// Clearing the current item and setting the 4-second wait keeps this slot from taking the
		// next unit until the warp-out has finished.
		if( mCurrentUnitInfo.TargetUnitValue.CurrentRemainRecoverTime <= 0 ) {
			StartCoroutine(warpOut(mCurrentUnitInfo.TargetUnitValue.transform));
			StartCoroutine(returnUnit(mCurrentUnitInfo));

            mCurrentUnitInfo = null;
			mWaitTime = 4;
		}
	}

	/// <summary>
	/// Item currently being recovered; it is null while idle or cooling down.
	/// </summary>
	WaitUnitInfo mCurrentUnitInfo = null;

	IEnumerator callUnit(){
		yield return  new WaitForSeconds(0.23f); // Time delay or any other function with an IEnumerator
 	}

	IEnumerator returnUnit(WaitUnitInfo unitInfo){
		yield return  new WaitForSeconds(0.23f); // Time delay or any other function with an IEnumerator
	}

	/// <summary>
	/// The unit is checked again after the delay because it may have been destroyed meanwhile.
	/// After the effect's 0.2-second lead-in, the unit is moved and its destination is set. An
	/// optional parent then takes it as an under-command unit.
	/// </summary>
	public IEnumerator warpIn(Transform unit, Vector3 position, float inDelay=0,Transform parent=null){
		if( unit==null ) yield break;
		if( inDelay>0 ) {
			yield return new WaitForSeconds(inDelay);
		}
		if( unit==null ) yield break;

		UnitValue unitValue = unit.GetComponent<UnitValue>();
		Transform warpEffect = (Transform)Instantiate(Refs.Instance.WarpEffect, position, Quaternion.identity );
		warpEffect.localScale = new Vector3( unitValue.WarpEffectScale, unitValue.WarpEffectScale, 1);
		yield return new WaitForSeconds(0.2f);
		unitValue.unit.movement.setPosition( position );
		unitValue.unit.destination.TargetPos = position;


		if( parent!=null ) {
			unitValue.ParentUniqueId = parent.GetComponent<UnitValue>().UniqueId;
			unitValue.unit.underShip.ParentShip = parent;
			parent.GetComponent<FlagShip>().addUnderCommandUnit( unit );
		}



	}

	/// <summary>
	/// The effect is scaled by the unit's WarpEffectScale, and the unit is destroyed 0.2 seconds
	/// later so that the effect appears before it vanishes.
	/// </summary>
	public IEnumerator warpOut(Transform unit){
		if( unit==null ) yield break;
		UnitValue unitValue = unit.GetComponent<UnitValue>();
		Transform warpEffect = (Transform)Instantiate(Refs.Instance.WarpEffect, unit.position, Quaternion.identity );
		float scale = unitValue.WarpEffectScale;
		warpEffect.localScale = new Vector3( scale, scale, 1);
		yield return new WaitForSeconds(0.2f);
		Destroy(unit.gameObject);
	}
}
