/*
 * Holds scene-wide game state as a singleton, plus static player and enemy unit lists, their
 * Searching components and per-tag unit counts, which units join through
 * addPlayerUnit/addEnemyUnit and leave through the remove methods. Each FixedUpdate, when no
 * background pass is running, it snapshots every Searching's info, swaps the in-range dictionaries
 * and starts a lowest-priority thread running CheckSearching. Update routes Escape, Menu and Tab
 * to a back-step stack or to default handling. Tap handlers turn taps into build placement and
 * unit selection, and LoadNextScene waits for the thread, saves, clears and loads.
 */
using UnityEngine;
using System;
using System.IO;
using System.Threading;
using System.Collections.Generic;
using PathologicalGames;


public class GameManager : MonoBehaviour
{
	/// <summary>
	/// When false, OnFieldPressing, OnFieldTab and OnUnitTab return at once and taps are ignored.
	/// </summary>
	public bool GameControlActive = true;
	
	[HideInInspector()]
	public string Language = "Korean";
	
	/// <summary>
	/// Backing field for MasterVolume; it reaches AudioListener.volume only in Awake or through the
	/// property setter.
	/// </summary>
	private float mMasterVolume = 1.0f;
	public float SFXVolume = 1.0f;
	
	public Transform HideBuildButton;
	
	/// <summary>
	/// Set in Awake, so Instance is null until a GameManager has woken.
	/// </summary>
	private static GameManager instance = null;
	
	public int PlayerUnitMaxLimit = 50;

	public bool Pause;

	/// <summary>
	/// These static lists outlive scene loads; Clear empties the unit lists, while the SearchInfo
	/// lists are rebuilt by FixedUpdate instead.
	/// </summary>
	public static List<Transform> EnemyUnitList = new List<Transform>();
	public static List<Searching> EnemySearchList = new List<Searching>();
	/// <summary>
	/// Rebuilt each FixedUpdate pass with enemies that were exposed and whose Grade shares a bit
	/// with SHIPS; getExposedEnemyUnit picks from it.
	/// </summary>
	public static List<Searching> EnemyExposedSearchList = new List<Searching>();
	/// <summary>
	/// Snapshot read by the background thread; FixedUpdate rebuilds it only while no thread is
	/// running.
	/// </summary>
	public static List<SearchInfo> EnemySearchInfoList = new List<SearchInfo>();

	public static List<UnitValue> UnitValueList = new List<UnitValue>();
	
	public static List<Transform> PlayerUnitList = new List<Transform>();
	public static List<Searching> PlayerSearchList = new List<Searching>();	
	public static List<SearchInfo> PlayerSearchInfoList = new List<SearchInfo>();	
	
	/// <summary>
	/// Keyed by unit name; OnUnitTab calls OnSelect on each non-null listener stored under the
	/// tapped player unit's name.
	/// </summary>
	public static Dictionary<string,List<UnitSelectEventListener>> UnitSelectEventList 
	= new Dictionary<string, List<UnitSelectEventListener>>(); 
	
	/// <summary>
	/// Keyed by count tag; checkTagCount reports a current count to every listener under the tag.
	/// </summary>
	public static Dictionary<string,List<UnitCountLimitListener>> UnitCountLimitList
	= new Dictionary<string, List<UnitCountLimitListener>>(); 
	
	/// <summary>
	/// Running per-tag count kept by addTagForCount and removeTagForCount; it is clamped so it
	/// never goes below zero.
	/// </summary>
	private static Dictionary<string,int> UnitCountStackList
	= new Dictionary<string, int>(); 
	
	/// <summary>
	/// Raised and lowered by the add and remove methods of both sides.
	/// </summary>
	public static int UnitCount = 0;
	
	/// <summary>
	/// Left empty, LoadNextScene still saves and clears but loads no scene.
	/// </summary>
	public static string NextSceneName = string.Empty;
	
	public static string RewardContents;
	public static string RewardDetail;
	
	public static float RewardResource = 0;
	
	public static bool IsMissionClear = false;
	public static bool IsMissionFail = false;
	public static float MissionFailTime = 0;
	
	public static GameObject AfterMissionFsmPrefab;
	
