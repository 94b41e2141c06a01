// A plain stand-in for the Unity engine (part of StarRaid's build; renders nothing, plays no sound):
// Resources.Load finds what the host registered (EngineHost.RegisterResource); SceneManager keeps the
// active scene's name and records the name LoadScene asked for; the host decides what loads.
// Host members (stand-in only): SceneManager.activeSceneName { get; set; }, SceneManager.requestedSceneName.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> sAssets = new Dictionary<string, Object>();

		public static Object Load(string path)
		{
			Object asset;
			if (path != null && sAssets.TryGetValue(path, out asset) && asset != null)
				return asset;
			return null;
		}

		// A prefab registered as a GameObject also gives its components (Load<Transform>).
		public static T Load<T>(string path) where T : Object
		{
			Object asset = Load(path);
			if (asset is T found)
				return found;
			GameObject go = asset as GameObject;
			if (go != null && typeof(Component).IsAssignableFrom(typeof(T)))
				return go.GetComponent<T>();
			return null;
		}

		internal static void Register(string path, Object asset) { sAssets[path] = asset; }

		internal static void Reset() { sAssets.Clear(); }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		readonly string mName;

		internal Scene(string name) { mName = name; }

		public string name { get { return mName ?? ""; } }
	}

	public static class SceneManager
	{
		// Stand-in only: the name of the scene the host has loaded.
		public static string activeSceneName { get; set; } = "";

		// Stand-in only: the last name LoadScene was asked for (null when none since the last reset).
		public static string requestedSceneName { get; private set; }

		public static Scene GetActiveScene() { return new Scene(activeSceneName); }

		public static void LoadScene(string sceneName) { requestedSceneName = sceneName; }

		internal static void Reset()
		{
			activeSceneName = "";
			requestedSceneName = null;
		}
	}
}
