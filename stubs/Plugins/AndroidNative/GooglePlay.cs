// Stands in for Stan's Android Native plug-in: the Google Play Games connection and saved games
// (GooglePlayConnection, GPConnectionState, GooglePlaySavedGamesManager, GP_Snapshot*, GooglePlayResult,
// GooglePlayConnectionResult). Google Play is never reached: the connection never becomes
// STATE_CONNECTED, so the game keeps its saves local; saved-game requests answer at once with a failure.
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

	public static GPConnectionState State
	{
		get { return GPConnectionState.STATE_DISCONNECTED; }
	}

	// there is no Google Play here: the connection is never made
	public void Connect()
	{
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

	public string stringData { get; private set; }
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

	private readonly List<GP_SnapshotMeta> _availableGameSaves = new List<GP_SnapshotMeta>();

	public List<GP_SnapshotMeta> AvailableGameSaves { get { return _availableGameSaves; } }

	public void LoadAvailableSavedGames()
	{
		ActionAvailableGameSavesLoaded(new GooglePlayResult(false));
	}

	public void LoadSpanshotByName(string name)
	{
		ActionGameSaveLoaded(new GP_SpanshotLoadResult(false, null));
	}

	public void CreateNewSnapshot(string name, string description, Texture2D coverImage, string spanshotData, long PlayedTime)
	{
		ActionGameSaveResult(new GP_SpanshotLoadResult(false, null));
	}

	public void DeleteSpanshotByName(string name)
	{
	}

	public void ShowSavedGamesUI(string title, int maxNumberOfSavedGamesToShow, bool allowAddButton, bool allowDelete)
	{
	}
}
