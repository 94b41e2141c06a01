/*
 * Keeps one persistent SaveData for the game, stored locally as a BinaryFormatter file under
 * Application.persistentDataPath and copied to a Google Play saved-games snapshot. LoadSaveData
 * reads the local file first and, when connected, lists the available snapshots, then loads the
 * one titled SaveDataName or creates it. A cloud copy replaces the local one when its VersionCode
 * is at least as large, and SaveToFile raises VersionCode on every write, so that counter decides
 * which copy wins. Static accessors read and change currency, equipped parts and cleared stages on
 * Instance, and broadcast PlayMaker events when currency changes. Snapshot payloads are
 * BinaryFormatter bytes, Deflate-compressed, Base64-encoded and prefixed "STARRAID"; reading
 * accepts that form or plain Base64 and resolves only the types listed in SaveDataBinder.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

using LitJson;
using System.Runtime.Serialization.Formatters.Binary;

using System.IO;



using Unity.IO.Compression;

/// <summary>
/// Lives on a GameObject kept across scene loads; the static members reach the data only through
/// Instance, so they return defaults or do nothing while no manager exists.
/// </summary>
public class SaveLoadManager : MonoBehaviour
{
    /// <summary>
    /// Joined to Application.persistentDataPath with "/" by both SaveToFile and LoadFromFile, so
    /// the two always use the same path.
    /// </summary>
    const string SaveDataFileName = "savedata.dat";

    public static SaveLoadManager Instance = null;
    /// <summary>
    /// Callback given to LoadSaveData, held while the asynchronous snapshot calls run;
    /// LoadSaveDataResultCallback invokes it and then clears it, so one load fires it at most once.
    /// </summary>
    private Action DownloadSaveResultT;

    public string SavedTime = string.Empty;

    public string PlayerName = "Player01";

    /// <summary>
    /// Snapshot title used both to find the cloud save among the listed saves and to create or
    /// overwrite it.
    /// </summary>
    private const string SaveDataName = "StarRaid_SaveData";
    /// <summary>
    /// In-memory save shared by every accessor; LoadFromFile, getSaveData or a snapshot handler
    /// fills it, and the static methods change it in place without saving.
    /// </summary>
    private SaveData mSaveData;
    /// <summary>
    /// Scene name stored and returned by SetEnteranceSceneName and GetEnteranceSceneName; it starts
    /// as "Loby2".
    /// </summary>
    public string Enterance = "Loby2";

    void Awake()
    {
        // A manager created by a later scene load destroys itself at once, so Instance keeps
        // pointing at the first manager and the data it already holds.
        if (Instance != null)
        {
            DestroyImmediate(gameObject);
            return;
        }

        Instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void testConnect()
    {
        // Runs a full load with no callback, so the only effect is on mSaveData.
        LoadSaveData(null);
    }


    public void testTPAdd()
    {
        if (this.mSaveData == null)
        {
            this.mSaveData = new SaveData();
        }
        // Changes memory only; nothing is written until a save runs.
        this.mSaveData.TechnicalPoint += 1001;
    }
        

    public void testRemovePartsSet()
    {
        this.mSaveData.PartsSetInfo.Clear();
        // Writes the emptied dictionary to the local file only, and SaveToFile also raises
        // VersionCode.
        SaveToFile();
    }
    public void testRemoveClearData()
    {
        this.mSaveData.ClearMissionList.Clear();
        SaveToFile();
    }

    public void testSaveSaveData()
    {
        SaveSaveData();
    }

    public void testDeleteAllSaveData()
    {
        // Subscribed before the listing is requested so the result is not missed; the handler
        // removes itself when it runs.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += testDeleteAllSaveDataCallBack;
        /* ロードした表示されているすべてのセーブデータをロード */
        SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();

    }

    private void testDeleteAllSaveDataCallBack(GooglePlayResult res)
    {
        // Unsubscribing first makes the handler react to this one listing only.
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= testDeleteAllSaveDataCallBack;

        if (res.IsSucceeded)
        {
            foreach (GP_SnapshotMeta meta in SA_Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves)
            {
                // Deletes every listed snapshot by its title, not only the one named SaveDataName.
                SA_Singleton<GooglePlaySavedGamesManager>.Instance.DeleteSpanshotByName(meta.Title);
            }
        }
    }

    public void testWrongDataSave()
    {
        // The same timestamp text becomes both description and payload, so a later load of this
        // snapshot fails Base64 decoding and DeserializeFromString returns a new SaveData.
        string dateTimeString = "Modified data at: " + System.DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        // The result handler runs LoadSaveDataResultCallback, which removes this subscription
        // again.
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;

        int width = 5;
        int height = 5;
        Texture2D gameSavePreview = new Texture2D(width, height, TextureFormat.RGB24, false);
        gameSavePreview.Apply();
        /* Snapshotにwrong_dataを上書き */
        SA_Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(SaveDataName, dateTimeString, gameSavePreview, dateTimeString, 0);
    }


    public void testShowSavedGamesUI()
    {
        int maxNumberOfSavedGamesToShow = 5;//5つのセーブデータを表示？
        SA_Singleton<GooglePlaySavedGamesManager>.Instance.ShowSavedGamesUI("StarRaid", maxNumberOfSavedGamesToShow, true, true);


    }
    public void GooglePlayConnect()
    {
        // The three connection handlers do nothing; LoadSaveDataResultCallback unsubscribes them.
        GooglePlayConnection.ActionPlayerConnected += OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected += OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived += OnConnectionResult;

        // 未接続なら接続する
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            // Connect is requested only when not already connected.
            SA_Singleton<GooglePlayConnection>.Instance.Connect();
        }
    }

    public void LoadSaveData(Action resultCallback)
    {
        // The local file is read before any cloud step, so mSaveData is set even when the cloud
        // part is skipped or fails, and a cloud copy may replace it afterwards.
        this.LoadFromFile();

        this.DownloadSaveResultT = resultCallback;

        // Offline: the callback runs synchronously before returning and no snapshot handler is
        // subscribed.
        if (GooglePlayConnection.State != GPConnectionState.STATE_CONNECTED)
        {
            if (resultCallback != null)
            {
                resultCallback();
            }
            this.DownloadSaveResultT = null;
            return;
        }



        // Handlers are subscribed before the listing request; ActionAvailableGameSavesLoaded then
        // loads the named snapshot, creates it or gives up, and each branch ends, once its event
        // arrives, in LoadSaveDataResultCallback.
        GooglePlaySavedGamesManager.ActionNewGameSaveRequest += ActionNewGameSaveRequest;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded += ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded += ActionAvailableGameSavesLoaded;
        SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadAvailableSavedGames();
    }

    /// <summary>
    /// Same merge rule as ActionGameSaveLoaded, but from a raw payload string; an empty string
    /// leaves mSaveData as it is and only finishes the load.
    /// </summary>
    private void loadResultIOS(string result)
    {
        if (result.Length > 0)
        {
            SaveData cloudData = DeserializeFromString(result);

            // Ties go to the cloud: local 7 and cloud 7 take the cloud copy, local 8 and cloud 7
            // keep the local one.
            if (this.mSaveData == null)
            {
                this.mSaveData = cloudData;
            }
            else if (this.mSaveData.VersionCode <= cloudData.VersionCode)
            {
                this.mSaveData = cloudData;
            }
        }

        LoadSaveDataResultCallback();
    }

    private void LoadSaveDataResultCallback()
    {
        // Removes the connection handlers and the snapshot handlers added by LoadSaveData and
        // ActionNewGameSaveRequest; ActionAvailableGameSavesLoaded removes itself in its own
        // handler.
        GooglePlayConnection.ActionPlayerConnected -= OnPlayerConnected;
        GooglePlayConnection.ActionPlayerDisconnected -= OnPlayerDisconnected;
        GooglePlayConnection.ActionConnectionResultReceived -= OnConnectionResult;

        GooglePlaySavedGamesManager.ActionNewGameSaveRequest -= ActionNewGameSaveRequest;
        GooglePlaySavedGamesManager.ActionGameSaveLoaded -= ActionGameSaveLoaded;
        GooglePlaySavedGamesManager.ActionConflict -= ActionConflict;
        GooglePlaySavedGamesManager.ActionGameSaveResult -= ActionGameSaveResult;
        
        if (this.DownloadSaveResultT != null)
        {
            this.DownloadSaveResultT();
        }
        this.DownloadSaveResultT = null;

    }

    /// <summary>
    /// Writes the local file (raising VersionCode) and, when connected, uploads the same data as a
    /// snapshot; the upload result runs LoadSaveDataResultCallback, which also fires any load
    /// callback still pending.
    /// </summary>
    public static void SaveSaveData()
    {
        if (SaveLoadManager.Instance == null)
        {
            return;
        }

        Instance.SaveToFile();
        
        // The cloud copy is skipped when offline, so only the local file holds this save.
        if (GooglePlayConnection.State == GPConnectionState.STATE_CONNECTED)
        {
            SaveLoadManager.Instance.ActionNewGameSaveRequest();
        }
    }

    private void OnPlayerDisconnected()
    {
    }

    private void OnPlayerConnected()
    {
    }

    /// <summary>
    /// Handles the listing requested by LoadSaveData and unsubscribes itself first, so it reacts to
    /// that one listing only.
    /// </summary>
    private void ActionAvailableGameSavesLoaded(GooglePlayResult res)
    {
        GooglePlaySavedGamesManager.ActionAvailableGameSavesLoaded -= ActionAvailableGameSavesLoaded;

        if (res.IsSucceeded)
        {
            /* ロードした表示されているセーブデータを全部見る */
            foreach (GP_SnapshotMeta meta in SA_Singleton<GooglePlaySavedGamesManager>.Instance.AvailableGameSaves)
            {
                // The first snapshot whose title matches SaveDataName exactly is loaded and the
                // scan ends; ActionGameSaveLoaded continues from there.
                if (meta.Title.CompareTo(SaveLoadManager.SaveDataName) == 0)
                {
                    SA_Singleton<GooglePlaySavedGamesManager>.Instance.LoadSpanshotByName(SaveDataName);
                    return;
                }
            }
            // 見つからなかったので新規作成
            ActionNewGameSaveRequest();
        }
        else
        {
            // Listing failed: the load finishes with the local data read in LoadSaveData.
            LoadSaveDataResultCallback();
        }
    }

    private void OnConnectionResult(GooglePlayConnectionResult result)
    {
    }

    /// <summary>
    /// Uploads mSaveData, creating an empty one if needed, as snapshot SaveDataName with a
    /// timestamp description and a blank 20x10 preview. It handles new-save requests and is the
    /// cloud half of SaveSaveData; when no cloud save exists yet, the new snapshot starts from the
    /// local data.
    /// </summary>
    private void ActionNewGameSaveRequest()
    {
        string dateTimeString = "Modified data at: " + DateTime.Now.ToString("MM/dd/yyyy H:mm:ss");

        // Both are removed in LoadSaveDataResultCallback once the save result arrives.
        GooglePlaySavedGamesManager.ActionGameSaveResult += ActionGameSaveResult;
        GooglePlaySavedGamesManager.ActionConflict += ActionConflict;


        int width = 20;
        int height = 10;
        Texture2D gameSavePreview = new Texture2D(width, height, TextureFormat.RGB24, false);
        gameSavePreview.Apply();

        if (this.mSaveData == null)
        {
            this.mSaveData = new SaveData();
        }

        // Payload is "STARRAID" followed by Base64 of the Deflate-compressed BinaryFormatter
        // bytes; DeserializeFromString reads it back.
        string dataString = SaveLoadManager.SerializeToString(this.mSaveData);

        SA_Singleton<GooglePlaySavedGamesManager>.Instance.CreateNewSnapshot(SaveDataName, dateTimeString, gameSavePreview, dataString, 0);
    }

    private void ActionGameSaveLoaded(GP_SpanshotLoadResult result)
    {
        if (result.IsSucceeded)
        {

            // An unreadable payload yields a new SaveData instead of an exception, and that object
            // is then compared by VersionCode like any other cloud copy.
            SaveData cloudData = DeserializeFromString(result.Snapshot.stringData);

            if (this.mSaveData == null)
            {
                this.mSaveData = cloudData;
            }
            else if (this.mSaveData.VersionCode <= cloudData.VersionCode)
            {
                this.mSaveData = cloudData;
            }
        }

        // Runs whether or not the load succeeded, so the caller's callback always fires once this
        // event arrives.
        LoadSaveDataResultCallback();
    }

    private void ActionGameSaveResult(GP_SpanshotLoadResult result)
    {
        LoadSaveDataResultCallback();
    }


    /// <summary>
    /// Conflicts are resolved by modification time, not by VersionCode.
    /// </summary>
    private void ActionConflict(GP_SnapshotConflict result)
    {

        GP_Snapshot snapshot = result.Snapshot;
        GP_Snapshot Conflict = result.ConflictingSnapshot;

        GP_Snapshot latest = snapshot;

        // The conflicting snapshot wins only if it is strictly newer; on equal timestamps
        // result.Snapshot is kept.
        if (snapshot.meta.LastModifiedTimestamp < Conflict.meta.LastModifiedTimestamp)
        {
            latest = Conflict;
        }

        result.Resolve(latest);

    }

    //--------------------------------------------------------------------------
    public SaveData getSaveData()
    {
        // Lazily creates an empty SaveData, so callers of this method never get null;
        // getTechnicalPoint and getSherRayn read through here.
        if (this.mSaveData == null)
        {
            this.mSaveData = new SaveData();
        }

        return this.mSaveData;
    }

    /// <summary>
    /// Returns 0 when no manager exists.
    /// </summary>
    public static int getTechnicalPoint()
    {
        if (Instance != null)
        {
            return Instance.getSaveData().TechnicalPoint;
        }
        else
        {
            return 0;
        }
    }

    public static int getSherRayn()
    {
        if (Instance != null)
        {
            return Instance.getSaveData().SherRayn;
        }
        else
        {
            return 0;
        }
    }

    public static void consumeSherRayn(int amount)
    {
        if (Instance == null)
        {
            return;
        }

        // Subtracts, then clamps at 0: SherRayn 50 with amount 80 gives -30, which is stored as 0.
        Instance.mSaveData.SherRayn -= amount;
        if (Instance.mSaveData.SherRayn < 0)
        {
            Instance.mSaveData.SherRayn = 0;
        }

        // Broadcast to all PlayMaker FSMs so any that listen for SR_UPDATE can refresh; nothing is
        // saved here.
        PlayMakerFSM.BroadcastEvent("SR_UPDATE");
    }

    public static void consumeTechnicalPoint(int amount)
    {
        if (Instance == null)
        {
            return;
        }
        // Same clamp as consumeSherRayn: TechnicalPoint 10 with amount 25 ends at 0, followed by a
        // TP_UPDATE broadcast.
        Instance.mSaveData.TechnicalPoint -= amount;
        if (Instance.mSaveData.TechnicalPoint < 0)
        {
            Instance.mSaveData.TechnicalPoint = 0;
        }

        PlayMakerFSM.BroadcastEvent("TP_UPDATE");
    }

    public static void addSherRayn(int amount)
    {
        if (Instance == null)
        {
            return;
        }

        // No clamp or upper bound here, unlike the consume methods.
        Instance.mSaveData.SherRayn += amount;
        PlayMakerFSM.BroadcastEvent("SR_UPDATE");
    }

    public static void addTechnicalPoint(int amount)
    {
        if (Instance == null)
        {
            return;
        }
        Instance.mSaveData.TechnicalPoint += amount;
        PlayMakerFSM.BroadcastEvent("TP_UPDATE");
    }

    /// <summary>
    /// Routes to the matching consume method; kinds other than Sherrayn and TechnicalPoint are
    /// ignored.
    /// </summary>
    public static void consume(MoneyKind kind, int value)
    {
        if (Instance == null)
        {
            return;
        }

        switch (kind)
        {
            case MoneyKind.Sherrayn:
                SaveLoadManager.consumeSherRayn(value);
                break;
            case MoneyKind.TechnicalPoint:
                SaveLoadManager.consumeTechnicalPoint(value);
                break;
            default:
                break;
        }
    }

    public static void setParts(string parent, string child)  //各艦種に対しどのステータスパーツを選択しているか
    {
        if (Instance == null)
        {
            return;
        }

        if (Instance.mSaveData.PartsSetInfo == null)
        {
            Instance.mSaveData.PartsSetInfo = new Dictionary<string, string>();
        }

        // The indexer adds or replaces, so a later call for the same parent overwrites the earlier
        // choice.
        Instance.mSaveData.PartsSetInfo[parent] = child;
    }

    /// <summary>
    /// An empty string means either no manager or no entry for parent.
    /// </summary>
    public static string getPartsSetInfo(string parent)
    {
        if (Instance == null)
        {
            return string.Empty;
        }

        if (Instance.mSaveData.PartsSetInfo == null)
        {
            Instance.mSaveData.PartsSetInfo = new Dictionary<string, string>();
        }

        if (Instance.mSaveData.PartsSetInfo.ContainsKey(parent))
        {
            return Instance.mSaveData.PartsSetInfo[parent];
        }
        else
        {
            return string.Empty;
        }
    }

    public void SetEnteranceSceneName(string sceneName)
    {
        Enterance = sceneName;
    }


    public string GetEnteranceSceneName()
    {
        return Enterance;
    }


    /// <summary>
    /// Returns false when no manager exists; otherwise it tests membership in ClearMissionList,
    /// creating an empty list first if it is missing.
    /// </summary>
    public static bool isClearStage(string stageName)
    {
        if (Instance == null)
        {
            return false;
        }

        if (Instance.mSaveData.ClearMissionList == null)
        {
            Instance.mSaveData.ClearMissionList = new List<string>();
        }

        return Instance.mSaveData.ClearMissionList.Contains(stageName);
    }

    public static void AddClearStage(string stageName)
    {
        if (Instance == null)
        {
            return;
        }

        if (Instance.mSaveData.ClearMissionList == null)
        {
            Instance.mSaveData.ClearMissionList = new List<string>();
        }

        // No duplicate check, so clearing a stage twice stores its name twice; isClearStage only
        // tests membership, so its answer is the same.
        Instance.mSaveData.ClearMissionList.Add(stageName);
    }
    /// <summary>
    /// Writes a JSON array with one object per element through WriteObject; an empty list gives an
    /// empty array.
    /// </summary>
    public static string makeJsonStringFromObjectArray<T>(List<T> objectList)
    {
        StringBuilder s = new StringBuilder();
        JsonWriter writer = new JsonWriter(s);

        writer.WriteArrayStart();

        foreach (T obj in objectList)
        {
            WriteObject(writer, obj);
        }

        writer.WriteArrayEnd();

        return s.ToString();
    }
    /// <summary>
    /// Jsonのデータからオブジェクトリストを生成する
    /// </summary>
    public static List<T> makeObjectListFromJsonString<T>(string jsonString)
    {
        // Expects a top-level JSON array; each element becomes a new T built with its
        // parameterless constructor and filled by ReadObject.
        List<T> objectList = new List<T>();

        JsonData jsonData = JsonMapper.ToObject(jsonString);

        for (int i = 0; i < jsonData.Count; i++)
        {
            T data = Activator.CreateInstance<T>();
            ReadObject(jsonData[i], data);
            objectList.Add(data);
        }

        return objectList;
    }

    /// <summary>
    /// リフレクションを使ってオブジェクトから Json データを生成する
    /// </summary>
    private static void WriteObject(JsonWriter writer, object obj)
    {
        // Only public fields whose type name is String, Vector3, Single, Boolean or FleetBunch are
        // written; fields of other types are left out of the JSON.
        writer.WriteObjectStart();

        FieldInfo[] infos = obj.GetType().GetFields();
        foreach (FieldInfo info in infos)
        {
            switch (info.FieldType.Name)
            {
                case "String":
                    WriteData(writer, info.Name, (string)info.GetValue(obj));
                    break;
                case "Vector3":
                    WriteData(writer, info.Name, (Vector3)info.GetValue(obj));
                    break;
                // No float overload of WriteData exists, so the float goes to the double overload.
                case "Single":
                    WriteData(writer, info.Name, (float)info.GetValue(obj));
                    break;
                case "Boolean":
                    WriteData(writer, info.Name, (bool)info.GetValue(obj));
                    break;
                // FleetBunch is cast to int, so its numeric value is written.
                case "FleetBunch":
                    WriteData(writer, info.Name, (int)info.GetValue(obj));
                    break;
            }
        }

        writer.WriteObjectEnd();
    }

    /// <summary>
    /// リフレクションを使って Json データからオブジェクトに値を設定する
    /// </summary>
    public static void ReadObject(JsonData jsonData, object obj)
    {
        FieldInfo[] infos = obj.GetType().GetFields(); // オブジェクトからフィールド情報を読み取る
        foreach (FieldInfo info in infos)
        {
            switch (info.FieldType.Name)
            {
                case "String":
                    info.SetValue(obj, (string)jsonData[info.Name]);
                    break;
                case "Vector3":
                    info.SetValue(obj, ReadVector3(jsonData, info.Name));
                    break;
                case "Single":
                    try
                    {
                        info.SetValue(obj, (float)(double)jsonData[info.Name]);
                    }
                    catch (KeyNotFoundException)
                    {
                    }

                    break;
                case "Boolean":
                    info.SetValue(obj, (bool)jsonData[info.Name]);
                    break;
                case "FleetBunch":
                    info.SetValue(obj, (int)jsonData[info.Name]);
                    break;
            }
        }
    }

    /// <summary>
    /// Expects a three-element array as WriteData writes for Vector3; any other length gives
    /// Vector3.zero.
    /// </summary>
    private static Vector3 ReadVector3(JsonData jsonData, string propertyName)
    {
        if (jsonData[propertyName].Count == 3)
        {
            return new Vector3((float)(double)jsonData[propertyName][0], (float)(double)jsonData[propertyName][1], (float)(double)jsonData[propertyName][2]);
        }
        else
        {
            return Vector3.zero;
        }
    }

    /// <summary>
    /// Returns an empty list when the property has no elements or is not an array; pairs with the
    /// List overload of WriteData.
    /// </summary>
    private static List<string> ReadStringList(JsonData jsonData, string propertyName)
    {
        if (jsonData[propertyName].Count < 1 || !jsonData[propertyName].IsArray)
        {
            return new List<string>();
        }

        List<string> stringList = new List<string>();

        for (int i = 0; i < jsonData[propertyName].Count; i++)
        {
            stringList.Add((string)jsonData[propertyName][i]);
        }

        return stringList;
    }

    /// <summary>
    /// JsonData から Quaternion を生成
    /// </summary>
    private static Quaternion ReadQuaternion(JsonData jsonData, string propertyName)
    {
        if (jsonData[propertyName].Count == 4)
        {
            return new Quaternion((float)(double)jsonData[propertyName][0], (float)(double)jsonData[propertyName][1], (float)(double)jsonData[propertyName][2], (float)(double)jsonData[propertyName][3]);
        }
        else
        {
            return Quaternion.identity;
        }
    }

    private static void WriteQuaternion(JsonWriter writer, string propertyName, Quaternion value)
    {
        writer.WritePropertyName(propertyName);
        writer.WriteArrayStart();
        writer.Write(value.x);
        writer.Write(value.y);
        writer.Write(value.z);
        writer.Write(value.w);
        writer.WriteArrayEnd();
    }

    // Vector3
    private static void WriteData(JsonWriter writer, string propertyName, Vector3 value)
    {
        writer.WritePropertyName(propertyName);
        writer.WriteArrayStart();
        writer.Write(value.x);
        writer.Write(value.y);
        writer.Write(value.z);
        writer.WriteArrayEnd();
    }

    // string
    private static void WriteData(JsonWriter writer, string propertyName, string value)
    {
        writer.WritePropertyName(propertyName);
        writer.Write(value);
    }

    // int
    private static void WriteData(JsonWriter writer, string propertyName, int value)
    {
        writer.WritePropertyName(propertyName);
        writer.Write(value);
    }

    // double
    private static void WriteData(JsonWriter writer, string propertyName, double value)
    {
        writer.WritePropertyName(propertyName);
        writer.Write(value);
    }

    /// <summary>
    /// An empty list is written as an empty array.
    /// </summary>
    private static void WriteData(JsonWriter writer, string propertyName, List<string> stringList)
    {
        writer.WritePropertyName(propertyName);
        writer.WriteArrayStart();

        foreach (var item in stringList)
        {
            writer.Write(item);
        }

        writer.WriteArrayEnd();
    }

    // bool
    private static void WriteData(JsonWriter writer, string propertyName, bool value)
    {
        writer.WritePropertyName(propertyName);
        writer.Write(value);
    }

    /// <summary>
    /// Builds a path for filename in a directory derived from the platform's data path; SaveToFile
    /// and LoadFromFile build their own path instead.
    /// </summary>
    public string pathForDocumentsFile(string filename)
    {
        if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            // Drops the last five characters of dataPath, then everything from the last '/' on,
            // and appends Documents/filename.
            string path = Application.dataPath.Substring(0, Application.dataPath.Length - 5);
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(Path.Combine(path, "Documents"), filename);
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            // Uses the parent directory of persistentDataPath.
            string path = Application.persistentDataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
        else
        {
            // Uses the parent directory of dataPath.
            string path = Application.dataPath;
            path = path.Substring(0, path.LastIndexOf('/'));
            return Path.Combine(path, filename);
        }
    }

    //セーブ
    public void SaveToFile()
    {
        BinaryFormatter bf = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/" + SaveDataFileName);

        // Raised before serializing, so the written copy carries the new number, and
        // SaveSaveData's upload afterwards carries it too: a save loaded at 7 is written as 8.
        mSaveData.VersionCode++;
        bf.Serialize(file, this.mSaveData);
        file.Close();
    }

    //ロード
    public void LoadFromFile()
    {
        if (File.Exists(Application.persistentDataPath + "/" + SaveDataFileName))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/" + SaveDataFileName, FileMode.Open);
            try
            {
                this.mSaveData = (SaveData)bf.Deserialize(file);
            }
            catch (System.Exception)
            {
                this.mSaveData = new SaveData();
            }
            file.Close();
        }
        else
        {
            this.mSaveData = new SaveData();
        }
    }

    /// <summary>
    /// Accepts two forms: "STARRAID" plus Base64 of Deflate-compressed bytes, as SerializeToString
    /// writes, or plain Base64 of uncompressed BinaryFormatter bytes. Any failure returns a new
    /// SaveData.
    /// </summary>
    private static SaveData DeserializeFromString(string settings)
    {
        if (settings.StartsWith("STARRAID"))
        {
            // 8 is the length of the "STARRAID" prefix.
            string str = settings.Remove(0, 8);
            try
            {
                byte[] data = System.Convert.FromBase64String(str);
                using (System.IO.Stream output = BytesDeCompress(data))
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    // Types outside SaveDataBinder's list throw during deserialization, and the
                    // catch below turns that into a new SaveData.
                    bf.Binder = new SaveDataBinder();
                    output.Seek(0, System.IO.SeekOrigin.Begin);
                    return (SaveData)bf.Deserialize(output);
                }
            }
            catch (System.Exception)
            {
                return new SaveData();
            }
        }

        // Strings without the prefix are taken as uncompressed Base64.
        try
        {
            byte[] data = Convert.FromBase64String(settings);

            using (var stream = new MemoryStream(data))
            {
                BinaryFormatter bf = new BinaryFormatter();
                bf.Binder = new SaveDataBinder();
                stream.Seek(0, System.IO.SeekOrigin.Begin);
                return (SaveData)bf.Deserialize(stream);
            }
        }
        catch (System.Exception)
        {
            return new SaveData();
        }
    }

    private static string SerializeToString<TData>(TData settings)
    {
        using (var stream = new MemoryStream())
        {
            BinaryFormatter bf = new BinaryFormatter();
            bf.Serialize(stream, settings);
            stream.Flush();
            stream.Position = 0;
         
           // The prefix lets DeserializeFromString tell this compressed form from plain Base64.
           return "STARRAID" + System.Convert.ToBase64String(BytesCompress(stream.ToArray()));
        }
    }



    /// <summary>
    /// Deflates the whole array in one write and returns the compressed bytes.
    /// </summary>
    public static byte[] BytesCompress(byte[] compressByte)
    {

        byte[] ret = null;
        using (MemoryStream outputStream = new MemoryStream())
        {
            using (DeflateStream zip = new DeflateStream(outputStream, CompressionMode.Compress))
            {
                zip.Write(compressByte, 0, compressByte.Length);
                zip.Flush();
                zip.Close();
            }
            // outputStream is read only after zip is closed, so the complete compressed output is
            // in it.
            ret = outputStream.ToArray();
        }
        return ret;
    }


    /// <summary>
    /// Inflates into a new MemoryStream, reading in 32768-byte chunks until Read returns 0, and
    /// returns it positioned at 0; the caller disposes it, as DeserializeFromString does with
    /// using.
    /// </summary>
    public static System.IO.Stream BytesDeCompress(byte[] compressedBytes)
    {
        MemoryStream inputStream = new MemoryStream(compressedBytes);
        MemoryStream outputStream = null;

        using (DeflateStream unZip = new DeflateStream(inputStream, CompressionMode.Decompress, true))
        {
            byte[] tmp = new byte[32768];
            outputStream = new MemoryStream();
            while (true)
            {
                int size = unZip.Read(tmp, 0, tmp.Length);
                if (size <= 0)
                {
                    break;
                }

                outputStream.Write(tmp, 0, size);
            }
            outputStream.Flush();
            outputStream.Seek(0, System.IO.SeekOrigin.Begin);

            unZip.Flush();
            unZip.Close();
        }

        return outputStream;
    }

    // クラウドのデータから作るのは SaveData とそのメンバーの型だけ
    private class SaveDataBinder : System.Runtime.Serialization.SerializationBinder
    {
        /// <summary>
        /// SaveData, its string list and dictionary, the dictionary's pairs and a string equality
        /// comparer are the only types accepted.
        /// </summary>
        static readonly Type[] AllowedTypes = { typeof(SaveData), typeof(List<string>), typeof(Dictionary<string, string>),
            typeof(KeyValuePair<string, string>), Type.GetType("System.Collections.Generic.GenericEqualityComparer`1[[System.String]]") };

        public override Type BindToType(string assemblyName, string typeName)
        {
            // The name is resolved without throwing; anything unresolved or missing from
            // AllowedTypes raises SerializationException.
            Type type = Type.GetType(typeName + ", " + assemblyName, false);
            if (type == null || Array.IndexOf(AllowedTypes, type) < 0)
            {
                throw new System.Runtime.Serialization.SerializationException("Not save data: " + typeName);
            }
            return type;
        }
    }
}
