// Stands in for Stan's Android Native plug-in: the Google Play Games connection and saved games
// (GooglePlayConnection, GPConnectionState, GooglePlaySavedGamesManager, GP_Snapshot*, GooglePlayResult,
// GooglePlayConnectionResult). Google Play is never reached. Sign-in is a plain stand-in: Connect() makes
// the state STATE_CONNECTED at once, until EngineHost.Reset (a new start is offline until the game calls
// Connect() again). The saved games are a small working replacement: snapshots (title, data string,
// modified time) kept in memory for the life of the process, answered at once; there are no conflicts.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum GPConnectionState
{
	STATE_CONNECTED,
	STATE_DISCONNECTED
}

public class GooglePlayConnectionResult
{
}

public class GooglePlayResult
{
	private bool _isSucceeded;

	public GooglePlayResult(bool isSucceeded)
	{
		_isSucceeded = isSucceeded;
	}

	public bool IsSucceeded { get { return _isSucceeded; } }
}

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static Action ActionPlayerConnected = delegate { };
	public static Action ActionPlayerDisconnected = delegate { };
	public static Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

	// the connected instance; destroyed, and so disconnected, by EngineHost.Reset
	private static GooglePlayConnection _connected;

	public static GPConnectionState State
	{
		get { return _connected != null ? GPConnectionState.STATE_CONNECTED : GPConnectionState.STATE_DISCONNECTED; }
	}

	// there is no Google Play here: every sign-in succeeds at once
	public void Connect()
	{
		_connected = this;
		ActionConnectionResultReceived(new GooglePlayConnectionResult());
		ActionPlayerConnected();
	}
}

public class GP_SnapshotMeta
{
	public string Title;
	public long LastModifiedTimestamp;
}

public class GP_Snapshot
{
	public GP_SnapshotMeta meta = new GP_SnapshotMeta();

	public string stringData { get; internal set; }
}

public class GP_SpanshotLoadResult : GooglePlayResult
{
	private GP_Snapshot _snapshot;

	public GP_SpanshotLoadResult(bool isSucceeded, GP_Snapshot snapshot) : base(isSucceeded)
	{
		_snapshot = snapshot;
	}

	public GP_Snapshot Snapshot { get { return _snapshot; } }
}

// made only by a conflict between cloud saves, which never happens here
public class GP_SnapshotConflict
{
	public GP_Snapshot Snapshot { get; private set; }
	public GP_Snapshot ConflictingSnapshot { get; private set; }

	public void Resolve(GP_Snapshot snapshot)
	{
	}
}

public class GooglePlaySavedGamesManager : SA_Singleton<GooglePlaySavedGamesManager>
{
	public static Action<GooglePlayResult> ActionAvailableGameSavesLoaded = delegate { };
	public static Action<GP_SpanshotLoadResult> ActionGameSaveLoaded = delegate { };
	public static Action<GP_SpanshotLoadResult> ActionGameSaveResult = delegate { };
	public static Action<GP_SnapshotConflict> ActionConflict = delegate { };
	public static Action ActionNewGameSaveRequest = delegate { };

	// the cloud's snapshots by title; they outlive EngineHost.Reset
	private static readonly Dictionary<string, GP_Snapshot> _snapshots = new Dictionary<string, GP_Snapshot>();

	private readonly List<GP_SnapshotMeta> _availableGameSaves = new List<GP_SnapshotMeta>();

	public List<GP_SnapshotMeta> AvailableGameSaves { get { return _availableGameSaves; } }

	public void LoadAvailableSavedGames()
	{
		_availableGameSaves.Clear();
		foreach (GP_Snapshot snapshot in _snapshots.Values)
		{
			_availableGameSaves.Add(snapshot.meta);
		}
		ActionAvailableGameSavesLoaded(new GooglePlayResult(true));
	}

	public void LoadSpanshotByName(string name)
	{
		GP_Snapshot snapshot;
		bool found = _snapshots.TryGetValue(name, out snapshot);
		ActionGameSaveLoaded(new GP_SpanshotLoadResult(found, snapshot));
	}

	/// <summary>
	/// description, coverImage and PlayedTime are dropped; only the title, the data and a fresh
	/// timestamp are kept.
	/// </summary>
	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string spanshotData, long PlayedTime)
	{
		GP_Snapshot snapshot = new GP_Snapshot();
		snapshot.meta.Title = name;
		snapshot.meta.LastModifiedTimestamp = DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
		snapshot.stringData = spanshotData;
		_snapshots[name] = snapshot;
		ActionGameSaveResult(new GP_SpanshotLoadResult(true, snapshot));
	}

	public void DeleteSpanshotByName(string name)
	{
		_snapshots.Remove(name);
	}

	/// <summary>
	/// Opens no screen and raises no event, unlike the plug-in, which shows Google Play's
	/// saved-games screen.
	/// </summary>
	public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
	{
	}
}
