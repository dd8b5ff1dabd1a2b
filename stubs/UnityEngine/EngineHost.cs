// Part of the stand-in for the Unity 4 engine: the driver a host uses (not engine API) and the scene's frame loop.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		public static Action<string> LevelLoaded;

		public static void Reset()
		{
			foreach (var g in Scene.objects.ToArray())
				if (!g.destroyed && g.transform.parent == null) Scene.DestroyNow(g);
			foreach (var g in Scene.objects.ToArray()) if (!g.destroyed) Scene.DestroyNow(g);
			Scene.objects.Clear();
			Scene.components.Clear();
			Scene.coroutines.Clear();
			Scene.pendingDestroy.Clear();
			Resources.registry.Clear();
			Input.touchList = new Touch[0];
			Input.mouse = Vector3.zero;
			Input.mouseDown = Input.mouseHeld = Input.mouseUp = false;
			Scene.time = 0; Scene.deltaTime = 0; Scene.frameCount = 0;
			Time.timeScale = 1f;
			// Random is seeded with 0 on each reset, so the same calls give the same values from
			// run to run, unlike Unity, which starts each run from a different seed.
			Random.rng = new System.Random(0);
			PlayerPrefs.Load();
		}

		public static void SetDataFolder(string persistentDataPath, string streamingAssetsPath)
		{
			Application.dataPath = persistentDataPath;
			Application.streamingPath = streamingAssetsPath;
			PlayerPrefs.Load();
		}

		public static void LoadScene(Action build)
		{
			bool was = Scene.deferAwake;
			Scene.deferAwake = true;
			try { build(); }
			finally { Scene.deferAwake = was; }
			foreach (var c in Scene.components.ToArray()) Scene.AwakeIfReady(c);
			Scene.RunStarts();
		}

		public static void MakeAsset(GameObject go)
		{
			go.isAsset = true;
			foreach (Transform t in go.transform) MakeAsset(t.gameObject);
		}

		public static void RegisterResource(string path, Object obj)
		{
			Resources.registry[path] = obj;
			if (obj is GameObject g) MakeAsset(g);
		}

		public static void Step(float dt) { Scene.Step(dt); }

		public static void SetTouches(params Touch[] touches)
		{
			var list = (Touch[])touches.Clone();
			for (int i = 0; i < list.Length; i++)
				foreach (var p in Input.touchList)
					if (p.fingerId == list[i].fingerId && list[i].deltaPosition.sqrMagnitude == 0)
						list[i].deltaPosition = list[i].position - p.position;
			Input.touchList = list;
		}

		public static void SetMouse(Vector3 position, bool down, bool held, bool up)
		{
			Input.mouse = position;
			Input.mouseDown = down; Input.mouseHeld = held; Input.mouseUp = up;
		}

		// The saved PlayerPrefs, key and value as text.
		public static IEnumerable<KeyValuePair<string, string>> Prefs { get { return PlayerPrefs.All(); } }

		public static IEnumerable<GameObject> SceneObjects { get { return Scene.Live(); } }

		public static string PathOf(GameObject go)
		{
			var names = new List<string>();
			for (var t = go.transform; t != null; t = t.parent) names.Insert(0, t.gameObject.name);
			return string.Join("/", names);
		}
	}

	static class Scene
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> components = new List<Component>();
		internal static readonly List<KeyValuePair<Object, double>> pendingDestroy = new List<KeyValuePair<Object, double>>();
		internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
		internal static double time;
		internal static float deltaTime;
		internal static int frameCount;
		internal static bool deferAwake;


		internal static GameObject[] Live() { return objects.Where(g => !g.destroyed && !g.isAsset).ToArray(); }

		internal static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			var parts = name.Trim('/').Split('/');
			foreach (var g in Live())
			{
				if (!g.activeInHierarchy) continue;
				var t = g.transform;
				int i = parts.Length - 1;
				while (i >= 0 && t != null && t.gameObject.name == parts[i]) { t = t.parent; i--; }
				if (i < 0 && (!rootOnly || t == null)) return g;
			}
			return null;
		}

		// ---- lifecycle ----
		static bool InScene(Component c) { return !c.destroyed && !c.go.destroyed && !c.go.isAsset && c.go.activeInHierarchy; }

		internal static void AwakeIfReady(Component c)
		{
			if (c.awoken || deferAwake || !InScene(c)) return;
			c.awoken = true;
			Safe(c.EngineAwake);
		}

		internal static void AwakeTree(GameObject root)
		{
			foreach (var c in root.components.ToArray()) AwakeIfReady(c);
			foreach (Transform t in root.transform) AwakeTree(t.gameObject);
		}

		internal static void ActivationChanged(GameObject go, bool nowActive)
		{
			foreach (var c in go.components.ToArray())
			{
				if (nowActive)
				{
					if (!c.awoken) AwakeIfReady(c);
					else if (c is Behaviour b && b.enabled) c.EngineEnable(true);
				}
				else if (c.awoken)
				{
					if (c is Behaviour b && b.enabled) c.EngineEnable(false);
					if (c is MonoBehaviour mb) StopCoroutines(mb);
				}
			}
			foreach (Transform t in go.transform)
				if (t.gameObject.activeSelf) ActivationChanged(t.gameObject, nowActive);
		}

		static bool Startable(MonoBehaviour mb) { return mb.awoken && !mb.started && mb.enabled && InScene(mb); }

		internal static void RunStarts()
		{
			while (true)
			{
				var todo = components.OfType<MonoBehaviour>().Where(Startable).ToArray();
				if (todo.Length == 0) return;
				foreach (var mb in todo)
				{
					if (!Startable(mb)) continue;
					mb.started = true;
					var m = FindMethod(mb.GetType(), "Start", null);
					if (m == null) continue;
					object r = null;
					Safe(() => r = m.Invoke(mb, null));
					if (r is IEnumerator e) StartCoroutine(mb, e);
				}
			}
		}

		internal static void Step(float dt)
		{
			deltaTime = dt * Time.timeScale;
			time += deltaTime;
			frameCount++;
			RunStarts();
			Call("Update");
			foreach (var co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed || !co.owner.go.activeInHierarchy) { co.done = true; continue; }
				if (frameCount > co.yieldedFrame && time >= co.resumeAt && (co.waitFor == null || co.waitFor.done)) Advance(co);
			}
			coroutines.RemoveAll(c => c.done);
			Call("LateUpdate");
			foreach (var c in components.ToArray())
			{
				if (!InScene(c)) continue;
				if (c is Animation an && an.enabled) an.Tick(deltaTime);
				else if (c is AudioSource au) au.Tick(dt);
			}
			Input.mouseDown = Input.mouseUp = false;
			while (true)
			{
				var due = pendingDestroy.Where(p => p.Value <= time).ToArray();
				if (due.Length == 0) break;
				foreach (var p in due) { pendingDestroy.Remove(p); DestroyNow(p.Key); }
			}
			components.RemoveAll(c => c.destroyed);
			objects.RemoveAll(g => g.destroyed);
		}

		static void Call(string message)
		{
			foreach (var c in components.ToArray())
				if (c is MonoBehaviour mb && mb.started && mb.enabled && InScene(mb)) CallMessage(mb, message, null);
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Transform t in g.transform) DestroyNow(t.gameObject);
				bool active = g.activeInHierarchy;
				foreach (var c in g.components.ToArray()) DestroyComponent(c, active);
				g.destroyed = true;
				if (g.transform.parent != null && !g.transform.parent.destroyed) g.transform.SetParentRaw(null);
			}
			else if (o is Component c)
			{
				if (c is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
				DestroyComponent(c, c.go.activeInHierarchy);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}

		static void DestroyComponent(Component c, bool active)
		{
			if (c.destroyed) return;
			if (c is MonoBehaviour mb && mb.awoken && !c.go.isAsset)
			{
				if (active && mb.enabled) CallMessage(mb, "OnDisable", null);
				CallMessage(mb, "OnDestroy", null);
				StopCoroutines(mb);
			}
			if (c is AudioSource a) a.Stop();
			c.destroyed = true;
		}

		// ---- messages by reflection (private too) ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();

		static MethodInfo[] MethodsNamed(Type type, string name)
		{
			MethodInfo[] ms;
			if (methodCache.TryGetValue((type, name), out ms)) return ms;
			var list = new List<MethodInfo>();
			for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (var m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition
						&& !list.Any(x => x.GetBaseDefinition() == m.GetBaseDefinition())) list.Add(m);
			methodCache[(type, name)] = ms = list.ToArray();
			return ms;
		}

		// A method taking the value (or any parameter when value is null), else one taking none.
		internal static MethodInfo FindMethod(Type type, string name, object value)
		{
			MethodInfo none = null;
			foreach (var m in MethodsNamed(type, name))
			{
				var ps = m.GetParameters();
				if (ps.Length == 0) { if (none == null) none = m; continue; }
				var pt = ps[0].ParameterType;
				if (value == null ? !pt.IsValueType : pt.IsInstanceOfType(value)) { if (value != null) return m; }
			}
			if (none != null || value != null) return none;
			return MethodsNamed(type, name).FirstOrDefault();
		}

		internal static bool CallMessage(MonoBehaviour mb, string name, object value)
		{
			var m = FindMethod(mb.GetType(), name, value);
			if (m == null) return false;
			object r = null;
			Safe(() => r = m.Invoke(mb, m.GetParameters().Length == 1 ? new[] { value } : null));
			if (r is IEnumerator e && mb.go.activeInHierarchy) StartCoroutine(mb, e);
			return true;
		}

		// Like the engine, an exception in a script is logged (standard error) and the frame goes on.
		static void Safe(Action a)
		{
			try { a(); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			if (!mb.go.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + mb.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = mb };
			co.stack.Push(routine);
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		static void Advance(Coroutine co)
		{
			co.waitFor = null;
			co.resumeAt = double.NegativeInfinity;
			while (!co.done)
			{
				var e = co.stack.Peek();
				bool more;
				try { more = e.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); Finish(co); break; }
				if (!more)
				{
					co.stack.Pop();
					if (co.stack.Count == 0) Finish(co);
					continue;
				}
				var y = e.Current;
				if (y is IEnumerator nested) { co.stack.Push(nested); continue; }
				co.yieldedFrame = frameCount;
				if (y is Coroutine c) { if (!c.done) co.waitFor = c; }
				else if (y is WaitForSeconds w) co.resumeAt = time + w.seconds;
				return;
			}
		}

		// A coroutine waiting on one that ends goes on at once.
		static void Finish(Coroutine co)
		{
			co.done = true;
			foreach (var w in coroutines.ToArray())
				if (w.waitFor == co && !w.done && w.owner && w.owner.go.activeInHierarchy) Advance(w);
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (var co in coroutines)
				if (co.owner == (object)mb) co.done = true;
		}
	}
}
