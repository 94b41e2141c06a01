/*
 * Tracks finished upgrades by name and stores them as JSON under one PlayerPrefs key. Awake
 * publishes the static Instance and restores the list, addUpgrade appends a done entry and saves
 * at once, and isUpgradeDone scans for a done entry with a matching name.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


public class UpgradeNote : MonoBehaviour {

	public List<UpgradeInfo> UpgradeList = new List<UpgradeInfo>();
	
	static public UpgradeNote Instance = null;
	
	void Awake()
	{
		// The static checks only see data after Awake, and a later instance replaces an earlier
		// one.
		Instance = this;
		load();
	}

	public void save()
	{
		string json = SaveLoadManager.makeJsonStringFromObjectArray(UpgradeList);
		PlayerPrefs.SetString("UpgradeNote",json);
	}
	
	public void load()
	{
		string json = PlayerPrefs.GetString("UpgradeNote",string.Empty);
		// A missing or empty key keeps the initial empty list.
		if(json.Length>0)
		{
			UpgradeList = SaveLoadManager.makeObjectListFromJsonString<UpgradeInfo>(json);
		}
	}
	public static bool isUpgradeDone(string name)
	{
		if(Instance == null)
		{
			return false;
		}
		if(Instance.UpgradeList.Count<1)
		{
			return false;
		}
		foreach(UpgradeInfo up in Instance.UpgradeList)
		{
			if(up.Done == true)
			{
				if(up.Name.CompareTo(name)==0)
				{
					return true;
				}
			}
		}
		return false;
	}
	public void addUpgrade(string name)
	{
		UpgradeInfo up = new UpgradeInfo();
		up.Name = name;
		up.Done = true;
		// This writes to Instance rather than this object and adds the name again even if it is
		// already listed.
		if(Instance!=null)
		{
		Instance.UpgradeList.Add(up);
		Instance.save();
		}
	}
	
}
