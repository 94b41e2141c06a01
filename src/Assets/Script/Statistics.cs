/*
 * Scene-wide tally of units made and destroyed, keyed by unit name, plus a running score. Instance
 * returns the scene's object, creating a new one if none exists; Awake clears the map and claims
 * the instance.
 */
using UnityEngine;
using System.Collections.Generic;






public class Statistics : MonoBehaviour
{
	
	static Statistics mInstance = null;
	
	public static Statistics Instance
	{
		get
		{
			if (mInstance == null)
			{
				mInstance = Object.FindObjectOfType(typeof(Statistics))as Statistics;
				if (mInstance == null)
				{
					mInstance = new GameObject().AddComponent<Statistics>();
					mInstance.gameObject.name = typeof(Statistics).Name;
				}
			}
			return mInstance;
		}
		set
		{
			mInstance = value;
		}
	}
	
	
	Dictionary<string,AboutUnit> mAboutUnitMap = new Dictionary<string, AboutUnit>();



	
	public int TotalScore = 0;
	







	
	void Awake(){
		
		mAboutUnitMap.Clear();
		mInstance = this;
	}
	
	
	public void addMakedUnit(UnitValue unitValue) //생성된 유닛을 통계냄
	{
		// An enemy that starts as an egg is counted as the unit held in the FSM game-object
		// variable of that name; if the FSM, the variable or its value is missing, nothing is
		// counted.
		if(unitValue.Side == UnitValue.TeamSide.ENEMY && unitValue.IsStartWithEgg)
		{
			PlayMakerFSM playMaker = unitValue.gameObject.GetComponent<PlayMakerFSM>();
			if(playMaker == null)
			{
				return;
			}

			var egg = playMaker.FsmVariables.GetFsmGameObject("생성할 유닛");
			if(egg == null)
			{
				return;
			}
			
			if(egg.Value == null)
			{
				return;
			}

			unitValue = egg.Value.GetComponent<UnitValue>();
		}

		if(! mAboutUnitMap.ContainsKey(unitValue.UnitName))
		{
			mAboutUnitMap.Add(unitValue.UnitName,new AboutUnit(unitValue.UnitName));
		}
		mAboutUnitMap[unitValue.UnitName].addMakedUnit(unitValue);

		// The score grows for player ships made here and for enemy ships destroyed below.
		if(unitValue.Side == UnitValue.TeamSide.PLAYER && unitValue.IsShip)
			TotalScore += unitValue.ScorePoint;
	}

	public void addDestroiedUnit(UnitValue unitValue) //파괴된 유닛을 통계냄
	{
		// Destroyed units with no record of being made are not counted.
		if(!mAboutUnitMap.ContainsKey(unitValue.UnitName)) //진짜론 없지만 일단 체크
		{
			return;
		}
		
		mAboutUnitMap[unitValue.UnitName].addDestroiedUnit(unitValue);

		if(unitValue.Side == UnitValue.TeamSide.ENEMY && unitValue.IsShip)
			TotalScore += unitValue.ScorePoint;
	}

	public int getTotalScore ()
	{
		return TotalScore;
	}

	public AboutUnit getAboutUnit(string unitName)
	{
		if(mAboutUnitMap.ContainsKey(unitName))
		{
			return mAboutUnitMap[unitName];
		}

		// Returns null for names that were never made.
		return null;
	}
}
