/*
 * Covers three things: first-run defaults written to PlayerPrefs and kept on later runs,
 * GameManager reading those prefs when it is instantiated, and the Escape key working through a
 * stack of back steps. The constructor and Dispose give every test empty prefs, English and full
 * volumes, so the tests do not depend on their order. The back-key tests build the scene through
 * Scene and send input through Press. Press sets a key down and advances one engine step, so
 * GameManager.Update sees the key. ExitDialog finds the instantiated exit dialog under the HUD
 * root by its clone name.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Settings kept in PlayerPrefs (PrefInit, GameManager.Awake) and the back key (GameManager.Update).
public class SettingsTests : IDisposable
{
	/// <summary>
	/// Resets the engine and clears prefs and shown toasts before each test, so earlier runs leave
	/// nothing behind.
	/// </summary>
	public SettingsTests()
	{
		EngineHost.Reset();
		PlayerPrefs.DeleteAll();
		AndroidToast.Shown.Clear();
		Localization.language = "English";
	}

	// the next tests start from no prefs, in English, at full volume
	public void Dispose()
	{
		PlayerPrefs.DeleteAll();
		Localization.language = "English";
		// Volumes go back through SoundManager because the GameManager test changes the SFX volume
		// and the prefs test changes the music volume.
		SoundManager.SetVolumeMusic(1f);
		SoundManager.SetVolumeSFX(1f);
	}

	[Fact]
	public void FirstRunWritesTheDefaultsAndLaterRunsKeepTheChoices()
	{
		// A Korean system language shows that the first run stores the device language as the
		// Language default.
		Application.systemLanguage = SystemLanguage.Korean;
		new GameObject("PrefInit").AddComponent<PrefInit>();
		// One step runs PrefInit's startup, so the defaults are written before the asserts read
		// them.
		EngineHost.Step();
		// The fallback of 0 means a 1 can only come from a value PrefInit wrote.
		Assert.Equal(1, PlayerPrefs.GetInt("TurnOnAnalystics", 0));
		Assert.Equal(1, PlayerPrefs.GetInt("TurnOnSpeechBubble", 0));
		Assert.Equal(1f, PlayerPrefs.GetFloat("BGMVolume"));
		Assert.Equal("Korean", PlayerPrefs.GetString("Language"));
		// Tracking starts on the first run because the analytics pref defaults to on.
		Assert.Contains("StartTracking", AndroidGoogleAnalytics.instance.Sent);

		// Each default is replaced with the opposite choice, so the second run must keep these
		// values rather than write the defaults again.
		PlayerPrefs.SetInt("TurnOnAnalystics", 0);
		PlayerPrefs.SetInt("TurnOnSpeechBubble", 0);
		PlayerPrefs.SetFloat("BGMVolume", 0.3f);
		PlayerPrefs.SetString("Language", "English");
		EngineHost.Reset();                                   // the next start of the game
		// The device language is still Korean, so a stored English that survives shows the saved
		// choice wins.
		Application.systemLanguage = SystemLanguage.Korean;
		new GameObject("PrefInit").AddComponent<PrefInit>();
		EngineHost.Step();
		Assert.Equal(0, PlayerPrefs.GetInt("TurnOnAnalystics", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("TurnOnSpeechBubble", 1));
		Assert.Equal("English", PlayerPrefs.GetString("Language"));
		// The stored 0.3 reaches SoundManager, so the saved music volume is applied and not only
		// kept.
		Assert.Equal(0.3f, SoundManager.GetVolumeMusic());
		Assert.DoesNotContain("StartTracking", AndroidGoogleAnalytics.instance.Sent);
	}

	[Fact]
	public void GameManagerTakesTheSettingsFromThePrefsAndSetsTheVolumes()
	{
		// These prefs are the opposite of the static values set below, so the asserts show Awake
		// copied them from the prefs.
		PlayerPrefs.SetInt("TurnOnDamageNumber", 1);
		PlayerPrefs.SetInt("TurnOnSpeechBubble", 0);
		PlayerPrefs.SetString("Language", "Japanese");
		GameObject prefab = EngineHost.CreatePrefab("Managers");
		// SFXVolume is set on the prefab, so the instance carries 0.4 into Awake, which passes it
		// to SoundManager.
		prefab.AddComponent<GameManager>().SFXVolume = 0.4f;
		GameManager.TurnOnDamageNumber = false;
		GameManager.TurnOnSpeechBubble = true;

		// Instantiating the prefab runs Awake, which is where the settings are read.
		GameManager manager = UnityEngine.Object.Instantiate(prefab).GetComponent<GameManager>();
		Assert.True(GameManager.TurnOnDamageNumber);
		Assert.False(GameManager.TurnOnSpeechBubble);
		Assert.Equal("Japanese", Localization.language);
		Assert.Equal(0.4f, SoundManager.GetVolumeSFX());
		Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
		// The MasterVolume setter writes straight through to AudioListener.volume.
		manager.MasterVolume = 0.5f;
		Assert.Equal(0.5f, AudioListener.volume);
	}

	/// <summary>
	/// GameManager checks the active scene name to choose battle or lobby behaviour for Escape, and
	/// dialogs are parented under the HUD root.
	/// </summary>
	static GameManager Scene(string sceneName)
	{
		SceneManager.activeSceneName = sceneName;
		new GameObject("HUDRoot").AddComponent<HUDRoot>();
		GameManager manager = new GameObject("Managers").AddComponent<GameManager>();
		manager.BattleExitDialogPrefab = EngineHost.CreatePrefab("ExitDialog");
		GameObject alert = EngineHost.CreatePrefab("AlertDialog");
		alert.AddComponent<AlertDialog>();
		manager.AlertDialogPrefab = alert;
		return manager;
	}

	static void Press(KeyCode key)
	{
		Input.SetKeyDown(key);
		EngineHost.Step();
	}

	static Transform ExitDialog()
	{
		// Instantiated prefabs are named with "(Clone)", so this finds the exit dialog only after
		// one has been opened.
		return HUDRoot.go.transform.Find("ExitDialog(Clone)");
	}

	[Fact]
	public void EscapeClosesTheNewestBackStepThenOpensTheExitDialogInBattle()
	{
		Scene("Battle");
		GameObject panel = new GameObject("MenuPanel");
		GameObject menuObject = EngineHost.CreatePrefab("Menu");
		menuObject.AddComponent<MenuRoot>().MenuPanel = panel;
		UnityEngine.Object.Instantiate(menuObject);
		Press(KeyCode.Tab);                                   // the menu key opens the menu
		Assert.True(panel.activeSelf);
		// The alert opens after the menu, so it is the newest back step.
		GameManager.showAlert("Not enough resource");
		EngineHost.Step();
		Transform alert = HUDRoot.go.transform.Find("AlertDialog(Clone)");

		// The first Escape closes only the newest step, the alert, and the older menu stays open.
		Press(KeyCode.Escape);
		// A destroyed object compares equal to null only through UnityEngine.Object's == operator,
		// which Assert.Null does not use.
		Assert.True(alert == null);
		Assert.True(panel.activeSelf);
		Press(KeyCode.Escape);
		Assert.False(panel.activeSelf);
		Assert.Null(ExitDialog());
		// Once no back steps are left, Escape in Battle opens the exit dialog.
		Press(KeyCode.Escape);
		Assert.NotNull(ExitDialog());
	}

	[Fact]
	public void AnAlertAndTheMenuClosedByTheirButtonsLeaveNoBackStep()
	{
		Scene("Battle");
		GameObject menuObject = EngineHost.CreatePrefab("Menu");
		menuObject.AddComponent<MenuRoot>();
		UnityEngine.Object.Instantiate(menuObject);
		Press(KeyCode.Tab);
		GameManager.showAlert("Not enough resource");
		EngineHost.Step();
		// Closing through the dialog's and the menu's own close methods must remove their back
		// steps; otherwise the Escape below would close them instead of opening the exit dialog.
		HUDRoot.go.transform.Find("AlertDialog(Clone)").GetComponent<AlertDialog>().close();
		MenuRoot.Instance.close();

		Press(KeyCode.Escape);
		Assert.NotNull(ExitDialog());
	}

	[Fact]
	public void ADestroyedBackStepIsSkipped()
	{
		Scene("Battle");
		GameManager.showAlert("first");
		EngineHost.Step();
		// The first alert is child 0 of the HUD root and the second is child 1.
		Transform first = HUDRoot.go.transform.GetChild(0);
		GameManager.showAlert("second");
		EngineHost.Step();
		HUDRoot.go.transform.GetChild(1).GetComponent<AlertDialog>().close();    // its own button
		// The step lets the second alert's destruction take effect before Escape.
		EngineHost.Step();

		Press(KeyCode.Escape);
		// Escape closes the first alert, which is still open, and does not fall through to the
		// exit dialog.
		Assert.True(first == null);
		Assert.Null(ExitDialog());
	}

	[Fact]
	public void InTheLobbyOnlyASecondEscapeWithinTwoAndAHalfSecondsQuits()
	{
		// Registering the English text lets the toast be compared with a known string.
		Localization.Set("English", "ID_PRESS_BACK_AGAIN", "Press back again to quit");
		Scene("Loby");
		// In the lobby the first Escape shows a toast instead of quitting.
		Press(KeyCode.Escape);
		Assert.Equal(new[] { "Press back again to quit" }, AndroidToast.Shown);
		// 2.6 seconds is past the 2.5 second window, so the next Escape counts as a first press
		// again.
		EngineHost.Run(2.6f);
		Press(KeyCode.Escape);                                // too late: asks again
		Assert.Equal(2, AndroidToast.Shown.Count);
		Assert.False(Application.quitCalled);
		// 2.3 seconds after the second toast is inside the window, so this press quits without
		// another toast.
		EngineHost.Run(2.3f);
		Press(KeyCode.Escape);
		Assert.True(Application.quitCalled);
		Assert.Equal(2, AndroidToast.Shown.Count);
		Assert.Null(ExitDialog());
	}
}
