using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Save data and credits kept in savedata.dat; the upgrade note kept in PlayerPrefs across a restart.
public class SaveLoadTests
{
	public SaveLoadTests()
	{
		EngineHost.Reset();
		FreshDataPath();
	}

	/// <summary>
	/// Null until the first call in this process, so old folders are cleared only once per run.
	/// </summary>
	static string sLast;

	// A fresh persistentDataPath for a test that saves: <temp>/StarRaidSaves/<process id>, emptied for each
	// test; the folders of runs that have ended are removed.
	public static string FreshDataPath()
	{
		string root = Path.Combine(Path.GetTempPath(), "StarRaidSaves");
		if (sLast == null && Directory.Exists(root))
		{
			foreach (string dir in Directory.GetDirectories(root))
			{
				// Folders are named by process id; a folder is kept while some running process
				// still has that id.
				if (!System.Diagnostics.Process.GetProcesses().Any(p => p.Id.ToString() == Path.GetFileName(dir)))
					Directory.Delete(dir, true);
			}
		}
		sLast = Path.Combine(root, Environment.ProcessId.ToString());
		if (Directory.Exists(sLast))
			Directory.Delete(sLast, true);
		// Sets the engine's path and also returns it.
		return Application.persistentDataPath = sLast;
	}

	// A SaveLoadManager loaded as the title scene loads it, offline: the file only.
	public static SaveLoadManager Load()
	{
		SaveLoadManager manager = new GameObject("SaveLoadManager").AddComponent<SaveLoadManager>();
		bool called = false;
		// When offline, the callback runs before LoadSaveData returns; the assert right after
		// depends on that.
		manager.LoadSaveData(() => called = true);
		Assert.True(called);
		return manager;
	}

	[Fact]
	public void CreditsStagesAndPartsSurviveSaveAndLoad()
	{
		Load();
		PlayMakerFSM hud = new GameObject("CreditLabel").AddComponent<PlayMakerFSM>();
		SaveLoadManager.addTechnicalPoint(1000);
		SaveLoadManager.addSherRayn(5);
		SaveLoadManager.AddClearStage("Mission01");
		SaveLoadManager.setParts("PlayerGunship_Engine", "PlayerGunship_Engine_Lv2");
		// AddClearStage and setParts send no HUD events; only credit changes do.
		Assert.Equal(new[] { "TP_UPDATE", "SR_UPDATE" }, hud.ReceivedEvents);
		SaveLoadManager.SaveSaveData();

		// Reset keeps the folder, so savedata.dat is still there to load.
		EngineHost.Reset();      // a restart: the manager loads the file again
		Assert.Equal(0, SaveLoadManager.getTechnicalPoint());
		Load();
		Assert.Equal(1000, SaveLoadManager.getTechnicalPoint());
		Assert.Equal(5, SaveLoadManager.getSherRayn());
		Assert.True(SaveLoadManager.isClearStage("Mission01"));
		Assert.False(SaveLoadManager.isClearStage("Mission02"));
		Assert.Equal("PlayerGunship_Engine_Lv2", SaveLoadManager.getPartsSetInfo("PlayerGunship_Engine"));
		// A key that was never set gives string.Empty, not null.
		Assert.Equal(string.Empty, SaveLoadManager.getPartsSetInfo("PlayerGunship_Laser"));
		// One save gives version 1.
		Assert.Equal(1, SaveLoadManager.Instance.getSaveData().VersionCode);
	}

	[Fact]
	public void ABrokenFileLoadsAsFreshData()
	{
		SaveLoadManager manager = Load();
		SaveLoadManager.addTechnicalPoint(300);
		File.WriteAllText(Path.Combine(Application.persistentDataPath, "savedata.dat"), "not a save");

		manager.LoadSaveData(null);

		Assert.Equal(0, SaveLoadManager.getTechnicalPoint());
		Assert.Empty(manager.getSaveData().ClearMissionList);
	}

