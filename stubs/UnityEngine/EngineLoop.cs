// Stand-in for the Unity engine's player loop: keeps the live objects and runs their lifecycle
// (Awake, OnEnable, Start before the first Update, Update, FixedUpdate, LateUpdate, OnDisable,
// OnDestroy), coroutines, Invoke and Instantiate in simulated time. The start (Player) builds the
// scene and calls Step for each frame. An exception in a script is logged and the frame goes on.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		const BindingFlags ALL = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		static readonly Dictionary<(Type, string), MethodInfo> methodCache = new Dictionary<(Type, string), MethodInfo>();

		class Invocation { public MonoBehaviour owner; public string method; public float at; }

		/// <summary>While true (the scene being built), new components wait for AwakeAll.</summary>
		public static bool Deferred;
		/// <summary>Fills the serialized fields of a component added on request to a blank object
		/// (the start registers it, as the scene or prefab file would have filled them).</summary>
		public static Action<Component> FillFields;
		/// <summary>Rebuilds the scene of that name (the start registers it).</summary>
		public static Action<string> SceneBuilder;
		internal static string SceneName = "Main";
		static string pendingScene;
		/// <summary>Counts the exceptions logged from scripts.</summary>
		public static int ExceptionCount;

		public static IEnumerable<GameObject> Objects { get { return objects.ToArray(); } }

		internal static void Register(GameObject go) { objects.Add(go); }

		static IEnumerable<MonoBehaviour> Behaviours(GameObject go)
		{
			foreach (var c in go.components.ToArray())
				if (c is MonoBehaviour mb) yield return mb;
		}

		static IEnumerable<GameObject> Tree(GameObject go)
		{
			yield return go;
			foreach (var child in go.transform.children.ToArray())
				foreach (var g in Tree(child.gameObject)) yield return g;
		}

		// ---- calls by name ----
		static MethodInfo Method(Type type, string name)
		{
			if (methodCache.TryGetValue((type, name), out var m)) return m;
			for (var t = type; t != null && m == null; t = t.BaseType)
				foreach (var mi in t.GetMethods(ALL | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1) { m = mi; break; }
			methodCache[(type, name)] = m;
			return m;
		}

		/// <summary>Calls a method by name as the engine does; an exception is logged, not thrown.</summary>
		public static object Call(Object target, string name, params object[] args)
		{
			var m = Method(target.GetType(), name);
			if (m == null) return null;
			try
			{
				var ps = m.GetParameters();
				return m.Invoke(target, ps.Length == 0 ? null : new[] { args.Length > 0 ? args[0] : null });
			}
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return null;
		}

		public static void LogException(Exception e)
		{
			ExceptionCount++;
			Console.Error.WriteLine("Error: Exception: " + e);
		}

		// ---- lifecycle ----
		internal static void Added(Component c)
		{
			if (c.go.isBlank && FillFields != null) FillFields(c);
			if (!Deferred && c is MonoBehaviour mb && c.go.activeInHierarchy) Wake(mb);
		}

		static void Wake(MonoBehaviour mb)
		{
			if (!mb.awoken && !mb.destroyed)
			{
				mb.awoken = true;
				Call(mb, "Awake");
			}
			if (mb.enabled && !mb.enableSent && mb.go.activeInHierarchy && !mb.destroyed)
			{
				mb.enableSent = true;
				Call(mb, "OnEnable");
			}
		}

		/// <summary>Awake and OnEnable for the given components first, in that order, then for every
		/// other live one; ends the deferred (scene building) state.</summary>
		public static void AwakeAll(IEnumerable<MonoBehaviour> first)
		{
			Deferred = false;
			foreach (var mb in first)
				if (mb.go.activeInHierarchy) Wake(mb);
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var mb in Behaviours(go)) Wake(mb);
		}

		internal static void ActiveChanged(GameObject go, bool before)
		{
			if (Deferred || go.activeInHierarchy == before) return;
			foreach (var g in Tree(go))
				foreach (var mb in Behaviours(g))
				{
					if (go.activeInHierarchy) Wake(mb);
					else Disable(mb, true);
				}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (Deferred || !(b is MonoBehaviour mb) || !b.go.activeInHierarchy) return;
			if (b.enabled) Wake(mb);
			else Disable(mb, false);
		}

		static void Disable(MonoBehaviour mb, bool objectInactive)
		{
			if (objectInactive) StopCoroutines(mb, c => true);
			if (!mb.enableSent) return;
			mb.enableSent = false;
			Call(mb, "OnDisable");
		}

		static void Run(string method, params object[] args)
		{
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var mb in Behaviours(go))
						if (mb.enabled && mb.started && !mb.destroyed) Call(mb, method, args);
		}

		/// <summary>Sends a message (OnApplicationPause, OnApplicationQuit…) to every live script.</summary>
		public static void Broadcast(string method, params object[] args)
		{
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var mb in Behaviours(go)) Call(mb, method, args);
		}

		/// <summary>Runs one frame of dt seconds (scaled by Time.timeScale).</summary>
		public static void Step(float dt)
		{
			if (pendingScene != null) LoadNow();
			Time.Advance(dt);
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (var mb in Behaviours(go))
						if (mb.enabled && mb.awoken && !mb.started && !mb.destroyed)
						{
							mb.started = true;
							Call(mb, "Start");
						}
			// FixedUpdate runs exactly once per Step, on the frame's own time step, while Unity
			// calls it zero or more times a frame on a fixed step of its own.
			Run("FixedUpdate");
			Run("Update");
			RunInvokes();
			RunCoroutines();
			Run("LateUpdate");
			RunDestroys();
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			var co = new Coroutine { owner = owner, routine = routine };
			if (routine == null) { co.done = true; return co; }
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (var co in coroutines.ToArray())
				if (co.owner == (object)owner && !co.done && match(co))
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				var top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); more = false; co.stack.Clear(); }
				if (!more)
				{
					if (co.stack.Count > 0) co.stack.Pop();
					if (co.stack.Count == 0) { co.done = true; coroutines.Remove(co); }
					continue;
				}
				switch (top.Current)
				{
					case WaitForSeconds w: co.waitLeft = w.seconds; return;
					case IEnumerator nested: co.stack.Push(nested); continue;
					case Coroutine other: co.waitFor = other; return;
					// Any other yielded value (null, WaitForEndOfFrame, WaitForFixedUpdate and the
					// like) resumes on the next Step, after Update and the Invoke calls; Unity
					// resumes WaitForEndOfFrame after rendering and WaitForFixedUpdate after
					// FixedUpdate.
					default: return;
				}
			}
		}

		static void RunCoroutines()
		{
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
				if (co.waitFor != null)
				{
					if (!co.waitFor.done) continue;
					co.waitFor = null;
				}
				if (co.waitLeft > 0f)
				{
					co.waitLeft -= Time.deltaTime;
					if (co.waitLeft > 0f) continue;
				}
				Advance(co);
			}
		}

		// ---- Invoke ----
		internal static void AddInvoke(MonoBehaviour owner, string method, float time)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = Time.time + time });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (var inv in invokes.ToArray())
			{
				if (inv.at > Time.time || !invokes.Contains(inv)) continue;
				invokes.Remove(inv);
				if (!inv.owner.destroyed) Call(inv.owner, inv.method);
			}
		}

		// ---- Destroy ----
		internal static void Destroy(Object obj, float t)
		{
			if (obj is null || obj.destroyed) return;
			destroyQueue.Add((obj, Time.time + t));
		}

		static void RunDestroys()
		{
			foreach (var d in destroyQueue.ToArray())
				if (d.at <= Time.time)
				{
					destroyQueue.Remove(d);
					DestroyNow(d.obj);
				}
		}

		/// <summary>Destroys at once: OnDisable and OnDestroy, then the object is gone (== null).</summary>
		public static void DestroyNow(Object obj)
		{
			if (obj is null || obj.destroyed) return;
			if (obj is GameObject go)
			{
				foreach (var g in Tree(go))
					foreach (var c in g.components.ToArray()) DestroyComponent(c);
				foreach (var g in Tree(go))
				{
					g.destroyed = true;
					objects.Remove(g);
				}
				if (go.transform.parentTransform != null) go.transform.parentTransform.children.Remove(go.transform);
			}
			else if (obj is Component c) DestroyComponent(c);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c)
		{
			if (c is MonoBehaviour mb)
			{
				if (mb.go.activeInHierarchy) Disable(mb, true);
				if (mb.awoken) Call(mb, "OnDestroy");
				CancelInvoke(mb, null);
			}
			if (!(c is Transform)) c.go.components.Remove(c);
			c.destroyed = true;
		}

		internal static void KeepOnLoad(Object target)
		{
			var go = target is Component c ? c.gameObject : target as GameObject;
			// For a child object this keeps its whole root, while Unity keeps only root objects
			// (or components on them) and for a child just logs a warning.
			if (go != null) kept.Add(go.transform.root.gameObject);
		}

		public static Object Find(Type type)
		{
			foreach (var go in objects.ToArray())
				if (go.activeInHierarchy)
				{
					if (type.IsInstanceOfType(go)) return go;
					foreach (var c in go.components)
						if (type.IsInstanceOfType(c)) return c;
				}
			return null;
		}

		// ---- scenes ----
		internal static void LoadScene(string name) { pendingScene = name; }

		static void LoadNow()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (var go in objects.ToArray())
				if (go.transform.parent == null && !kept.Contains(go)) DestroyNow(go);
			destroyQueue.Clear();
			SceneName = name;
			if (SceneBuilder != null) SceneBuilder(name);
		}

		/// <summary>Drops every object, as when the program ends (used between runs in one process).</summary>
		public static void Reset()
		{
			foreach (var go in objects.ToArray()) { go.destroyed = true; }
			objects.Clear(); kept.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear();
			pendingScene = null; Deferred = false; ExceptionCount = 0;
			Time.Reset();
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent)
		{
			var srcGo = original is Component comp ? comp.gameObject : (GameObject)original;
			var map = new Dictionary<object, object>();
			var copy = CopyTree(srcGo, map, true);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			foreach (var pair in map)
				if (pair.Key is Transform t)
				{
					var n = (Transform)pair.Value;
					n.localPosition = t.localPosition; n.localRotation = t.localRotation; n.localScale = t.localScale;
				}
			if (parent != null) copy.transform.SetParent(parent, false);
			if (!Deferred && copy.activeInHierarchy)
				foreach (var g in Tree(copy))
					foreach (var mb in Behaviours(g)) Wake(mb);
			return original is Component ? (Object)map[original] : copy;
		}

		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, bool root)
		{
			var go = new GameObject(root ? src.name + "(Clone)" : src.name)
			{
				active = src.active, isBlank = src.isBlank, layer = src.layer
			};
			map[src] = go;
			map[src.transform] = go.transform;
			foreach (var c in src.components)
				if (!(c is Transform))
				{
					var n = (Component)Activator.CreateInstance(c.GetType());
					go.Attach(n);
					if (c is Behaviour b && !b.enabled) ((Behaviour)n).enabled = false;
					map[c] = n;
				}
			foreach (var child in src.transform.children)
			{
				var cg = CopyTree(child.gameObject, map, false);
				cg.transform.parentTransform = go.transform;
				go.transform.children.Add(cg.transform);
			}
			return go;
		}

		/// <summary>True for the fields Unity serializes: public or [SerializeField], not [NonSerialized].</summary>
		public static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			for (var t = from.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (var f in t.GetFields(ALL | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out var n) ? n : o;
			if (v is Array arr)
			{
				var copy = (Array)arr.Clone();
				for (int i = 0; i < copy.Length; i++) copy.SetValue(CopyValue(arr.GetValue(i), map), i);
				return copy;
			}
			if (v is IList list && v.GetType().IsGenericType)
			{
				var copy = (IList)Activator.CreateInstance(v.GetType());
				foreach (var item in list) copy.Add(CopyValue(item, map));
				return copy;
			}
			// A reference to a serializable class object passes through unchanged here, so the
			// original and the clone share it; Unity's Instantiate gives the clone its own copy.
			return v;
		}
	}
}