	/// <summary>
	/// Thread running CheckSearching; null means FixedUpdate may take a new snapshot.
	/// CheckSearching resets it to null when it ends, even after an exception.
	/// </summary>
	protected Thread mThread = null;
	
	/// <summary>
	/// Sum of UnitLimitValue over registered player units, not a head count.
	/// </summary>
	public static int CurrentPlayerUnitCount = 0;
	
	public static SpawnPool EffectPool;
	
	public GameObject AlertDialogPrefab;
	public GameObject BattleExitDialogPrefab;
	

	public static bool TurnOnDamageNumber = true;
	public static bool TurnOnSpeechBubble = true; 
	
	public Transform SelectedBuildButton;
	
	/// <summary>
	/// Stack of objects that get Escape/Menu/Tab before the default handling; the most recently
	/// added live entry receives the key.
	/// </summary>
	private List<GameObject> mBackStepList = new List<GameObject>();
	public Transform TapTargetUnit;
	
	/// <summary>
	/// Receives onMissionSuccessClose's event; set through setMissionSuccessCloseReceiver.
	/// </summary>
	private PlayMakerFSM mReceiverOnMissionSuccessClose;
	
	private string mOnMissionSuccessCloseEventName = "OnMissionSuccessClose";
	

	
	/// <summary>
	/// Seconds left in which a second back press in the lobby quits; Update counts it down.
	/// </summary>
	private float mWaitForQuit = 0;
	private bool mIsWaitQuit;
	
	public static GameManager Instance
	{
		get {
			return instance;
		}
	}
	
	public float MasterVolume
	{
		get {
			return mMasterVolume;
		}
		// Pushes the value to AudioListener.volume so the global listener level follows the
		// property.
		set {
			mMasterVolume = value;
			AudioListener.volume = MasterVolume;
		}
	}

	void Awake() 
	{
		// Reports the active scene name as a view before anything else runs.
		SA_Singleton<AndroidGoogleAnalytics>.instance.SendView(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name); 
		
		// Missing keys read as 0, so damage numbers and speech bubbles stay off until a 1 is
		// saved.
		if(PlayerPrefs.GetInt("TurnOnDamageNumber",0) == 0)
		{
			TurnOnDamageNumber = false;
		}
		else
		{
			TurnOnDamageNumber = true;
		}
		
		if(PlayerPrefs.GetInt("TurnOnSpeechBubble",0) == 0)
		{
			TurnOnSpeechBubble = false;
		}
		else
		{
			TurnOnSpeechBubble = true;
		}
		
		
	
		
		string lang = PlayerPrefs.GetString("Language");
		// GetString returns an empty string for a missing key, so the length check keeps the
		// current localization language in that case.
		if(lang != null && lang.Length > 0)
			Localization.language = lang;
		instance = this;
		SoundManager.SetVolumeSFX(SFXVolume);
		AudioListener.volume = MasterVolume;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		// Creates the pool only when none exists under that name, so a later scene reuses the
		// first pool and EffectPool keeps its earlier value.
		if(!PoolManager.Pools.ContainsKey("Effect"))
		{
			EffectPool = PoolManager.Pools.Create("Effect");
		}
	}

	public void addBackStep(GameObject target)
	{
		mBackStepList.Add(target);
	}
	
	/// <summary>
	/// Removes only the top entry; an empty stack is left alone.
	/// </summary>
	public void popBackStep()
	{
		if(mBackStepList.Count > 0)
		{
			mBackStepList.RemoveAt(mBackStepList.Count-1);
		}
	}
	
