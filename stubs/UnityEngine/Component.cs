// A plain stand-in for the Unity engine (part of StarRaid's build; it renders nothing):
// Component, Behaviour and MonoBehaviour. The lifecycle messages (Awake, OnEnable, Start, FixedUpdate,
// Update, OnDisable, OnDestroy) are called by name by EngineHost, as Unity does.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject mGameObject;

		public GameObject gameObject
		{
			get { return mGameObject; }
		}

		public Transform transform
		{
			get { return (object)mGameObject == null ? null : mGameObject.mTransform; }
		}

		public T GetComponent<T>()
		{
			return mGameObject.GetComponent<T>();
		}

		public T[] GetComponents<T>()
		{
			return mGameObject.GetComponents<T>();
		}

		public T GetComponentInChildren<T>()
		{
			return mGameObject.GetComponentInChildren<T>();
		}

		public T[] GetComponentsInChildren<T>()
		{
			return mGameObject.GetComponentsInChildren<T>();
		}

		// This object or the nearest parent holding one; active objects only, as in Unity.
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; (object)t != null; t = t.mParent)
			{
				if (!t.mGameObject.activeInHierarchy)
					continue;
				T found = t.mGameObject.GetComponent<T>();
				if (found != null)
					return found;
			}
			return default(T);
		}
	}

	public class Behaviour : Component
	{
		internal bool mEnabled = true;

		public bool enabled
		{
			get { return mEnabled; }
			set
			{
				if (mEnabled == value)
					return;
				mEnabled = value;
				EngineHost.Refresh(this);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by EngineHost.
		internal bool mAwoken;
		internal bool mOnEnableCalled;
		internal bool mStarted;

		// Runs the routine at once up to its first yield; EngineHost resumes it on later steps.
		// It stops when this component is destroyed or its object deactivated.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return EngineHost.StartCoroutine(this, routine);
		}

		public void StopAllCoroutines()
		{
			EngineHost.StopCoroutines(this);
		}
	}

	// What StartCoroutine returns; a coroutine may also yield it to wait for its end.
	public sealed class Coroutine
	{
		internal MonoBehaviour mOwner;
		internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
		internal int mWaitKind;
		internal double mWaitUntil;
		internal Coroutine mWaitFor;
		internal long mWaitSetPhase;
		internal bool mDone;

		internal Coroutine()
		{
		}
	}

	public sealed class WaitForSeconds
	{
		internal readonly float mSeconds;

		public WaitForSeconds(float seconds)
		{
			mSeconds = seconds;
		}
	}

	public sealed class WaitForFixedUpdate
	{
		public WaitForFixedUpdate()
		{
		}
	}
}
