// A plain stand-in for the Unity engine (part of StarRaid's build; it renders nothing):
// GameObject, holding its Transform and components; activation drives the lifecycle.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal Transform mTransform;
		internal bool mActiveSelf = true;
		// Set on the root of a prefab template (EngineHost.CreatePrefab): its tree takes part in no frame.
		internal bool mTemplate;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			mName = name;
			mTransform = new Transform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
			EngineHost.Register(this);
		}

		public string tag { get; set; } = "Untagged";

		public int layer { get; set; }

		public Transform transform
		{
			get { return mTransform; }
		}

		public bool activeSelf
		{
			get { return mActiveSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = mTransform; (object)t != null; t = t.mParent)
					if (!t.mGameObject.mActiveSelf)
						return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (mActiveSelf == value)
				return;
			mActiveSelf = value;
			EngineHost.RefreshTree(this);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)EngineHost.AddComponent(this, typeof(T));
		}

		public T GetComponent<T>()
		{
			lock (EngineHost.sLock)
			{
				foreach (Component c in mComponents)
					if (c is T)
						return (T)(object)c;
			}
			return default(T);
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			AddComponents(list);
			return list.ToArray();
		}

		internal void AddComponents<T>(List<T> list)
		{
			lock (EngineHost.sLock)
			{
				foreach (Component c in mComponents)
					if (c is T)
						list.Add((T)(object)c);
			}
		}

		// Only objects active in the hierarchy are searched, as in Unity.
		public T GetComponentInChildren<T>()
		{
			if (!activeInHierarchy)
				return default(T);
			T found = GetComponent<T>();
			if (found != null)
				return found;
			foreach (Transform child in mTransform.ChildrenSnapshot())
			{
				found = child.mGameObject.GetComponentInChildren<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}

		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			CollectInChildren(list);
			return list.ToArray();
		}

		internal void CollectInChildren<T>(List<T> list)
		{
			if (!activeInHierarchy)
				return;
			AddComponents(list);
			foreach (Transform child in mTransform.ChildrenSnapshot())
				child.mGameObject.CollectInChildren(list);
		}

		// Calls the named method (private ones too) on every MonoBehaviour of this object.
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool received = false;
			foreach (Component c in GetComponents<MonoBehaviour>())
				if (!c.mDestroyed && EngineHost.CallMessage(c, methodName, value))
					received = true;
			if (!received && options == SendMessageOptions.RequireReceiver)
				Console.Error.WriteLine("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// The first active, live object of that name ("a/b" walks down from a root named a).
		public static GameObject Find(string name)
		{
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject go in EngineHost.LiveObjects())
			{
				if (go.mName != path[0] || !go.activeInHierarchy)
					continue;
				if (path.Length == 1)
					return go;
				if ((object)go.mTransform.mParent != null)
					continue;
				Transform t = go.mTransform.Find(string.Join("/", path, 1, path.Length - 1));
				if ((object)t != null && t.gameObject.activeInHierarchy)
					return t.gameObject;
			}
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in EngineHost.LiveObjects())
				if (go.tag == tag && go.activeInHierarchy)
					list.Add(go);
			return list.ToArray();
		}
	}
}