	public void Update()
	{
		if(mIsWaitQuit)
		{
			mWaitForQuit -= Time.deltaTime;
			if(mWaitForQuit <= 0)
			{
				mIsWaitQuit = false;
			}
		}
		// Dollar marks that none of the handled keys went down this frame; when several do, Escape
		// wins over Menu and Menu over Tab.
		KeyCode key = KeyCode.Dollar;

		if (Input.GetKeyDown(KeyCode.Escape))
		{
			key = KeyCode.Escape;
		}
		else if (Input.GetKeyDown(KeyCode.Menu))
		{
			key = KeyCode.Menu;
		}
		else if (Input.GetKeyDown(KeyCode.Tab)) 
		{
			key = KeyCode.Tab;
		}
		
		if(key == KeyCode.Dollar) return;
		
		if(mBackStepList.Count > 0)
		{
			// Walks from the top, dropping destroyed entries, and sends KeyDown only to the first
			// live one, then returns so the default handling is skipped.
			for(int i=mBackStepList.Count -1 ; i >= 0; i--)
			{
				GameObject go = mBackStepList[i];
				if(go == null)
				{
					mBackStepList.RemoveAt(i);
				}
				else
				{
					go.SendMessage("KeyDown",key,SendMessageOptions.DontRequireReceiver);
					return;
				}
			}
		}
		
		// Reached only when the stack was empty or held only destroyed objects.
		if(mBackStepList.Count < 1)
		{
			if(key == KeyCode.Menu || key == KeyCode.Tab)
			{
				if(MenuRoot.Instance != null)
				{
					MenuRoot.Instance.KeyDown(key);
				}
			}
			else
			{
				// Lowercasing makes the lobby check a case-insensitive substring match.
				string sceneName = UnityEngine.SceneManagement.SceneManager.GetActiveScene().name.ToLower();
				if(sceneName.Contains("loby"))
				{
					// The first back press shows a toast and opens a 2.5-second window; pressing
					// at t=0 then t=1.0 quits, while a second press at t=3.0 finds the window
					// closed and shows the toast again.
					if(!mIsWaitQuit)
					{
						mIsWaitQuit = true;
						mWaitForQuit = 2.5f;
						AndroidToast.ShowToastNotification (Localization.Get("ID_PRESS_BACK_AGAIN"),1);	
					}
					else
					{
						Application.Quit();
					}
				}
				else
				{
					// Outside the lobby, a back press with no back-step entry opens the battle
					// exit dialog under the HUD root.
					if(BattleExitDialogPrefab != null)
					{
						NGUITools.AddChild (HUDRoot.go,BattleExitDialogPrefab);
					}
				}
			}
		}
	}	
	
	/// <summary>
	/// Resets counters and unit lists, but leaves tag counts, listener dictionaries and the
	/// SearchInfo snapshots untouched.
	/// </summary>
	public void Clear()
	{
		HideBuildButton = null;
		UnitCount = 0;
		CurrentPlayerUnitCount = 0;
		EnemyUnitList.Clear();
		EnemySearchList.Clear();
		EnemyExposedSearchList.Clear();
		UnitValueList.Clear();
		PlayerUnitList.Clear();
		PlayerSearchList.Clear();		
	}
	
	public static void SetNextScene(string sceneName)
	{
		NextSceneName = sceneName;
	}
	
	public void LoadNextScene()
	{
		// Joining first keeps the search thread from reading unit data while Clear empties the
		// lists.
		Thread thread = mThread;
		if(thread != null)
		{
			thread.Join();
			mThread = null;
		}
		SaveLoadManager.SaveSaveData();
		Clear();
		if(NextSceneName.Length > 0)
		{
			UnityEngine.SceneManagement.SceneManager.LoadScene(NextSceneName);
		}
	}
	
	/// <summary>
	/// Runs on the background thread: each player info empties its calculating list and is tested
	/// against every enemy info by checkSearching, then enemies are tested against players. Counts
	/// are read once, so both loops use the snapshot lengths. An exception ends the pass silently.
	/// </summary>
	void CheckSearching()
	{
		try{
			int playerInfoCount = PlayerSearchInfoList.Count;
			int enemyInfoCount = EnemySearchInfoList.Count;
			
			SearchInfo info;
			
			for(int i=0; i<playerInfoCount; i++)
			{
				info = PlayerSearchInfoList[i];
				
				if(info == null) continue;
				info.CalculatingInRangeUnitList.Clear();
				
 				for(int j = 0; j < enemyInfoCount; j++)
				{
					info.checkSearching(EnemySearchInfoList[j]);
				}
			}			
			
			for(int i=0; i<enemyInfoCount; i++)
			{
				info = EnemySearchInfoList[i];
				if(info == null) continue;
				info.CalculatingInRangeUnitList.Clear();
				
 				for(int j = 0; j < playerInfoCount; j++)
				{
					info.checkSearching(PlayerSearchInfoList[j]);
				}
			}
		
			mThread = null;
		}
		catch(Exception)
		{
			mThread = null;
		}
	}
	
