/*
 * Runs mission flow on BattleScene against a fresh save path. Scene builds the battle scene, sets
 * the active scene name and loads save data, and the tests then act through map icons,
 * GameManager, LobyLoad, ScenarioManager, PlayerInfo and UnitRecover. Several tests end by
 * resetting the engine host and loading the save back, so they check what was written to the file,
 * not what is in memory. Tests that depend on the search thread poll in bounded step loops with
 * short sleeps.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static SceneObjects;

// Mission flow. The map icon briefs a mission, the next scene loads after saving, the lobby records a
// cleared mission and shows the result, units warp out at the end, a destroyed unit recovers.
public class MissionTests
{
	static void Scene(string sceneName)
	{
		// Each test gets a fresh data path, and the save is loaded only after the scene name is
		// set.
		SaveLoadTests.FreshDataPath();
		BattleScene.Build();
		SceneManager.activeSceneName = sceneName;
		SaveLoadManager.Instance.LoadSaveData(null);
	}

	static int WarpEffects()
	{
		// Counts warp effects by Unity's clone name, so any object with that name counts.
		return UnityEngine.Object.FindObjectsOfType<Transform>().Count(t => t.name == "WarpEffect(Clone)");
	}

	[Fact]
	public void TheMapIconBriefsItsMissionAndTheNextSceneLoadsAfterSaving()
	{
		Scene("Loby2");
		// Mission01 is cleared before the icons start, so its icon's tint keeps its end colour.
		SaveLoadManager.AddClearStage("Mission01");
		BattleScene.Spawn(BattleScene.Gunship, Vector3.zero);
		EngineHost.Step();
		Localization.Set(Localization.language, "ID_MISSION02_TITLE", "Raid on the depot");
		MissionBrief brief = new GameObject("MissionBrief").AddComponent<MissionBrief>();
		brief.EnemyFleetLevelLabel = Label(brief.gameObject, "Level");
		brief.MainTitleLabel = Label(brief.gameObject, "Title");
		brief.MissionClassTitleLabel = Label(brief.gameObject, "Class");
		brief.ContentsLabel = Label(brief.gameObject, "Contents");
		Assert.False(brief.gameObject.activeSelf);
		EventIcon cleared = new GameObject("Mission01Icon").AddComponent<EventIcon>();
		cleared.StageSceneName = "Mission01";
		TweenColor tint = Child(cleared.gameObject, "Sprite").AddComponent<TweenColor>();
		tint.to = Color.red;
		EventIcon icon = new GameObject("Mission02Icon").AddComponent<EventIcon>();
		icon.StageSceneName = "Mission02";
		icon.RewardResource = 500;
		icon.EnemyFleetLevelLabel = "Lv 3";
		icon.MainTitleLabel = "ID_MISSION02_TITLE";
		icon.MissionClassTitleLabel = "Class B";
		EngineHost.Step();
		Assert.Equal(Color.red, tint.from);       // a cleared mission's icon keeps its end colour

		// This stands in for a tap: the icon writes its stage, reward and texts into GameManager
		// and opens the brief.
		icon.OnMouseUp();

		Assert.Equal("Mission02", GameManager.NextSceneName);
		Assert.Equal(500, GameManager.RewardResource);
		Assert.Equal("Mission success brief", GameManager.RewardContents);
		Assert.Equal("Lv 3", GameManager.RewardDetail);
		Assert.True(brief.gameObject.activeSelf);
		Assert.Equal("Lv 3", brief.EnemyFleetLevelLabel.text);
		Assert.Equal("Raid on the depot", brief.MainTitleLabel.text);
		Assert.Equal("Class B", brief.MissionClassTitleLabel.text);
		// The test never sets the brief's contents, so it must match the icon's own ContentsLabel.
		Assert.Equal(icon.ContentsLabel, brief.ContentsLabel.text);

		GameManager.Instance.LoadNextScene();      // the brief's launch button

		Assert.Equal("Mission02", SceneManager.requestedSceneName);
		// Loading the next scene empties the player unit list and the count, and it saves. The
		// reload below proves Mission01 was stored with VersionCode 1.
		Assert.Empty(GameManager.PlayerUnitList);
		Assert.Equal(0, GameManager.UnitCount);
		EngineHost.Reset();
		SaveLoadTests.Load();
		Assert.True(SaveLoadManager.isClearStage("Mission01"));
		Assert.Equal(1, SaveLoadManager.Instance.getSaveData().VersionCode);
	}

	[Fact]
	public void LeavingABattleWhileItsSearchPassRunsStillSavesAndLoadsTheNextScene()
	{
		Scene("Battle");
		for (int i = 0; i < 200; i++)              // a 400-unit battle: the search pass outlives the step that starts it
		{
			// This builds 200 gunships on a 20-wide grid, with 200 raiders twelve rows above them.
			BattleScene.Spawn(BattleScene.Gunship, new Vector3(i % 20, i / 20, 0));
			BattleScene.Spawn(BattleScene.Raider, new Vector3(i % 20, 12 + i / 20, 0));
		}
		GameManager.NextSceneName = "Mission02";
		EngineHost.Step();
		Thread.Sleep(300);                         // the first pass ends; the next step starts a new one
		EngineHost.Step();

		GameManager.Instance.LoadNextScene();

		Assert.Equal("Mission02", SceneManager.requestedSceneName);
		EngineHost.Reset();
		SaveLoadTests.Load();
		Assert.Equal(1, SaveLoadManager.Instance.getSaveData().VersionCode);
	}

	MissionSuccess mSuccess;
	MissionFailed mFailed;

	/// <summary>
	/// Builds a fresh lobby with both result panels and adds LobyLoad last. The panels are kept in
	/// fields for the assertions.
	/// </summary>
	LobyLoad Lobby()
	{
		Scene("Loby2");
		mSuccess = new GameObject("MissionSuccess").AddComponent<MissionSuccess>();
		mSuccess.RewardContentsLabel = Label(mSuccess.gameObject, "Contents");
		mSuccess.RewardDetailLabel = Label(mSuccess.gameObject, "Detail");
		mFailed = new GameObject("MissionFailed").AddComponent<MissionFailed>();
		return new GameObject("LobyLoad").AddComponent<LobyLoad>();
	}

	/// <summary>
	/// Sets the GameManager state that a returning mission leaves for LobyLoad to read on its next
	/// steps.
	/// </summary>
	static void Returning(bool clear, bool fail, GameObject afterMissionFsm)
	{
		GameManager.NextSceneName = "Mission02";
		GameManager.IsMissionClear = clear;
		GameManager.IsMissionFail = fail;
		GameManager.RewardContents = "TP 500";
		GameManager.RewardDetail = "Lv 3";
		GameManager.AfterMissionFsmPrefab = afterMissionFsm;
	}

	[Fact]
	public void BackInTheLobbyAClearedMissionIsRecordedOnceAndItsSuccessShownAfterTheDelay()
	{
		LobyLoad load = Lobby();
		Returning(true, false, null);
		// Two steps record the clear, but the success panel waits WaitResultDisplay seconds.
		EngineHost.Step(2);

		Assert.True(SaveLoadManager.isClearStage("Mission02"));
		Assert.False(mSuccess.gameObject.activeSelf);
		EngineHost.Run(load.WaitResultDisplay);
		Assert.True(mSuccess.gameObject.activeSelf);
		Assert.False(mFailed.gameObject.activeSelf);
		Assert.Equal("TP 500", mSuccess.RewardContentsLabel.text);
		Assert.Equal("Lv 3", mSuccess.RewardDetailLabel.text);

		// A second LobyLoad with the same GameManager state does not add Mission02 again; the list
		// holds it once.
		new GameObject("LobyLoad").AddComponent<LobyLoad>();      // the lobby loads again
		EngineHost.Step(2);
		Assert.Equal(new List<string> { "Mission02" }, SaveLoadManager.Instance.getSaveData().ClearMissionList);
	}

	[Fact]
	public void AFailedMissionShowsItsFailureAndAnAfterMissionGraphReplacesTheResult()
	{
		LobyLoad load = Lobby();
		Returning(false, true, null);
		EngineHost.Run(load.WaitResultDisplay + 0.1f);
		Assert.False(SaveLoadManager.isClearStage("Mission02"));
		Assert.True(mFailed.gameObject.activeSelf);
		Assert.False(mSuccess.gameObject.activeSelf);

		load = Lobby();
		GameObject graph = EngineHost.CreatePrefab("AfterMissionFsm");
		graph.AddComponent<PlayMakerFSM>();
		Returning(true, false, graph);
		// With an after-mission graph set, one copy of it is placed under HUDRoot instead of the
		// success panel, and the clear is still recorded.
		EngineHost.Run(load.WaitResultDisplay + 0.1f);
		Assert.Single(HUDRoot.go.GetComponentsInChildren<PlayMakerFSM>());
		Assert.True(SaveLoadManager.isClearStage("Mission02"));
		Assert.False(mSuccess.gameObject.activeSelf);
	}

	[Fact]
	public void WarpOutTakesEveryPlayerUnitOutAndACarrierWaitsForItsFighters()
	{
		Scene("Mission02");
		UnitValue flagship = BattleScene.Spawn(BattleScene.Flagship, new Vector3(-6, -3, 0));
		UnitValue gunship = BattleScene.Spawn(BattleScene.Gunship, new Vector3(-4, -3, 0));
		UnitValue carrier = BattleScene.Spawn(BattleScene.Carrier, new Vector3(0, 3, 0));
		UnitValue raider = BattleScene.Spawn(BattleScene.Raider, new Vector3(5, 3, 0));
		// The raider gets a huge hp so the carrier's fighters stay out fighting it.
		raider.MaxHealthPoint = raider.HealthPoint = 100000;
		FighterControlInfo wing = carrier.FighterControlInfoList[0];
		// Polls up to 1000 steps until the carrier has launched fighters at the raider.
		for (int i = 0; i < 1000 && wing.getLaunchOutFightersCount() == 0; i++)
		{
			Thread.Sleep(1);       // the search runs on a thread started each fixed step
			EngineHost.Step();
		}
		Assert.NotEqual(0, wing.getLaunchOutFightersCount());

		IEnumerator<React.NodeResult> node = ScenarioManager.Instance.warpOut();
		// warpOut is a React node iterator. Its first step reports Continue, and the warps then
		// play out during Run(2).
		Assert.True(node.MoveNext());
		Assert.Equal(React.NodeResult.Continue, node.Current);
		EngineHost.Run(2);

		Assert.True(flagship == null && gunship == null);
		Assert.False(carrier == null);                     // its fighters are still out
		Assert.True(PlayerInfo.Instance.IsWarpOut);
		Assert.Equal(new Vector3(-8, -25, 0), flagship.LobyPosition);   // raid units get a lobby place
		Assert.True(carrier.IsRaid);

		// Killing the raider lets the fighters return, after which the carrier can warp.
		raider.HealthPoint = 0;                            // the fighters fly back and land
		for (int i = 0; i < 2000 && carrier != null; i++)
			EngineHost.Step();
		Assert.Equal(0, wing.getLaunchOutFightersCount());
		// Once the carrier has left, three warp effects exist, and IsWarpOut clears 2.5 s later.
		Assert.Equal(3, WarpEffects());
		EngineHost.Run(2.5f);
		Assert.False(PlayerInfo.Instance.IsWarpOut);
	}

	[Fact]
	public void WarpInAndWarpMovePutTheUnitAtItsPlace()
	{
		Scene("Mission02");
		UnitValue ship = BattleScene.Spawn(BattleScene.Gunship, Vector3.zero);
		EngineHost.Step();

		PlayerInfo.Instance.StartCoroutine(PlayerInfo.Instance.warpIn(ship.transform, new Vector3(5, 5, 0), 0.5f));
		// With a 0.5 s delay the ship is still at the origin at 0.6 s with one effect. By 0.8 s it
		// is at (5,5,0), and its destination matches.
		EngineHost.Run(0.6f);
		Assert.Equal(Vector3.zero, ship.transform.position);
		Assert.Equal(1, WarpEffects());
		EngineHost.Run(0.2f);
		Assert.Equal(new Vector3(5, 5, 0), ship.transform.position);
		Assert.Equal(new Vector3(5, 5, 0), ship.unit.destination.TargetPos);

		PlayerInfo.Instance.StartCoroutine(PlayerInfo.Instance.warpMove(ship.transform, new Vector3(-3, 2, 0)));
		// warpMove parks the ship far off at (1000,1000) and lands it by 0.9 s. The three effects
		// include the one from warpIn.
		EngineHost.Run(0.4f);
		Assert.Equal(new Vector3(1000, 1000, 0), ship.transform.position);     // gone from the field
		EngineHost.Run(0.5f);
		Assert.Equal(new Vector3(-3, 2, 0), ship.transform.position);
		Assert.Equal(new Vector3(-3, 2, 0), ship.unit.destination.TargetPos);
		Assert.Equal(3, WarpEffects());
	}

	[Fact]
	public void ADestroyedUnitRecoversItsHPOverTimeAndWarpsOut()
	{
		Scene("Loby2");
		UnitValue ship = BattleScene.Spawn(BattleScene.Gunship, Vector3.zero);
		EngineHost.Step();
		ship.DestroyRecoverTime = 4;
		ship.CurrentRemainRecoverTime = 4;
		ship.HealthPoint = 0;
		UnitRecover recover = new GameObject("RecoverDock").AddComponent<UnitRecover>();
		recover.RemainTimeLabel = new GameObject("RemainTime").AddComponent<TextMesh>();
		UnitRecover.RecoverWaitUnitList.Clear();
		UnitRecover.addRecoverWaitUnit(ship);

		// The first step, 0.02 s here, only takes the ship from the queue. That leaves 2.48 s of
		// countdown: 4 - 2.48 = 1.52 s remain, hp is max × (1 - 1.52/4), and the label shows the
		// whole second 1.
		EngineHost.Run(2.5f);     // the first step takes it from the queue, the rest count down
		Assert.Empty(UnitRecover.RecoverWaitUnitList);
		Assert.Equal(1.52f, ship.CurrentRemainRecoverTime, 0.001f);
		Assert.Equal(ship.MaxHealthPoint * (1 - 1.52f / 4), ship.HealthPoint, 0.01f);
		Assert.Equal("1", recover.RemainTimeLabel.text);
		Assert.False(ship == null);

		// The remaining 1.52 s run out within 1.8 s, and the ship is gone.
		EngineHost.Run(1.8f);
		Assert.True(ship == null);
	}

	[Fact]
	public void DoNotUseWithMissionHidesItsObjectOnlyInTheListedMissions()
	{
		EngineHost.Reset();
		SceneManager.activeSceneName = "Mission02";
		GameObject template = EngineHost.CreatePrefab("WarpButton");
		template.AddComponent<DoNotUseWithMission>().DoNotUseMissionList.AddRange(new[] { "Mission01", "Mission02" });

		// The copy turns itself off when made in a listed scene. Mission03 is not listed, so its
		// copy stays active.
		Assert.False(UnityEngine.Object.Instantiate(template).activeSelf);
		SceneManager.activeSceneName = "Mission03";
		Assert.True(UnityEngine.Object.Instantiate(template).activeSelf);
	}
}
