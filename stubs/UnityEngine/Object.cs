// A plain stand-in for the Unity engine (part of StarRaid's build; it renders nothing):
// UnityEngine.Object with Unity's null semantics, Instantiate, Destroy and the Find forms.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		// Set once the object is really destroyed: from then on it compares equal to null.
		internal volatile bool mDestroyed;
		internal string mName = "";

		public Object()
		{
		}

		/// <summary>
		/// Reading or setting name on a destroyed object still works in this stub, unlike Unity,
		/// which throws.
		/// </summary>
		public string name
		{
			get
			{
				Component c = this as Component;
				if (c != null && (object)c.mGameObject != null)
					return c.mGameObject.mName;
				return mName;
			}
			set
			{
				Component c = this as Component;
				if (c != null && (object)c.mGameObject != null)
					c.mGameObject.mName = value;
				else
					mName = value;
			}
		}

		public HideFlags hideFlags { get; set; }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if ((object)o == null && other != null)
				return false;
			return this == o;
		}

		public override int GetHashCode()
		{
			return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		static bool IsNull(Object o)
		{
			return (object)o == null || o.mDestroyed;
		}

		public static bool operator ==(Object x, Object y)
		{
			bool xNull = IsNull(x);
			bool yNull = IsNull(y);
			if (xNull || yNull)
				return xNull && yNull;
			return ReferenceEquals(x, y);
		}

		public static bool operator !=(Object x, Object y)
		{
			return !(x == y);
		}

		public static implicit operator bool(Object exists)
		{
			return !IsNull(exists);
		}

		// ---- Instantiate: clones the whole GameObject tree (see EngineHost.Clone).

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)EngineHost.Clone(original, null, null);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)EngineHost.Clone(original, position, rotation);
		}

		// ---- Destroy: takes effect at the end of the frame (after the given delay).

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			EngineHost.ScheduleDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj)
		{
			EngineHost.DestroyNow(obj);
		}

		// The stand-in never unloads a scene by itself (the host decides what loads), so every object
		// already survives a load; only EngineHost.Reset removes it.
		public static void DontDestroyOnLoad(Object target)
		{
		}

		// ---- Find: live (not template), active objects only, as Unity.

		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineHost.FindObjects(type))
				return o;
			return null;
		}

		public static T FindObjectOfType<T>() where T : Object
		{
			return (T)FindObjectOfType(typeof(T));
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> list = new List<T>();
			foreach (Object o in EngineHost.FindObjects(typeof(T)))
				list.Add((T)o);
			return list.ToArray();
		}
	}
}