	void FixedUpdate()
	{
		// A new pass starts only after the previous thread has cleared mThread, so the snapshot
		// lists are never rebuilt mid-pass.
		if(mThread == null)
		{
			int playerSearchCount = PlayerSearchList.Count;
			int enemySearchCount = EnemySearchList.Count;
			
			PlayerSearchInfoList.Clear();
			
			Searching searching;
			Dictionary<Transform,float> tempInRangeUnitList;
			
			for(int i=0; i<playerSearchCount; i++)
			{
				searching = PlayerSearchList[i];
				if(searching != null)
				{
					// Freezes the position the thread will read for this pass.
					searching.Info.fixPosition();

					// Hands the exposed flag gathered in the last pass to the component, then
					// resets it so the next pass starts unexposed.
					searching.setIsExposed(searching.Info.IsExposed);
					searching.Info.IsExposed = false;
					
					PlayerSearchInfoList.Add(searching.Info);
					
					// After the swap the component shows the dictionary filled by the last pass,
					// and the thread reuses the old one as its next calculating list.
					tempInRangeUnitList = searching.InRangeUnitList;
					searching.InRangeUnitList = searching.Info.CalculatingInRangeUnitList;
					
					//계산이 끝난 리스트와 
					//쓰레드 계산이 끝나면 갱신될 리스트를 맞바꾼다.
					searching.Info.CalculatingInRangeUnitList = tempInRangeUnitList;
				}
			}
			
			EnemySearchInfoList.Clear();  
			EnemyExposedSearchList.Clear();
			
			for(int i=0; i<enemySearchCount; i++)
			{
				searching = EnemySearchList[i];
				if(searching != null)
				{
					searching.Info.fixPosition();
					
					searching.setIsExposed(searching.Info.IsExposed);
					// Checked before the flag is reset, so the list reflects the pass that just
					// finished.
					if(searching.Info.IsExposed
						&& (searching.Info.Grade & UnitValue.ShipGrade.SHIPS) > 0)
					{
						EnemyExposedSearchList.Add(searching);
					}
					
					searching.Info.IsExposed = false;
					
					EnemySearchInfoList.Add(searching.Info);
					
					tempInRangeUnitList = searching.InRangeUnitList;
					searching.InRangeUnitList = searching.Info.CalculatingInRangeUnitList;
					
					//계산이 끝난 리스트와 
					//쓰레드 계산이 끝나면 갱신될 리스트를 맞바꾼다.
					searching.Info.CalculatingInRangeUnitList = tempInRangeUnitList;					
				}
			}
			
			mThread = new Thread(CheckSearching);
			// Lowest priority keeps the search pass from competing with the main thread.
			mThread.Priority = ThreadPriority.Lowest;
			mThread.Start();		
			
		}		
	}
	
	
	/// <summary>
	/// Listeners that count only finished builds get the number of live player units whose tag
	/// matches and whose IsBuildComplete is true, computed once and shared; others get the stacked
	/// count, or 0 for an unknown tag. A tag without listeners does nothing.
	/// </summary>
	public static void checkTagCount(string tag)
	{
		int tagCurrentUnitCount = -1;
		
		if(UnitCountLimitList.ContainsKey(tag))
		{
			List<UnitCountLimitListener> listeners = UnitCountLimitList[tag];
			foreach(UnitCountLimitListener ear in listeners)
			{
				if(ear.CountOnlyBuildComplete){
					if(tagCurrentUnitCount < 0)
					{
						tagCurrentUnitCount = 0;
						foreach(Searching playerUnit in PlayerSearchList){
							if(playerUnit == null ||
								playerUnit.getUnitValue() == null){}
							else if(playerUnit.getUnitValue().TagForCount.CompareTo(tag) == 0){
								if(playerUnit.getUnitValue().IsBuildComplete)
									tagCurrentUnitCount ++;
							}			
						}								
					}
					
					ear.onCurrentUnitCount(tagCurrentUnitCount);
				}else{
					if(UnitCountStackList.ContainsKey(tag))
					{
						ear.onCurrentUnitCount(UnitCountStackList[tag]);
					}
					else
					{
						ear.onCurrentUnitCount(0);
					}
				}
			}
		}			
	}
	
