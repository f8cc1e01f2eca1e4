// Stand-in for the Unity engine's player loop: the frame runner the host drives (one frame, or N seconds at a
// fixed 1/30 s step), scene builders the host registers, lifecycle calls by method name, coroutines, Invoke
// and end-of-frame destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float Step = 1f / 30f;
		internal class Invocation { public MonoBehaviour owner; public string method; public float at, repeat; }

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static List<KeyValuePair<Object, float>> destroyQueue = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<int, Action> scenes = new Dictionary<int, Action>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		static int building;
		internal static int pendingLevel = -1;
		internal static AsyncOperation pendingLoad;
		/// <summary>Exceptions thrown by scripts, logged as the engine logs them.</summary>
		public static readonly List<string> Errors = new List<string>();

		public static void RegisterScene(int index, Action build) { scenes[index] = build; }

		/// <summary>Forgets every object and all engine state, as a restart of the player does.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects.ToList()) g.destroyed = true;
			foreach (GameObject g in objects) foreach (Component c in g.components) c.destroyed = true;
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroyQueue.Clear(); Errors.Clear();
			pendingLevel = -1; pendingLoad = null; building = 0;
			Time.Reset(); Input.Reset(); Physics2D.Reset(); Application.loadedLevel = -1; Random.Reset();
			PlayerPrefs.Reload();
		}

		/// <summary>Loads a scene at once, as the player does at start.</summary>
		public static void Load(int index)
		{
			Application.LoadLevel(index);
			LoadPending();
		}

		/// <summary>Builds the objects of a scene with their fields set, then wakes them as a scene load does.</summary>
		public static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building == 0)
				foreach (GameObject g in objects.ToList()) if (g.activeInHierarchy) WakeOne(g);
		}

		/// <summary>Marks a built object as a prefab: an asset that lives outside the scene until instantiated.</summary>
		public static GameObject Prefab(GameObject g)
		{
			g.prefab = true;
			g.keep = true;
			return g;
		}

		public static void Run(float seconds)
		{
			int n = Math.Max(1, (int)Math.Round(seconds / Step));
			for (int i = 0; i < n; i++) Frame();
		}

		public static void Frame()
		{
			Time.Advance(Step);
			foreach (MonoBehaviour b in Behaviours())
				if (!b.started && b.isActiveAndEnabled && !b.destroyed)
				{
					b.started = true;
					if (Call(b, "Start") is IEnumerator e) StartCoroutine(b, e, null);
				}
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "Update");
			// Physics steps once per frame, after Update. Unity runs physics before Update, in
			// fixed steps that can come zero or several times in one frame.
			Physics2D.Step();
			foreach (Invocation i in invokes.ToList())
			{
				if (i.at > Time.time || !invokes.Contains(i)) continue;
				if (i.owner == null) { invokes.Remove(i); continue; }
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				Call(i.owner, i.method);
			}
			ResumeCoroutines(false);
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.isActiveAndEnabled && !b.destroyed) Call(b, "LateUpdate");
			ResumeCoroutines(true);
			Input.EndFrame();
			foreach (var d in destroyQueue.ToList())
				if (d.Value <= Time.time) { destroyQueue.Remove(d); DestroyNow(d.Key); }
			LoadPending();
		}

		internal static void LoadPending()
		{
			if (pendingLevel < 0 || (pendingLoad != null && (!pendingLoad.allowSceneActivation || Time.frameCount < pendingLoad.readyFrame))) return;
			int level = pendingLevel;
			pendingLevel = -1;
			foreach (GameObject g in objects.ToList()) if (g.transform.parent == null && !g.keep && !g.destroyed) DestroyNow(g);
			invokes.RemoveAll(i => i.owner == null);
			Application.loadedLevel = level;
			Action build;
			// An index with no registered scene throws here. Unity only logs an error when asked
			// to load a scene missing from the build.
			if (!scenes.TryGetValue(level, out build)) throw new InvalidOperationException("No scene " + level + " registered");
			Build(build);
			if (pendingLoad != null) { pendingLoad.isDone = true; pendingLoad.progress = 1f; pendingLoad = null; }
		}

		internal static List<GameObject> Live() => objects.Where(g => !g.destroyed && !g.prefab && !g.transform.root.gameObject.prefab).ToList();
		internal static IEnumerable<Component> ActiveComponents() => Live().Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(c => !c.destroyed);
		static List<MonoBehaviour> Behaviours() => Live().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

		static MethodInfo Find(Type t, string name, int args)
		{
			MethodInfo m;
			if (methods.TryGetValue((t, name, args), out m)) return m;
			for (Type k = t; k != null && m == null; k = k.BaseType)
				m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
			return methods[(t, name, args)] = m;
		}

		/// <summary>Calls a method by name, as the engine calls messages; a script's exception is logged.</summary>
		public static object Call(object target, string name, params object[] args)
		{
			MethodInfo m = Find(target.GetType(), name, args.Length);
			if (m == null && args.Length > 0) { m = Find(target.GetType(), name, 0); args = new object[0]; }
			if (m == null) return null;
			try { return m.Invoke(target, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
		}

		internal static void LogException(Exception e)
		{
			Errors.Add(e.ToString());
			Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
		}

		/// <summary>Sends a message to every script on the object, as SendMessage does.</summary>
		public static void Send(GameObject g, string name, params object[] args)
		{
			foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) Call(b, name, args);
		}

		internal static void Wake(Component c)
		{
			if (building == 0 && c is Behaviour b) Wake(b, false);
		}

		// Awake once, then OnEnable; a behaviour that is already awake gets OnEnable only when it is reactivated.
		static void Wake(Behaviour b, bool reactivated)
		{
			if (b.destroyed || !b.gameObject.activeInHierarchy) return;
			bool fresh = !b.awoken;
			if (fresh) { b.awoken = true; Call(b, "Awake"); }
			if ((fresh || reactivated) && b.enabled && b.gameObject.activeInHierarchy) Call(b, "OnEnable");
		}

		static void WakeOne(GameObject g)
		{
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Wake(b, false);
		}

		internal static void Activate(GameObject g)
		{
			if (building > 0 || !g.activeInHierarchy) return;
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) Wake(b, true);
			foreach (Transform c in g.transform.children.ToList()) if (c.gameObject.active) Activate(c.gameObject);
		}

		internal static void Deactivate(GameObject g)
		{
			if (!g.active || building > 0) return;
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList())
			{
				if (b.awoken && b.enabled && !b.destroyed) Call(b, "OnDisable");
				coroutines.RemoveAll(c => c.owner == b && Stop(c));
			}
			foreach (Transform c in g.transform.children.ToList()) Deactivate(c.gameObject);
		}

		internal static void DestroyNow(Object o)
		{
			if (!o) return;
			GameObject g = o as GameObject;
			if (g == null)
			{
				Component c = (Component)o;
				// Destroying a Transform removes its whole object here. Unity refuses and logs an
				// error instead.
				if (c is Transform) { DestroyNow(c.gameObject); return; }
				if (c is Behaviour b && b.awoken)
				{
					if (b.enabled && c.gameObject.activeInHierarchy) Call(b, "OnDisable");
					Call(b, "OnDestroy");
				}
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				return;
			}
			if (g.activeInHierarchy) Deactivate(g);
			foreach (Transform child in g.transform.children.ToList()) DestroyNow(child.gameObject);
			foreach (Behaviour b in g.components.OfType<Behaviour>().ToList()) if (b.awoken) Call(b, "OnDestroy");
			foreach (Component c in g.components) c.destroyed = true;
			g.destroyed = true;
			if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
			objects.Remove(g);
			coroutines.RemoveAll(c => c.owner == null && Stop(c));
			invokes.RemoveAll(i => i.owner == null);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, root = routine, method = method };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static bool Stop(Coroutine c) { c.done = true; return true; }

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); more = false; c.stack.Clear(); }
				if (c.done) return;
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; coroutines.Remove(c); return; }
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator e2) { c.stack.Push(e2); continue; }
				c.waitFor = y;
				c.frame = Time.frameCount;
				if (y is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
				return;
			}
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToList())
			{
				if (c.done) { coroutines.Remove(c); continue; }
				if (c.owner == null || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); c.done = true; continue; }
				object w = c.waitFor;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= c.resumeAt;
				else if (w is AsyncOperation op) ready = op.isDone;
				else if (w is Coroutine inner) ready = inner.done;
				else ready = Time.frameCount > c.frame;
				if (ready) Advance(c);
			}
		}

		internal static Object Clone(Object original, Transform parent, bool deferWake = false)
		{
			GameObject src = original as GameObject ?? ((Component)original).gameObject;
			var map = new Dictionary<Object, Object>();
			building++;
			GameObject copy;
			try
			{
				copy = CloneTree(src, parent, map);
				copy.name = src.name + "(Clone)";
				foreach (var pair in map.ToList())
					if (pair.Key is Component from && !(from is Transform)) CopyFields(from, (Component)pair.Value, map);
			}
			finally { building--; }
			if (!deferWake) Activate(copy);
			return original is GameObject ? copy : map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			map[src] = g;
			map[src.transform] = g.transform;
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localRotation = src.transform.localRotation;
			g.transform.localScale = src.transform.localScale;
			if (parent != null) { g.transform._parent = parent; parent.children.Add(g.transform); }
			foreach (Component c in src.components)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, g.transform, map);
			return g;
		}

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			// Every instance field is copied, private and unserialized ones included. Unity's
			// Instantiate copies only serialized fields.
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(to, Remap(f.GetValue(from), map));
			if (from is Behaviour b) ((Behaviour)to)._enabled = b._enabled;
		}

		static object Remap(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) { Object m; return o is object && map.TryGetValue(o, out m) ? m : v; }
			if (v is Array a && typeof(Object).IsAssignableFrom(a.GetType().GetElementType()))
			{
				Array n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(n.GetValue(i), map), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType && typeof(Object).IsAssignableFrom(v.GetType().GetGenericArguments()[0]))
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) n.Add(Remap(x, map));
				return n;
			}
			// Every other value is kept as is, so arrays and lists of plain values, dictionaries
			// and plain class objects stay shared with the original. Unity gives the clone its own
			// copies of serialized values and leaves unserialized fields at their initial values.
			return v;
		}
	}
}