	[Fact]
	public void ConsumeLowersTheCreditOfItsKindNeverBelowZero()
	{
		Load();
		PlayMakerFSM hud = new GameObject("CreditLabel").AddComponent<PlayMakerFSM>();
		SaveLoadManager.addTechnicalPoint(300);
		SaveLoadManager.addSherRayn(5);

		SaveLoadManager.consume(MoneyKind.Sherrayn, 2);
		Assert.Equal(3, SaveLoadManager.getSherRayn());
		Assert.Equal(300, SaveLoadManager.getTechnicalPoint());

		SaveLoadManager.consume(MoneyKind.TechnicalPoint, 500);
		// 300 - 500 stops at 0, and the change is still announced.
		Assert.Equal(0, SaveLoadManager.getTechnicalPoint());
		Assert.Equal(new[] { "TP_UPDATE", "SR_UPDATE", "SR_UPDATE", "TP_UPDATE" }, hud.ReceivedEvents);
	}

	// A start on a phone signed in to Google Play: the game's GooglePlayConnect(), then the load.
	static void LoadSignedIn()
	{
		SaveLoadManager manager = new GameObject("SaveLoadManager").AddComponent<SaveLoadManager>();
		manager.GooglePlayConnect();
		bool called = false;
		manager.LoadSaveData(() => called = true);
		Assert.True(called);
	}

	[Fact]
	public void ACloudSaveReachesANewStartAndANewerLocalSaveIsKeptOverIt()
	{
		LoadSignedIn();                     // no cloud copy yet: the game makes one
		SaveLoadManager.addTechnicalPoint(100);
		SaveLoadManager.AddClearStage("Mission03");
		SaveLoadManager.setParts("PlayerGunship_Engine", "PlayerGunship_Engine_Lv2");
		SaveLoadManager.SaveSaveData();     // the file and the cloud, both at version 1

		EngineHost.Reset();                 // a new start with an empty folder loads the cloud copy
		// An empty folder leaves the cloud copy as the only source.
		FreshDataPath();
		LoadSignedIn();
		Assert.Equal(100, SaveLoadManager.getTechnicalPoint());
		Assert.True(SaveLoadManager.isClearStage("Mission03"));
		Assert.Equal("PlayerGunship_Engine_Lv2", SaveLoadManager.getPartsSetInfo("PlayerGunship_Engine"));

		EngineHost.Reset();                 // offline, two local saves: version 2 against the cloud's 1
		Load();
		// The local data here lacks Mission03, so its absence at the end shows that the local save
		// won.
		SaveLoadManager.addTechnicalPoint(20);
		SaveLoadManager.SaveSaveData();
		SaveLoadManager.SaveSaveData();
		EngineHost.Reset();
		LoadSignedIn();
		Assert.Equal(20, SaveLoadManager.getTechnicalPoint());
		Assert.False(SaveLoadManager.isClearStage("Mission03"));
	}

	[Fact]
	public void AnOfflineLoadCompletesOnceThoughALaterSaveReachesTheCloud()
	{
		SaveLoadManager manager = new GameObject("SaveLoadManager").AddComponent<SaveLoadManager>();
		int completed = 0;
		manager.LoadSaveData(() => completed++);
		manager.GooglePlayConnect();        // signed in later, in the same run
		SaveLoadManager.SaveSaveData();
		// A late sign-in and further saves must not call the completion again.
		SaveLoadManager.SaveSaveData();
		Assert.Equal(1, completed);
	}

	[Fact]
	public void UpgradeNoteKeepsItsListInPlayerPrefsAcrossARestart()
	{
		UpgradeNote note = new GameObject("UpgradeNote").AddComponent<UpgradeNote>();
		note.addUpgrade("LaserMk2");
		Assert.True(UpgradeNote.isUpgradeDone("LaserMk2"));
		Assert.False(UpgradeNote.isUpgradeDone("ShieldMk2"));

		EngineHost.Reset();      // prefs are read again from their file
		Assert.False(UpgradeNote.isUpgradeDone("LaserMk2"));
		new GameObject("UpgradeNote").AddComponent<UpgradeNote>();

		Assert.True(UpgradeNote.isUpgradeDone("LaserMk2"));
		Assert.False(UpgradeNote.isUpgradeDone("ShieldMk2"));
	}
}