	/// <summary>
	/// Empty tags are neither counted nor reported.
	/// </summary>
	private static void addTagForCount(string tag)
	{
		if(tag.Length > 0){
			if(UnitCountStackList.ContainsKey(tag)){
				UnitCountStackList[tag] ++;
			}else{
				UnitCountStackList[tag] = 1;
			}
			checkTagCount(tag);
		}
	}
	
	/// <summary>
	/// The count is clamped at zero and an unseen tag is stored as 0; with a count of 1, two
	/// removals give 0 then 0.
	/// </summary>
	private static void removeTagForCount(string tag)
	{
		if(tag.Length > 0){
			if(UnitCountStackList.ContainsKey(tag)){
				UnitCountStackList[tag] --;
				if(UnitCountStackList[tag] < 0)
				   UnitCountStackList[tag] = 0;
			}else{
				UnitCountStackList[tag] = 0;
			}
			checkTagCount(tag);
		}
	}
	
	public static int getUnitCountByTag(string tag)
	{
		if(UnitCountStackList.ContainsKey(tag)){
			return UnitCountStackList[tag];
		}
		return 0;
	}
	
	/// <summary>
	/// Ignores units already registered and expects the unit to carry a UnitValue.
	/// </summary>
	public static void addEnemyUnit(Transform unit)
	{
		if(EnemyUnitList.Contains(unit)) return; 
		EnemyUnitList.Add(unit);
		UnitValue unitValue = unit.GetComponent<UnitValue>();
		UnitValueList.Add(unitValue);
		EnemySearchList.Add(unit.GetComponent<Searching>());
		UnitCount ++;
		
		// Ships and platforms other than "EGG", when an enemy main AI exists, join its waiting
		// list and head near a random enemy platform. The integer Range overload gives whole
		// offsets from -4 to 3 on x and y.
		if((unitValue.Grade & UnitValue.ShipGrade.SHIP_AND_PLATFORM) > 0
		 && EnemyMainAI.MainAI != null
		 && unitValue.UnitName.CompareTo("EGG") != 0)
		{
			EnemyMainAI.MainAI.WaitingUnitList.Add(unitValue.unit);
			SearchInfo target = EnemyMainAI.MainAI.getRandomEnemyPlatform();
			if(target != null){
				unitValue.unit.destination.TargetPos 
					= new Vector3(target.FixPosition.x+UnityEngine.Random.Range(-4,4),target.FixPosition.y+UnityEngine.Random.Range(-4,4),0);
			}
		}
		
		addTagForCount(unitValue.TagForCount);
	}	
	
	/// <summary>
	/// Does nothing for unregistered units; otherwise undoes every list entry and count made by
	/// addEnemyUnit.
	/// </summary>
	public static void removeEnemyUnit(Transform unit)
	{
		if(!EnemyUnitList.Contains(unit)) return; 
		EnemySearchList.Remove(unit.GetComponent<Searching>());
		UnitValue unitValue = unit.GetComponent<UnitValue>();
		UnitValueList.Remove(unitValue);
		EnemyUnitList.Remove (unit);
		UnitCount --;
		
		removeTagForCount(unitValue.TagForCount);
	}
	
	public static void addPlayerUnit(Transform unit)
	{
		if(PlayerUnitList.Contains(unit)) return;  
		PlayerUnitList.Add(unit);
		PlayerSearchList.Add(unit.GetComponent<Searching>());
		UnitValue unitValue = unit.GetComponent<UnitValue>();
		UnitValueList.Add(unitValue);
		UnitCount ++;
		// Adds the unit's limit weight rather than 1; PlayerUnitMaxLimit is the matching cap
		// field.
		CurrentPlayerUnitCount += unitValue.UnitLimitValue;
		
 		addTagForCount(unitValue.TagForCount);
	}	
	
