// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// Application (paths, platform, language, Quit) and PlayerPrefs kept in a file under persistentDataPath.
// Host members (stand-in only): setters of Application.persistentDataPath/dataPath/platform/systemLanguage,
// Application.quitCalled. PlayerPrefs are written to the file on every change and read again from it
// after EngineHost.Reset (a restart) or when persistentDataPath changes.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	/// <summary>
	/// Unity defines many more platforms; only these two exist here, with Unity's numbers.
	/// </summary>
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11
	}

	/// <summary>
	/// Only two of Unity's languages exist here, with Unity's numbers.
	/// </summary>
	public enum SystemLanguage
	{
		English = 10,
		Korean = 23
	}

	public static class Application
	{
		static string sRoot;
		static string sPersistentDataPath;
		static string sDataPath;

		// A fresh folder per process: <temp>/StarRaid-<pid>-<random>/files and .../Data
		static string Root
		{
			get {
				if (sRoot == null)
					sRoot = Path.Combine(Path.GetTempPath(), "StarRaid-" + Environment.ProcessId + "-" + Guid.NewGuid().ToString("N").Substring(0, 8));
				return sRoot;
			}
		}

		public static string persistentDataPath
		{
			get {
				if (sPersistentDataPath == null)
					sPersistentDataPath = Path.Combine(Root, "files");
				Directory.CreateDirectory(sPersistentDataPath);
				return sPersistentDataPath;
			}
			set { sPersistentDataPath = value; }
		}

		public static string dataPath
		{
			get {
				if (sDataPath == null)
					sDataPath = Path.Combine(Root, "Data");
				Directory.CreateDirectory(sDataPath);
				return sDataPath;
			}
			set { sDataPath = value; }
		}

		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

		// Stand-in only: Quit was called since the last EngineHost.Reset.
		public static bool quitCalled { get; private set; }

		public static void Quit() { quitCalled = true; }

		internal static void Reset()
		{
			quitCalled = false;
			platform = RuntimePlatform.Android;
			systemLanguage = SystemLanguage.English;
		}
	}

	public static class PlayerPrefs
	{
		const string FileName = "PlayerPrefs.txt";
		static readonly Dictionary<string, object> sPrefs = new Dictionary<string, object>();
		static string sLoadedFrom;

		static Dictionary<string, object> Prefs
		{
			get {
				string path = Path.Combine(Application.persistentDataPath, FileName);
				if (sLoadedFrom != path) {
					sPrefs.Clear();
					if (File.Exists(path)) {
						foreach (string line in File.ReadAllLines(path, Encoding.UTF8)) {
							string[] cells = line.Split('\t');
							if (cells.Length != 3)
								continue;
							string key = Uri.UnescapeDataString(cells[1]);
							string text = Uri.UnescapeDataString(cells[2]);
							if (cells[0] == "i")
								sPrefs[key] = int.Parse(text, CultureInfo.InvariantCulture);
							else if (cells[0] == "f")
								sPrefs[key] = float.Parse(text, CultureInfo.InvariantCulture);
							else
								sPrefs[key] = text;
						}
					}
					sLoadedFrom = path;
				}
				return sPrefs;
			}
		}

		static void Write()
		{
			var text = new StringBuilder();
			foreach (var pair in sPrefs) {
				string kind = pair.Value is int ? "i" : pair.Value is float ? "f" : "s";
				string value = pair.Value is float f ? f.ToString("R", CultureInfo.InvariantCulture)
					: Convert.ToString(pair.Value, CultureInfo.InvariantCulture);
				text.Append(kind).Append('\t').Append(Uri.EscapeDataString(pair.Key)).Append('\t')
					.Append(Uri.EscapeDataString(value)).Append('\n');
			}
			File.WriteAllText(sLoadedFrom, text.ToString(), Encoding.UTF8);
		}

		static void Set(string key, object value)
		{
			Prefs[key] = value;
			Write();
		}

		public static bool HasKey(string key) { return Prefs.ContainsKey(key); }

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key, int defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is int i ? i : defaultValue;
		}

		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is float f ? f : defaultValue;
		}

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object value;
			return Prefs.TryGetValue(key, out value) && value is string s ? s : defaultValue;
		}

		// Also handy for the host: starts from empty prefs.
		public static void DeleteAll()
		{
			Prefs.Clear();
			Write();
		}

		// After a reset the prefs are read again from the file, as after a restart.
		internal static void Reset() { sLoadedFrom = null; }
	}
}
