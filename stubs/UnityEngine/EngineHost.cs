// A plain stand-in for the Unity engine (part of StarRaid's build; it renders nothing):
// EngineHost, the stand-in-only entry point for the host (a test or the example program). It keeps the
// one static world: the objects, the component lifecycle called by name, coroutines, the frame loop,
// deferred destruction and Instantiate's cloning.
//
// For the host: EngineHost.Reset() first in every test. Objects made with new GameObject(..) are live:
// AddComponent runs Awake and OnEnable at once (on an active object), Start comes at the next Step, in
// the order the components were added. A prefab is EngineHost.CreatePrefab(name): parent its children
// to it (child.transform.parent = prefab.transform) before adding their components, so nothing of it
// runs; Instantiate(prefab) then gives the live copy. Step(n) runs n frames of 0.02 s (FixedUpdate, Update,
// coroutines, then OnPostRender on the behaviours of each enabled camera's object); Run(seconds)
// the frames of that time. A destroyed object compares equal to null after the frame's end.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class EngineHost
	{
		// Guards the object registry and the child/component lists (game threads read them).
		internal static readonly object sLock = new object();

		static readonly List<GameObject> sObjects = new List<GameObject>();
		static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> sPendingDestroy = new List<KeyValuePair<Object, double>>();
		static long sSteps;
		static long sPhase;
		static long sStepPhase;
		static long sFixedCoroutinePhase;

		const BindingFlags AllInstance = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		// ================= host API

		// Destroys every object at once (no callbacks run), stops every coroutine, sets time to 0 and
		// clears the rest of the engine (input, resources, prefs cache, scene).
		public static void Reset()
		{
			lock (sLock)
			{
				foreach (GameObject go in sObjects)
				{
					go.mDestroyed = true;
					foreach (Component c in go.mComponents)
						c.mDestroyed = true;
				}
				sObjects.Clear();
				sBehaviours.Clear();
				foreach (Coroutine co in sCoroutines)
					co.mDone = true;
				sCoroutines.Clear();
				sPendingDestroy.Clear();
				sSteps = 0;
				Time.sTime = 0;
			}
			// The rest of the engine: input, screen, scene, resources, quit flag, listener volume, GL/Gizmos,
			// shaders; the prefs are read again from their file (a restart). Application's paths are kept.
			Input.Reset();
			Screen.Reset();
			Application.Reset();
			PlayerPrefs.Reset();
			Resources.Reset();
			SceneManagement.SceneManager.Reset();
			AudioListener.Reset();
			GL.Reset();
			Gizmos.Reset();
			Shader.Reset();
		}

		// Runs fixedSteps frames of 0.02 s each.
		public static void Step(int fixedSteps = 1)
		{
			for (int i = 0; i < fixedSteps; i++)
				StepOnce();
		}

		public static void Run(float seconds)
		{
			// Time moves in whole 0.02 s steps, unlike Unity's varying frame time. Run(0.05) runs
			// 2 steps (0.04 s), because 2.5 rounds to even.
			Step((int)Math.Round(seconds / Time.Step));
		}

		// A template: it and whatever is added under it take part in no frame, run no Awake and are
		// found by no Find*; Instantiate of it gives a live object.
		public static GameObject CreatePrefab(string name)
		{
			GameObject go = new GameObject(name);
			go.mTemplate = true;
			return go;
		}

		// What Resources.Load(path) finds.
		public static void RegisterResource(string path, Object asset)
		{
			Resources.Register(path, asset);
		}

		// ================= frame loop

		static void StepOnce()
		{
			// Every frame here has exactly one FixedUpdate pass and one Update pass. Unity runs
			// FixedUpdate zero or more times per frame.
			sSteps++;
			Time.sTime = sSteps * 0.02;
			sStepPhase = ++sPhase;
			RunStarts();
			foreach (MonoBehaviour mb in Snapshot())
				if (IsRunning(mb) && mb.mStarted)
					Call(mb, "FixedUpdate");
			sFixedCoroutinePhase = ++sPhase;
			ResumeCoroutines(true);
			sPhase++;
			RunStarts();
			sPhase++;
			foreach (MonoBehaviour mb in Snapshot())
				if (IsRunning(mb) && mb.mStarted)
					Call(mb, "Update");
			sPhase++;
			ResumeCoroutines(false);
			foreach (MonoBehaviour mb in Snapshot())
				if (IsRunning(mb) && mb.mStarted && mb.GetComponent<Camera>() is Camera camera && camera.enabled)
					Call(mb, "OnPostRender");
			// Keys pressed down and touches last one step.
			Input.EndFrame();
			RunPendingDestroys();
		}

		static List<MonoBehaviour> Snapshot()
		{
			lock (sLock)
				return new List<MonoBehaviour>(sBehaviours);
		}

		// Enabled, on a live object active in the hierarchy, not destroyed.
		static bool IsRunning(MonoBehaviour mb)
		{
			return !mb.mDestroyed && mb.mEnabled && mb.mAwoken && IsLiveActive(mb.mGameObject);
		}

		static bool IsLiveActive(GameObject go)
		{
			return (object)go != null && !go.mDestroyed && !IsTemplate(go) && go.activeInHierarchy;
		}

		internal static bool IsTemplate(GameObject go)
		{
			return go.mTransform.root.mGameObject.mTemplate;
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in Snapshot())
			{
				if (mb.mStarted || !IsRunning(mb))
					continue;
				mb.mStarted = true;
				IEnumerator routine = Call(mb, "Start") as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine);
			}
		}

		static void RunPendingDestroys()
		{
			List<Object> due = new List<Object>();
			lock (sLock)
			{
				for (int i = 0; i < sPendingDestroy.Count; i++)
				{
					if (sPendingDestroy[i].Value <= Time.sTime + 1e-6)
					{
						due.Add(sPendingDestroy[i].Key);
						sPendingDestroy.RemoveAt(i);
						i--;
					}
				}
			}
			foreach (Object o in due)
				DestroyNow(o);
		}

		// ================= registry and lifecycle

		internal static void Register(GameObject go)
		{
			lock (sLock)
				sObjects.Add(go);
		}

		// Live objects (not templates, not destroyed), in creation order.
		internal static List<GameObject> LiveObjects()
		{
			List<GameObject> list;
			lock (sLock)
				list = new List<GameObject>(sObjects);
			list.RemoveAll(go => go.mDestroyed || IsTemplate(go));
			return list;
		}

		// Components (or GameObjects) of that type on live objects active in the hierarchy.
		internal static List<Object> FindObjects(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in LiveObjects())
			{
				if (!go.activeInHierarchy)
					continue;
				if (type.IsInstanceOfType(go))
					found.Add(go);
				lock (sLock)
				{
					foreach (Component c in go.mComponents)
						if (type.IsInstanceOfType(c))
							found.Add(c);
				}
			}
			return found;
		}

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (go.mDestroyed)
				throw new InvalidOperationException("AddComponent on a destroyed GameObject");
			Component c = CreateComponent(go, type);
			FillNullFields(c, 0);
			Refresh(c);
			return c;
		}

		// Creates the component (and, first, the ones its [RequireComponent] asks for) without lifecycle.
		static Component CreateComponent(GameObject go, Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
				throw new ArgumentException("A GameObject has its Transform already");
			foreach (RequireComponent req in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				// Only the first type of each [RequireComponent] is added here. Unity adds all the
				// types the attribute names.
				Type need = req.m_Type0;
				if (need != null && FindComponent(go, need) == null)
					AddComponent(go, need);
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			lock (sLock)
			{
				go.mComponents.Add(c);
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
					sBehaviours.Add(mb);
			}
			return c;
		}

		static Component FindComponent(GameObject go, Type type)
		{
			lock (sLock)
			{
				foreach (Component c in go.mComponents)
					if (type.IsInstanceOfType(c))
						return c;
			}
			return null;
		}

		// Brings a component's lifecycle in line with its object's state: Awake when first on a live
		// active object, then OnEnable/OnDisable as it becomes enabled or not; coroutines stop when the
		// object is no longer active.
		internal static void Refresh(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb == null || mb.mDestroyed)
				return;
			bool active = IsLiveActive(mb.mGameObject);
			if (active && !mb.mAwoken)
			{
				mb.mAwoken = true;
				Call(mb, "Awake");
				if (mb.mDestroyed)
					return;
				active = IsLiveActive(mb.mGameObject);
			}
			bool enable = active && mb.mEnabled && mb.mAwoken;
			if (enable != mb.mOnEnableCalled)
			{
				mb.mOnEnableCalled = enable;
				Call(mb, enable ? "OnEnable" : "OnDisable");
			}
			if (!active)
				StopCoroutines(mb);
		}

		// Refresh for every component of the object and its children (after SetActive or a new parent).
		internal static void RefreshTree(GameObject go)
		{
			foreach (GameObject g in Tree(go))
			{
				List<Component> comps;
				lock (sLock)
					comps = new List<Component>(g.mComponents);
				foreach (Component c in comps)
					Refresh(c);
			}
		}

		static List<GameObject> Tree(GameObject go)
		{
			List<GameObject> list = new List<GameObject>();
			AddTree(go, list);
			return list;
		}

		static void AddTree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform child in go.mTransform.ChildrenSnapshot())
				AddTree(child.mGameObject, list);
		}

		// ================= destruction

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			if ((object)obj == null || obj.mDestroyed)
				return;
			lock (sLock)
				sPendingDestroy.Add(new KeyValuePair<Object, double>(obj, Time.sTime + delay));
		}

		internal static void DestroyNow(Object obj)
		{
			if ((object)obj == null || obj.mDestroyed)
				return;
			GameObject go = obj as GameObject;
			if ((object)go != null)
			{
				DestroyGameObject(go);
				return;
			}
			Component c = obj as Component;
			if ((object)c == null)
			{
				obj.mDestroyed = true;
				return;
			}
			if (c is Transform)
			{
				Console.Error.WriteLine("Destroying the transform component is not allowed (" + c.name + ")");
				return;
			}
			DestroyComponent(c);
			lock (sLock)
				c.mGameObject.mComponents.Remove(c);
		}

		static void DestroyGameObject(GameObject go)
		{
			List<GameObject> tree = Tree(go);
			foreach (GameObject g in tree)
			{
				List<Component> comps;
				lock (sLock)
					comps = new List<Component>(g.mComponents);
				foreach (Component c in comps)
					DestroyComponent(c);
			}
			lock (sLock)
			{
				Transform parent = go.mTransform.mParent;
				if ((object)parent != null)
					parent.mChildren.Remove(go.mTransform);
				foreach (GameObject g in tree)
				{
					g.mDestroyed = true;
					sObjects.Remove(g);
				}
			}
		}

		// OnDisable (when enabled) and OnDestroy (when awoken); then the component counts as null.
		static void DestroyComponent(Component c)
		{
			if (c.mDestroyed)
				return;
			MonoBehaviour mb = c as MonoBehaviour;
			if ((object)mb != null)
			{
				if (mb.mOnEnableCalled)
				{
					mb.mOnEnableCalled = false;
					Call(mb, "OnDisable");
				}
				if (mb.mAwoken)
					Call(mb, "OnDestroy");
				StopCoroutines(mb);
				lock (sLock)
					sBehaviours.Remove(mb);
			}
			c.mDestroyed = true;
		}

		// ================= messages by name

		static readonly ConcurrentDictionary<(Type, string), MethodInfo> sMessages = new ConcurrentDictionary<(Type, string), MethodInfo>();

		// The parameterless instance method of that name, private ones and base classes' too.
		static MethodInfo FindMessage(Type type, string name)
		{
			return sMessages.GetOrAdd((type, name), key =>
			{
				for (Type t = key.Item1; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					MethodInfo m = t.GetMethod(key.Item2, AllInstance | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
					if (m != null)
						return m;
				}
				return null;
			});
		}

		// Calls a lifecycle message; an exception is printed (as Unity's console) and the frame goes on.
		static object Call(MonoBehaviour mb, string message)
		{
			MethodInfo m = FindMessage(mb.GetType(), message);
			if (m == null)
				return null;
			return Invoke(m, mb, null);
		}

		static object Invoke(MethodInfo m, object target, object[] args)
		{
			try
			{
				return m.Invoke(target, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e, target, m.Name);
			}
			catch (Exception e)
			{
				Report(e, target, m.Name);
			}
			return null;
		}

		static void Report(Exception e, object target, string where)
		{
			List<string> lines = new List<string>();
			foreach (string line in (e.StackTrace ?? "").Split('\n'))
				if (!line.Contains("System.Reflection.") && !line.Contains("InvokeStub_"))
					lines.Add(line.TrimEnd());
			Console.Error.WriteLine(e.GetType().Name + " in " + target.GetType().Name + "." + where + ": " + e.Message + "\n" + string.Join("\n", lines));
		}

		// SendMessage: the method of that name taking the value (or nothing); true when one was called.
		internal static bool CallMessage(Component c, string name, object value)
		{
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(AllInstance | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name)
						continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0)
					{
						Invoke(m, c, null);
						return true;
					}
					if (ps.Length == 1 && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
					{
						Invoke(m, c, new object[] { value });
						return true;
					}
				}
			}
			return false;
		}

		// ================= coroutines

		const int WaitNull = 0, WaitFixed = 1, WaitSeconds = 2, WaitCoroutine = 3;

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null)
			{
				Console.Error.WriteLine("StartCoroutine: routine is null (" + owner.name + ")");
				return null;
			}
			if (owner.mDestroyed || !IsLiveActive(owner.mGameObject))
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine();
			co.mOwner = owner;
			co.mStack.Push(routine);
			lock (sLock)
				sCoroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			lock (sLock)
			{
				for (int i = sCoroutines.Count - 1; i >= 0; i--)
				{
					if ((object)sCoroutines[i].mOwner == (object)mb)
					{
						sCoroutines[i].mDone = true;
						sCoroutines.RemoveAt(i);
					}
				}
			}
		}

		static void ResumeCoroutines(bool fixedPhase)
		{
			List<Coroutine> list;
			lock (sLock)
				list = new List<Coroutine>(sCoroutines);
			foreach (Coroutine co in list)
			{
				if (co.mDone)
					continue;
				bool due;
				if (fixedPhase)
					due = co.mWaitKind == WaitFixed && co.mWaitSetPhase < sFixedCoroutinePhase;
				else if (co.mWaitKind == WaitNull)
					due = co.mWaitSetPhase < sStepPhase;
				else if (co.mWaitKind == WaitSeconds)
					due = co.mWaitSetPhase < sStepPhase && Time.sTime + 1e-6 >= co.mWaitUntil;
				else if (co.mWaitKind == WaitCoroutine)
					due = co.mWaitSetPhase < sStepPhase && co.mWaitFor.mDone;
				else
					due = false;
				if (due)
					Advance(co);
			}
		}

		// Runs the coroutine up to its next yield; a yielded IEnumerator runs nested at once.
		static void Advance(Coroutine co)
		{
			while (!co.mDone)
			{
				IEnumerator top = co.mStack.Peek();
				bool more;
				try
				{
					more = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e, co.mOwner, "coroutine " + top.GetType().Name);
					Finish(co);
					return;
				}
				if (co.mDone)
					return;
				if (!more)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0)
					{
						Finish(co);
						return;
					}
					continue;
				}
				object y = top.Current;
				IEnumerator nested = y as IEnumerator;
				if (nested != null)
				{
					co.mStack.Push(nested);
					continue;
				}
				// Any value other than WaitForSeconds, WaitForFixedUpdate or a Coroutine waits one
				// frame, as null does, whatever Unity makes of it.
				co.mWaitSetPhase = sPhase;
				WaitForSeconds seconds = y as WaitForSeconds;
				Coroutine other = y as Coroutine;
				if (seconds != null)
				{
					co.mWaitKind = WaitSeconds;
					co.mWaitUntil = Time.sTime + seconds.mSeconds;
				}
				else if (y is WaitForFixedUpdate)
					co.mWaitKind = WaitFixed;
				else if (other != null)
				{
					co.mWaitKind = WaitCoroutine;
					co.mWaitFor = other;
				}
				else
					co.mWaitKind = WaitNull;
				return;
			}
		}

		static void Finish(Coroutine co)
		{
			co.mDone = true;
			lock (sLock)
				sCoroutines.Remove(co);
		}

		// ================= Instantiate

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if ((object)original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcRoot = original as GameObject;
			Component srcComponent = original as Component;
			if ((object)srcRoot == null && (object)srcComponent != null)
				srcRoot = srcComponent.mGameObject;
			// Unity also clones other Objects, such as assets; here they throw ArgumentException.
			if ((object)srcRoot == null)
				throw new ArgumentException("Instantiate: only GameObjects and components are cloned here");

			// 1. the new objects and components, nothing run yet
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			List<Component> sources = new List<Component>();
			GameObject root = CloneObject(srcRoot, null, map, sources);
			root.mName = srcRoot.mName + "(Clone)";
			if (position.HasValue)
				root.mTransform.mLocalPosition = position.Value;
			if (rotation.HasValue)
				root.mTransform.mLocalRotation = rotation.Value;

			// 2. serialized fields, with references into the tree pointed at the clones
			foreach (Component src in sources)
				CopyFields(src, map[src], src.GetType(), map);

			// 3. the lifecycle: Awake and OnEnable now, Start before the next step
			RefreshTree(root);
			return map[original];
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<Object, Object> map, List<Component> sources)
		{
			GameObject go = new GameObject(src.mName);
			go.tag = src.tag;
			go.layer = src.layer;
			go.mActiveSelf = src.mActiveSelf;
			go.hideFlags = src.hideFlags;
			Transform t = go.mTransform;
			t.mLocalPosition = src.mTransform.mLocalPosition;
			t.mLocalRotation = src.mTransform.mLocalRotation;
			t.mLocalScale = src.mTransform.mLocalScale;
			if ((object)parent != null)
			{
				t.mParent = parent;
				parent.mChildren.Add(t);
			}
			map[src] = go;
			map[src.mTransform] = t;
			List<Component> comps;
			lock (sLock)
				comps = new List<Component>(src.mComponents);
			foreach (Component c in comps)
			{
				if (c is Transform)
					continue;
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.mGameObject = go;
				Behaviour b = copy as Behaviour;
				if ((object)b != null)
					b.mEnabled = ((Behaviour)c).mEnabled;
				lock (sLock)
				{
					go.mComponents.Add(copy);
					MonoBehaviour mb = copy as MonoBehaviour;
					if (mb != null)
						sBehaviours.Add(mb);
				}
				map[c] = copy;
				sources.Add(c);
			}
			foreach (Transform child in src.mTransform.ChildrenSnapshot())
				CloneObject(child.mGameObject, t, map, sources);
			return go;
		}

		// ================= serialization rules (as Unity's serializer, for Instantiate)

		const int MaxDepth = 7;

		static readonly ConcurrentDictionary<Type, FieldInfo[]> sFields = new ConcurrentDictionary<Type, FieldInfo[]>();

		// The serialized fields of a type: public or [SerializeField], not static, readonly or
		// [NonSerialized]; on the engine's own component types (this assembly) every field is, as their
		// values live in the engine's native data. The engine's base bookkeeping is not among them.
		static FieldInfo[] SerializedFields(Type type)
		{
			return sFields.GetOrAdd(type, key =>
			{
				List<FieldInfo> list = new List<FieldInfo>();
				for (Type t = key; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour)
					&& t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				{
					bool engineType = t.Assembly == typeof(Object).Assembly;
					foreach (FieldInfo f in t.GetFields(AllInstance | BindingFlags.DeclaredOnly))
					{
						if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false))
							continue;
						if (!f.IsPublic && !engineType && !f.IsDefined(typeof(SerializeField), false))
							continue;
						if (!IsSerializable(f.FieldType))
							continue;
						list.Add(f);
					}
				}
				return list.ToArray();
			});
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly)
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(t.GetGenericArguments()[0]);
			return IsPlainSerializable(t);
		}

		// A [Serializable] class or struct of the game or a plug-in (not a system collection).
		static bool IsPlainSerializable(Type t)
		{
			return !t.IsInterface && !t.IsGenericTypeDefinition && t.Assembly != typeof(object).Assembly
				&& t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t)
				&& !typeof(Object).IsAssignableFrom(t);
		}

		static void CopyFields(object src, object dst, Type type, Dictionary<Object, Object> map, int depth = 0)
		{
			foreach (FieldInfo f in SerializedFields(type))
				f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
		}

		static object CopyValue(object value, Type declared, Dictionary<Object, Object> map, int depth)
		{
			Object uo = value as Object;
			if ((object)uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			if (value == null)
				return depth < MaxDepth ? NewEmpty(declared, depth) : null;
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && t.Assembly == typeof(Object).Assembly))
				return value;
			if (depth >= MaxDepth)
				return null;
			Array array = value as Array;
			if (array != null)
			{
				Type element = t.GetElementType();
				Array copy = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), element, map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = t.GetGenericArguments()[0];
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					copy.Add(CopyValue(item, element, map, depth + 1));
				return copy;
			}
			if (IsPlainSerializable(t))
			{
				// The copy keeps the value's own class. Unity's serializer, without
				// [SerializeReference], rebuilds it as the field's declared class.
				object copy = NewInstance(t);
				CopyFields(value, copy, t, map, depth + 1);
				return copy;
			}
			return value;
		}

		// What Unity's serializer puts in a null field: an empty array or list, or a new [Serializable]
		// object of a concrete class; nothing for engine objects, abstract classes or interfaces.
		static object NewEmpty(Type declared, int depth)
		{
			if (declared.IsArray)
				return Array.CreateInstance(declared.GetElementType(), 0);
			if (declared.IsGenericType && declared.GetGenericTypeDefinition() == typeof(List<>))
				return Activator.CreateInstance(declared);
			if (declared.IsClass && !declared.IsAbstract && declared != typeof(string) && IsPlainSerializable(declared))
			{
				object o = NewInstance(declared);
				FillNullFields(o, depth + 1);
				return o;
			}
			return null;
		}

		static object NewInstance(Type t)
		{
			if (t.IsValueType || t.GetConstructor(AllInstance, null, Type.EmptyTypes, null) != null)
				return Activator.CreateInstance(t, true);
			return System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
		}

		// Null serialized fields of a new component (and of the plain objects in it) get empty values.
		static void FillNullFields(object o, int depth)
		{
			if (depth >= MaxDepth)
				return;
			foreach (FieldInfo f in SerializedFields(o.GetType()))
			{
				if (typeof(Object).IsAssignableFrom(f.FieldType) || f.FieldType.IsValueType
					|| f.DeclaringType.Assembly == typeof(Object).Assembly)
					continue;
				object v = f.GetValue(o);
				if (v == null)
					f.SetValue(o, NewEmpty(f.FieldType, depth));
				else if (IsPlainSerializable(v.GetType()) && !v.GetType().IsValueType)
					FillNullFields(v, depth + 1);
			}
		}
	}
}