	public static void removePlayerUnit(Transform unit)
	{
		if(!PlayerUnitList.Contains(unit)) return; 
		PlayerSearchList.Remove(unit.GetComponent<Searching>());
		UnitValue unitValue = unit.GetComponent<UnitValue>();
		UnitValueList.Remove(unitValue);
		PlayerUnitList.Remove (unit);
		UnitCount --;
		CurrentPlayerUnitCount -= unitValue.UnitLimitValue;
		
		removeTagForCount(unitValue.TagForCount);
		// Clearing the selection here keeps taps from going to a removed unit; this path needs a
		// GameManager instance.
		if(Instance.TapTargetUnit == unit)
		{
			Instance.TapTargetUnit = null;
			if(LobyUI.Instance != null)
			{
				LobyUI.Instance.UpgradeButton.gameObject.SetActive(false);
				LeaveFleetButton.Instance.setTargetUnit(null);
				UnitSkillLayout.Instance.hide();
			}
		}
	}
	
	/// <summary>
	/// Returns the first registered unit carrying a FlagShip, or null.
	/// </summary>
	public Transform getPlayerFlagShip()
	{
		for(int i = 0; i < PlayerUnitList.Count; i++)
		{
			Transform unit = PlayerUnitList[i];
			if(unit != null && unit.GetComponent<FlagShip>() != null)
			{
				return unit;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Counts non-null units with an exact, case-sensitive UnitName match; needBuildComplete skips
	/// unfinished builds.
	/// </summary>
	int getUnitCountByUnitName(List<Transform> unitList, string unitName, bool needBuildComplete = false)
	{
		int rtn = 0;
		
		foreach(Transform unit in unitList)
		{
			if(unit != null)
			{
				UnitValue unitValue = unit.GetComponent<UnitValue>();
				if(needBuildComplete && unitValue.IsBuildComplete == false)
				{
					continue;
				}
				if(unitValue != null && unitValue.UnitName.CompareTo(unitName) == 0)
				{
					rtn ++;
				}
			}
		}
		
		return rtn;
	}
	
	public int getPlayerUnitCountByUnitName(string name, bool needBuildComplete = false)
	{
		return getUnitCountByUnitName(PlayerUnitList,name,needBuildComplete);
	}
	
	public int getEnemyUnitCountByUnitName(string name)
	{
		return getUnitCountByUnitName(EnemyUnitList,name);
	}

	
	/// <summary>
	/// Matches the Grade enum's ToString text exactly and case-sensitively.
	/// </summary>
	int getUnitCountByGradeName(List<Transform> unitList, string gradeName)
	{
		int rtn = 0;
		
		foreach(Transform unit in unitList)
		{
			if(unit != null)
			{
				UnitValue unitValue = unit.GetComponent<UnitValue>();
				if(unitValue != null && unitValue.Grade.ToString().CompareTo(gradeName) == 0)
				{
					rtn ++;
				}
			}
		}
		
		return rtn;
	}
	
	public int getPlayerUnitCountByGradeName(string name)
	{
		return getUnitCountByGradeName(PlayerUnitList,name);
	}
	
	public int getEnemyUnitCountByGradeName(string name)
	{
		return getUnitCountByGradeName(EnemyUnitList,name);
	}
	
	/// <summary>
	/// Arms build placement, so the next field or unit tap is consumed by handleTapOnSelectButton.
	/// </summary>
	public void OnBuildButtonTab(Transform buildButton)
	{
		SelectedBuildButton = buildButton;
		MultiSelection.clear();
		WarpRegion.ShowZone();
	}
	
	public void OnFieldPressing(Vector3 worldPos)
	{
		if(GameControlActive == false)
		{
			return;
		}
		
		// Presses reach the selected unit only while no build is pending.
		if(SelectedBuildButton == null && TapTargetUnit != null)
		{
			TapTargetUnit.GetComponent<Unit>().onFieldPressing(worldPos);
		}
		
		
	}
	
	public void OnFieldTab(Vector3 worldPos)
	{
		if(GameControlActive == false)
		{
			return;
		}
		// A tap with a pending build places it; otherwise it goes to the selected unit, and a
		// destroyed selection is cleared instead.
		FieldUnitTapListener.fieldTapTrigger();
		if(!handleTapOnSelectButton(worldPos))
		{
			if(TapTargetUnit != null)
			{
				Unit unit = TapTargetUnit.GetComponent<Unit>(); 
				if(unit == null)
				{
					return;
				}
				
				if(unit.unitValue.IsDestroyed)
				{
					TapTargetUnit = null;
					if(LobyUI.Instance != null)
					{
						LobyUI.Instance.UpgradeButton.gameObject.SetActive(false);
					}
				}
				else
				{
					unit.onFieldTab(worldPos);
				}
			}
			
		}
		
		// Any field tap drops the pending build, even when it fell outside every warp region.
		if(SelectedBuildButton != null)
		{
			WarpRegion.HideZone();
			SelectedBuildButton = null;
		}
	}
	
	/// <summary>
	/// Returns true whenever a build is pending, even if nothing spawned, so the tap is consumed.
	/// With no warp regions the unit spawns anywhere; otherwise only inside the first region
	/// containing pos.
	/// </summary>
	bool handleTapOnSelectButton(Vector3 pos)
	{
		if (SelectedBuildButton != null) 
		{
			if(WarpRegion.RegionList.Count == 0)
			{
				SelectedBuildButton.GetComponent<BuildButton>().callUnit(pos);
				SelectedBuildButton = null;
			}
			else
			{
				foreach(WarpRegion region in WarpRegion.RegionList)
				{
					if(region.isInPosition(pos))
					{
						SelectedBuildButton.GetComponent<BuildButton>().callUnit(pos);
						SelectedBuildButton = null;
						WarpRegion.HideZone();
						break;
					}
				}	
			}
			return true;
		}
		return false;
	}
	
	public void OnUnitTab(Transform tapTarget, Vector3 worldPos)
	{
		if(GameControlActive == false)
		{
			return;
		}
		if(handleTapOnSelectButton(worldPos)) 
		{
			return;
		}
		
		FieldUnitTapListener.unitTapTrigger();
		
		Unit unit = tapTarget.GetComponent<Unit> ();
		
		// Only a live, non-halted player unit becomes the selection and fires its name's select
		// listeners; when none fires, UnitSelectEventListener.Clear runs.
		if (unit.IsHalt == false 
		    && unit.unitValue.Side == UnitValue.TeamSide.PLAYER 
		    && !unit.unitValue.IsDestroyed)
		{	
			HideBuild ();
			TapTargetUnit = tapTarget;
			
			if(LobyUI.Instance != null)
			{
				if(unit.unitValue.UpgradeTree != null) {
					LobyUI.Instance.UpgradeButton.gameObject.SetActive(true);
				} else {
					LobyUI.Instance.UpgradeButton.gameObject.SetActive(false);
				}
			}			
			
			bool isExecuted = false;
			if(UnitSelectEventList.ContainsKey(unit.unitValue.UnitName))
			{
				foreach(UnitSelectEventListener ear in UnitSelectEventList[unit.unitValue.UnitName])
				{
					if(ear != null)
					{
						isExecuted = true;
						ear.OnSelect();
					}
				}
				
				if(isExecuted == false)
				{
					UnitSelectEventListener.Clear();
				}
			}
			else{
				UnitSelectEventListener.Clear();
			}
		}
		
		// Tapping anything but an enemy drops the multi-selection.
		if(unit.unitValue.Side != UnitValue.TeamSide.ENEMY)
			MultiSelection.clear();
	}
	
	public void HideBuild()
	{
		WarpRegion.HideZone();
		SelectedBuildButton = null;
		
		// Looks up the panel under two HUD paths once and caches the first found; if neither
		// exists, no tween plays.
		if(HideBuildButton == null)
		{
			HideBuildButton = HUDRoot.go.transform.Find("LeftButtons");
		}
		
		if(HideBuildButton == null)
		{
			HideBuildButton = HUDRoot.go.transform.Find("UnitInfo/LeftButtons");
		}
		
		if(HideBuildButton == null) 
		{
			return;
		}
		
		UIPlayTween[] tweenList = HideBuildButton.GetComponents<UIPlayTween>();
		foreach(UIPlayTween tween in tweenList)
		{
			tween.Play(true);
		}
	}
	
	/// <summary>
	/// Replaces the selected unit with upUnit at its x and y with z 0, then charges the cost; with
	/// 100 resource and cost 120 it returns without change.
	/// </summary>
	public void TargetUnitUpgrade(Transform upUnit, float needResource)
	{
		if(TapTargetUnit == null || needResource > ResourceManager.Instance.CurrentResource)
		{
			return;
		}
		
		UnitSkillLayout.Hide();
		
		Vector3 createPos = new Vector3(TapTargetUnit.position.x,TapTargetUnit.position.y,0);
		
		Destroy(TapTargetUnit.gameObject);
		TapTargetUnit = null;
		if(LobyUI.Instance != null)
		{
			LobyUI.Instance.UpgradeButton.gameObject.SetActive(false);
		}
		
		Instantiate(upUnit,createPos,Quaternion.identity);
		ResourceManager.Instance.CurrentResource -= needResource;
	}
	
	public void DestroyRandomEnemyUnit()
	{
		if(EnemyUnitList.Count < 1)
		{
			return;
		}
		// Zeroes the health of one random enemy; a null entry ends the call.
		int unitIdx = UnityEngine.Random.Range(0,EnemyUnitList.Count);
		Transform unit = EnemyUnitList[unitIdx];
		if(unit == null)
		{
			return;
		}
		
		UnitValue unitValue = unit.GetComponent<UnitValue>();
		
		if(unitValue != null)
		{
			unitValue.HealthPoint = 0;
		}
	}

	
	/// <summary>
	/// Volume = (20 - zoom) * 0.025 + (15 - offset) * 0.035, where zoom is orthographicSize above 5
	/// and offset is x+y distance to the camera. Size 5 at the camera gives 1.025; size 15 at
	/// offset 10 gives 0.425. Only the min floor applies.
	/// </summary>
	public static float getVolumeByPosition(Vector3 pos, float min = 0)
	{
		float zoomFactor = Mathf.Max(Camera.main.orthographicSize, 5) - 5;
		Vector3 viewPos = Camera.main.transform.position;
		float offsetX = viewPos.x > pos.x ? viewPos.x - pos.x : pos.x - viewPos.x;
		float offsetY = viewPos.y > pos.y ? viewPos.y - pos.y : pos.y - viewPos.y;
		
		float offset = Mathf.Abs(offsetX) + Mathf.Abs(offsetY);
		
		float volZoom  = (20-zoomFactor) * 0.025f;
		float volPos = (15-offset) * 0.035f;
		
		float volume = volZoom + volPos;
		
		return Mathf.Max(volume,min);
	}
	
	public void onMissionSuccessClose()
	{
		if(mReceiverOnMissionSuccessClose != null)
		{
			mReceiverOnMissionSuccessClose.SendEvent(mOnMissionSuccessCloseEventName);
		}
	}
	
	public void setMissionSuccessCloseReceiver(PlayMakerFSM receiver, string eventName)
	{
		mReceiverOnMissionSuccessClose = receiver;
		// A null eventName keeps the previous event name.
		if(eventName != null)
		{
			mOnMissionSuccessCloseEventName = eventName;
		}
	}
	
	/// <summary>
	/// Picks at random from the exposed list of the last FixedUpdate pass, or null when it is
	/// empty.
	/// </summary>
	public GameObject getExposedEnemyUnit()
	{
		if(EnemyExposedSearchList.Count < 1)
		{
			return null;
		}
		return EnemyExposedSearchList[UnityEngine.Random.Range(0,EnemyExposedSearchList.Count)].gameObject;
	}
	

	public static void showAlert(string message)
	{
		// The message is stored even when no GameManager exists, but the dialog is only added when
		// one does.
		AlertDialog.AlertMessage = message;
		if(Instance != null)
		{
			NGUITools.AddChild (HUDRoot.go,Instance.AlertDialogPrefab);
		}
	}
	
	public static void showLog(string message)
	{
		// Log calls are dropped when no Log instance exists.
		if(Log.Instance != null)
		{
			Log.Instance.addLog(message);
		}
	}
	
	public static void showLogEmptyLine(float lineGap)
	{
		if(Log.Instance != null)
		{
			Log.Instance.addEmptyLine(lineGap);
		}
	}
	
}
