// Stand-in for the Unity engine's player loop and scene loading (not the engine's code), driven by
// the start program: scenes and prefabs registered by name, the frame step (Start, FixedUpdate,
// Update, invokes, coroutines, LateUpdate, end-of-frame destroys, scene loads), the component life
// cycle (Awake/OnEnable/OnDisable/OnDestroy, methods found by name), and the filling of inspector
// references for components the start places (this stands in for the scene file).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		// Game time that one frame takes.
		public static float FrameTime = 1f / 30f;

		public static string CurrentScene { get; private set; }

		// Set by Application.Quit.
		public static bool QuitRequested { get; internal set; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
		static string pendingScene;
		// While a scene is being built, components wake only when it is complete, as from a scene file.
		internal static bool building;
		static readonly List<(Component, int)> toFill = new List<(Component, int)>();
		static readonly List<AsyncOperation> pendingOps = new List<AsyncOperation>();

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float at, repeat;
		}

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// The prefab becomes an asset: out of the scene, never updated nor found; Resources.Load(path)
		// gives it and Instantiate makes live copies. Register it before adding its components, so
		// that their Awake does not run on the asset.
		public static void RegisterPrefab(string path, GameObject prefab)
		{
			prefab.transform.SetParent(null, false);
			ChangeHierarchy(prefab, () => prefab.isAsset = true);
			prefabs[path] = prefab;
		}

		// A new empty prefab named after the last part of the path, registered under the path.
		public static GameObject NewPrefab(string path)
		{
			var prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
			RegisterPrefab(path, prefab);
			return prefab;
		}

		internal static List<GameObject> RootObjects => objects.Where(g => g.transform.parent == null && !g.isAsset).ToList();

		public static GameObject[] AllRootObjects => RootObjects.ToArray();

		// Loads a scene now: every root object not kept by DontDestroyOnLoad is destroyed, then the
		// scene's builder runs.
		public static void LoadScene(string name)
		{
			if (!scenes.TryGetValue(name, out Action build))
			{
				Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject g in RootObjects)
				if (!g.keepOnLoad) DestroyNow(g);
			CurrentScene = name;
			building = true;
			try
			{
				build();
				// References are filled once every object of the scene is there.
				for (int i = 0; i < toFill.Count; i++) Fill(toFill[i].Item1, toFill[i].Item1.gameObject, toFill[i].Item2);
			}
			finally
			{
				building = false;
				toFill.Clear();
			}
			foreach (GameObject g in RootObjects) ActivateTree(g);
		}

		// Application.LoadLevel and friends: the scene loads at the end of the frame.
		internal static AsyncOperation RequestScene(string name)
		{
			pendingScene = name;
			var op = new AsyncOperation();
			pendingOps.Add(op);
			return op;
		}

		public static void RunFrames(int n)
		{
			for (int i = 0; i < n; i++) Step();
		}

		public static void Step()
		{
			// What a typed command destroyed is gone before this frame, as by the end of the frame of the call;
			// what was destroyed as it woke (in a new scene or copy, not started yet) still has its first frame.
			DestroyDue(o => o is GameObject g ? g.components.Any(c => c.started) : !(o is Component c) || c.started);
			Time.Advance(FrameTime);
			// Components made by a Start are started too before any Update of the frame.
			for (List<Component> fresh; (fresh = components.Where(c => !c.started && c.awoken && Runs(c)).ToList()).Count > 0; )
				foreach (Component c in fresh) EnsureStarted(c);
			if (Time.timeScale > 0f) RunAll("FixedUpdate");
			RunAll("Update");
			foreach (Invocation inv in invokes.ToList())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (!invokes.Contains(inv) || Time.time < inv.at || (inv.owner.gameObject != null && !inv.owner.gameObject.activeInHierarchy)) continue;
				if (inv.repeat > 0f) inv.at += inv.repeat;
				else invokes.Remove(inv);
				CallMethod(inv.owner, inv.method, null, 0, false);
			}
			foreach (Coroutine co in routines.ToList())
			{
				if (!co.Alive) { routines.Remove(co); continue; }
				if (co.Ready) co.Advance();
				if (co.done) routines.Remove(co);
			}
			RunAll("LateUpdate");
			// Rendering, which draws nothing: the UI's meshes, then each camera's objects.
			UI.Graphic.RebuildAll();
			Camera.RenderAll();
			RunAll("OnGUI");
			Input.EndFrame();
			DestroyDue(o => true);
			if (pendingScene != null)
			{
				string name = pendingScene;
				List<AsyncOperation> ops = pendingOps.ToList();
				pendingScene = null;
				pendingOps.Clear();
				LoadScene(name);
				foreach (AsyncOperation op in ops) op.isDone = true;
			}
		}

		static void DestroyDue(Predicate<Object> which)
		{
			foreach (var d in destroys.ToList())
				if (d.at <= Time.time && which(d.obj))
				{
					destroys.Remove(d);
					DestroyNow(d.obj);
				}
		}

		// Sends OnApplicationQuit to every live component.
		public static void Quit()
		{
			foreach (Component c in components.ToList())
				if (c.go != null && c.go.activeInHierarchy) CallMethod(c, "OnApplicationQuit", null, 0, true);
		}

		static bool Runs(Component c) => c.awoken && !c.destroyed && c.go != null && c.go.activeInHierarchy && (!(c is Behaviour b) || b.on);

		static void EnsureStarted(Component c)
		{
			if (c.started || !c.awoken) return;
			c.started = true;
			CallMethod(c, "Start", null, 0, true);
		}

		static void RunAll(string method)
		{
			foreach (Component c in components.ToList())
			{
				if (!Runs(c) || Find(c.GetType(), method, 0) == null) continue;
				EnsureStarted(c);
				if (Runs(c)) CallMethod(c, method, null, 0, true);
			}
		}

		// ---- life cycle ----

		internal static void Activate(Component c)
		{
			if (!c.awoken)
			{
				c.awoken = true;
				CallMethod(c, "Awake", null, 0, true);
			}
			if (Runs(c) && !c.onEnabled)
			{
				c.onEnabled = true;
				CallMethod(c, "OnEnable", null, 0, true);
			}
		}

		static void Deactivate(Component c)
		{
			if (c.onEnabled)
			{
				c.onEnabled = false;
				CallMethod(c, "OnDisable", null, 0, true);
			}
			if (c is MonoBehaviour mb) StopRoutines(r => ReferenceEquals(r.owner, mb));
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.go == null || !b.awoken || !b.go.activeInHierarchy) return;
			if (b.on && !b.onEnabled) { b.onEnabled = true; CallMethod(b, "OnEnable", null, 0, true); }
			else if (!b.on && b.onEnabled) { b.onEnabled = false; CallMethod(b, "OnDisable", null, 0, true); }
		}

		// Runs a change of active state or parent, then wakes or puts to sleep every object below
		// whose activeInHierarchy changed.
		internal static void ChangeHierarchy(GameObject g, Action change)
		{
			if (building) { change(); return; }
			var before = new HashSet<GameObject>(g.Tree(false));
			change();
			foreach (GameObject x in g.Tree(true).ToList())
			{
				bool now = x.activeInHierarchy;
				if (now == before.Contains(x)) continue;
				foreach (Component c in x.components.ToList())
				{
					if (c is Transform) continue;
					if (now) Activate(c);
					else Deactivate(c);
				}
			}
		}

		// A new copy (Instantiate): Awake and OnEnable for each component of its active objects.
		internal static void ActivateTree(GameObject root)
		{
			if (building) return;
			foreach (GameObject x in root.Tree(false).ToList())
				foreach (Component c in x.components.ToList())
					if (!(c is Transform) && !c.destroyed && x.activeInHierarchy) Activate(c);
		}

		internal static void ScheduleDestroy(Object obj, float delay) => destroys.Add((obj, Time.time + delay));

		internal static void DestroyNow(Object obj)
		{
			if (Object.IsNull(obj)) return;
			if (obj is GameObject g)
			{
				List<GameObject> all = g.Tree(true).ToList();
				foreach (GameObject x in all)
					if (x.activeInHierarchy)
						foreach (Component c in x.components.ToList()) Deactivate(c);
				foreach (GameObject x in all)
					foreach (Component c in x.components.ToList())
						if (c.awoken && !c.destroyed) CallMethod(c, "OnDestroy", null, 0, true);
				g.transform.parent?.children.Remove(g.transform);
				foreach (GameObject x in all)
				{
					x.destroyed = true;
					objects.Remove(x);
					foreach (Component c in x.components)
					{
						c.destroyed = true;
						components.Remove(c);
					}
				}
			}
			else if (obj is Component c)
			{
				if (c is Transform) return;
				if (c.go != null && c.go.activeInHierarchy) Deactivate(c);
				if (c.awoken) CallMethod(c, "OnDestroy", null, 0, true);
				c.go?.components.Remove(c);
				components.Remove(c);
				c.destroyed = true;
			}
			else obj.destroyed = true;
		}

		internal static void StopRoutines(Predicate<Coroutine> which)
		{
			foreach (Coroutine co in routines.Where(r => which(r)).ToList())
			{
				co.done = true;
				routines.Remove(co);
			}
		}

		// ---- methods called by name ----

		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

		// The method of that name with that many parameters (or, for one argument, none), public or
		// private, declared on the type or a base type.
		static MethodInfo Find(Type type, string name, int args)
		{
			if (methods.TryGetValue((type, name, args), out MethodInfo found)) return found;
			for (Type t = type; t != null && found == null; t = t.BaseType)
				found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(m => m.Name == name && !m.IsGenericMethodDefinition && m.GetParameters().Length <= args)
					.OrderByDescending(m => m.GetParameters().Length).FirstOrDefault();
			return methods[(type, name, args)] = found;
		}

		// Calls the method; a routine (IEnumerator) that it returns runs as a coroutine when asked.
		// An exception is printed, as the engine does, and the game goes on.
		internal static object CallMethod(Component target, string name, object value, int args, bool runRoutine)
		{
			MethodInfo m = Find(target.GetType(), name, args);
			if (m == null) return null;
			object result;
			try { result = m.Invoke(target, m.GetParameters().Length == 1 ? new[] { value } : null); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
			catch (ArgumentException e) { Debug.LogException(e); return null; }
			if (runRoutine && result is IEnumerator routine && target is MonoBehaviour mb) return mb.StartCoroutine(routine);
			return result;
		}

		// SendMessage to one object: every component with the method; true if any had it.
		internal static bool Message(GameObject g, string name, object value)
		{
			bool any = false;
			foreach (Component c in g.components.ToList())
				if (Find(c.GetType(), name, 1) != null)
				{
					any = true;
					CallMethod(c, name, value, 1, true);
				}
			return any;
		}

		// ---- inspector references ----

		// Adds the component as the scene file would: its references filled before Awake runs (in a
		// scene builder, once the whole scene is built).
		public static T Place<T>(GameObject go) where T : Component => (T)Place(go, typeof(T), 0);

		static Component Place(GameObject go, Type type, int depth)
		{
			Component c = go.Attach(type);
			if (building) toFill.Add((c, depth));
			else
			{
				Fill(c, go, depth);
				if (go.activeInHierarchy && !(c is Transform)) Activate(c);
			}
			return c;
		}

		// Each public or [SerializeField] field of an engine-object type (GameObject or a component)
		// that is still null gets the object of the same name (ignoring case) in the component's own
		// object tree or else in the scene; if there is none, a blank child object named after the
		// field, carrying that component. [Serializable] class fields are created if null and their
		// own fields filled the same way.
		static void Fill(object target, GameObject owner, int depth)
		{
			for (Type t = target.GetType(); t != null && t.Assembly != typeof(Object).Assembly; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!Cloner.Saved(f) || f.IsDefined(typeof(HideInInspector), false)) continue;
					Type ft = f.FieldType;
					object value = f.GetValue(target);
					if (ft == typeof(GameObject) || typeof(Component).IsAssignableFrom(ft))
					{
						if (value == null) f.SetValue(target, Resolve(ft, f.Name, owner, depth));
					}
					else if (Cloner.IsSerializableClass(ft) && depth < 4)
					{
						if (value == null) f.SetValue(target, value = Activator.CreateInstance(ft, true));
						Fill(value, owner, depth + 1);
					}
				}
		}

		static object Resolve(Type type, string name, GameObject owner, int depth)
		{
			IEnumerable<GameObject> look = owner.transform.root.gameObject.Tree(true);
			if (!owner.IsAsset) look = look.Concat(objects.Where(g => !g.IsAsset));
			GameObject found = look.FirstOrDefault(g => string.Equals(g.name, name, StringComparison.OrdinalIgnoreCase));
			if (found == null)
			{
				found = new GameObject(name);
				found.transform.SetParent(owner.transform, false);
			}
			if (type == typeof(GameObject)) return found;
			Component c = found.GetComponent(type);
			if (c == null && !type.IsAbstract) c = depth < 4 ? Place(found, type, depth + 1) : found.AddComponent(type);
			return c;
		}
	}
}
