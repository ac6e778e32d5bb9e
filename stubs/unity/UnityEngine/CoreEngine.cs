// Stand-in for the Unity engine's player loop (stub-only host API Engine), Time, Debug, Application and SceneManager: only what src/ and the stand-ins call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public static class Engine
	{
		internal class Inv { public MonoBehaviour mb; public string method; public double at; public bool done; }

		internal static int nextId, frame, building, depth;
		internal static double now;
		internal static float dt;
		internal static bool inStep;
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<MonoBehaviour> monos = new List<MonoBehaviour>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Inv> invokes = new List<Inv>();
		static List<(Object obj, double at)> timed = new List<(Object, double)>();
		static List<Object> pending = new List<Object>();
		static string pendingScene;
		static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
		static Dictionary<(Type, string), MethodInfo[]> byName = new Dictionary<(Type, string), MethodInfo[]>();

		public static event Action BeforeUpdate;
		public static List<string> Log = new List<string>();

		public static void Step(float dt = 0.02f)
		{
			inStep = true;
			try
			{
				frame++;
				Engine.dt = dt * Time.timeScale;
				now += Engine.dt;
				BeforeUpdate?.Invoke();
				MonoBehaviour[] snap = monos.ToArray();
				foreach (MonoBehaviour m in snap) if (m.live && !m.started) { m.started = true; Message(m, "Start"); }
				foreach (MonoBehaviour m in snap) if (m.live && m.started) Message(m, "Update");
				RunRoutines();
				foreach (Inv i in invokes.ToArray())
				{
					if (i.done) continue;
					if (Object.Dead(i.mb)) { i.done = true; continue; }
					if (now + 1e-6 < i.at) continue;
					i.done = true;
					if (!Message(i.mb, i.method)) Add("Error: Trying to Invoke method: " + i.mb.GetType().Name + "." + i.method + " couldn't be called.");
				}
				foreach (var t in timed.ToArray()) if (now + 1e-6 >= t.at) { timed.Remove(t); pending.Add(t.obj); }
				foreach (MonoBehaviour m in snap) if (m.live && m.started) Message(m, "LateUpdate");
			}
			finally { inStep = false; }
			Flush();
			Compact();
		}

		static void Flush()
		{
			while (pending.Count > 0) { Object o = pending[0]; pending.RemoveAt(0); DestroyNow(o); }
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; DoLoad(s); }
		}

		public static void Run(float seconds, float dt = 0.02f)
		{
			int n = (int)Math.Ceiling(seconds / dt - 1e-4);
			for (int i = 0; i < n; i++) Step(dt);
		}

		static void RunRoutines()
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (!c.done && (Object.Dead(c.owner) || c.owner.dying)) c.done = true;
				if (c.Ready()) c.Advance();
			}
			routines.RemoveAll(c => c.done);
		}

		static void Compact()
		{
			objects.RemoveAll(o => o.destroyed);
			monos.RemoveAll(o => o.destroyed);
			routines.RemoveAll(c => c.done);
			invokes.RemoveAll(i => i.done);
		}

		public static IEnumerable<MonoBehaviour> Behaviours() => monos.Where(m => m.live && !m.destroyed).ToList();

		public static bool Call(object target, string method, params object[] args)
		{
			if (target == null || target is Object o && Object.Dead(o)) return false;
			args ??= new object[0];
			MethodInfo mi = Find(target.GetType(), method, args);
			if (mi == null) return false;
			Invoke(target, mi, args);
			return true;
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterResource(string path, Object obj) => resources[path] = obj;
		internal static Object Resource(string path) => resources.TryGetValue(path, out Object o) && !Object.Dead(o) ? o : null;

		public static GameObject NewPrefab(string name) => new GameObject(name) { prefab = true };

		public static void Reset()
		{
			foreach (GameObject g in objects) { g.destroyed = true; foreach (Component c in g.comps) c.destroyed = true; }
			objects.Clear(); monos.Clear(); routines.Clear(); invokes.Clear(); timed.Clear(); pending.Clear();
			scenes.Clear(); resources.Clear(); Log.Clear();
			pendingScene = null; building = depth = 0; inStep = false;
			frame = 0; now = 0; dt = 0f; Time.timeScale = 1f;
			PlayerPrefs.Reload();
			PhotonNetwork.Reset();
		}

		internal static void Add(string line) => Log.Add(line);

		internal static void Exception(Exception e) => Add("Exception: " + e);

		internal static IEnumerable<T> Live<T>() where T : Object
		{
			foreach (GameObject g in objects.ToArray())
			{
				if (!g.activeInHierarchy) continue;
				if (g is T t) yield return t;
				foreach (Component c in g.comps.ToArray())
					if (c is T tc && !c.destroyed && (!(c is Behaviour b) || b.enabledV)) yield return tc;
			}
		}

		// ---- reflection ----
		internal static bool Message(MonoBehaviour m, string name)
		{
			var key = (m.GetType(), name);
			if (!messages.TryGetValue(key, out MethodInfo mi))
			{
				for (Type t = m.GetType(); t != null && t != typeof(MonoBehaviour) && mi == null; t = t.BaseType)
					mi = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == 0 && !x.IsGenericMethodDefinition);
				messages[key] = mi;
			}
			if (mi == null) return false;
			Invoke(m, mi, null);
			return true;
		}

		static MethodInfo Find(Type type, string name, object[] args)
		{
			var key = (type, name);
			if (!byName.TryGetValue(key, out MethodInfo[] all))
			{
				var l = new List<MethodInfo>();
				for (Type t = type; t != null; t = t.BaseType)
					l.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(x => x.Name == name && !x.IsGenericMethodDefinition));
				byName[key] = all = l.ToArray();
			}
			foreach (MethodInfo mi in all)
			{
				ParameterInfo[] ps = mi.GetParameters();
				if (ps.Length != args.Length) continue;
				bool ok = true;
				for (int i = 0; i < ps.Length && ok; i++)
				{
					Type pt = ps[i].ParameterType;
					ok = args[i] == null ? !pt.IsValueType || Nullable.GetUnderlyingType(pt) != null : pt.IsInstanceOfType(args[i]);
				}
				if (ok) return mi;
			}
			return null;
		}

		static void Invoke(object target, MethodInfo mi, object[] args)
		{
			depth++;
			try
			{
				object r = mi.Invoke(mi.IsStatic ? null : target, args);
				if (r is IEnumerator e && target is MonoBehaviour mb) mb.StartCoroutine(e);
			}
			catch (TargetInvocationException ex) { Exception(ex.InnerException); }
			finally { if (--depth == 0 && !inStep) Flush(); }
		}

		// ---- activation, destruction ----
		internal static void ActivationChanged(GameObject g)
		{
			foreach (Component c in g.comps.ToArray())
				if (c is MonoBehaviour m)
				{
					if (!g.activeInHierarchy) m.StopAllCoroutines();
					m.Sync();
				}
			foreach (Transform k in g.transform.kids.ToArray()) ActivationChanged(k.gameObject);
		}

		internal static void SetPrefab(GameObject g, bool prefab)
		{
			g.prefab = prefab;
			foreach (Transform k in g.transform.kids) SetPrefab(k.gameObject, prefab);
		}

		/// <summary>
		/// With no delay, and outside a step or message call, this stub destroys the object at
		/// once. Unity always holds the destruction until after the current Update loop.
		/// </summary>
		internal static void Destroy(Object o, float t)
		{
			if (Object.Dead(o) || o.dying) return;
			if (t > 0f) timed.Add((o, now + t));
			else if (inStep || depth > 0) { if (!pending.Contains(o)) pending.Add(o); }
			else DestroyNow(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (Object.Dead(o) || o.dying) return;
			if (o is Transform) { Add("Error: Destroying the transform component is not permitted. Destroy the GameObject instead."); return; }
			if (o is GameObject g)
			{
				var tree = new List<GameObject>();
				void Collect(GameObject x) { x.dying = true; tree.Add(x); foreach (Transform k in x.transform.kids) Collect(k.gameObject); }
				Collect(g);
				var ms = new List<MonoBehaviour>();
				foreach (GameObject x in tree) foreach (Component c in x.comps) { c.dying = true; if (c is MonoBehaviour m) ms.Add(m); }
				foreach (MonoBehaviour m in ms) Kill(m);
				foreach (GameObject x in tree) { foreach (Component c in x.comps) c.destroyed = true; x.destroyed = true; }
				g.transform.parentT?.kids.Remove(g.transform);
				g.transform.parentT = null;
			}
			else if (o is Component c)
			{
				c.dying = true;
				if (c is MonoBehaviour m) Kill(m);
				c.destroyed = true;
				c.go?.comps.Remove(c);
			}
			else o.destroyed = true;
		}

		static void Kill(MonoBehaviour m)
		{
			foreach (Coroutine c in routines) if (c.owner == (object)m) c.done = true;
			foreach (Inv i in invokes) if (i.mb == (object)m) i.done = true;
			if (m.live) { m.live = false; Message(m, "OnDisable"); }
			if (m.awoken) Message(m, "OnDestroy");
		}

		// ---- scenes ----
		internal static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) { Add("Error: Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
			// Outside a step or message call, this stub tears down the old scene and builds the
			// new one at once. Unity finishes a LoadScene only in the next frame.
			if (inStep || depth > 0) pendingScene = name; else DoLoad(name);
		}

		static void DoLoad(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && !g.prefab && !g.keep && g.transform.parentT == null) DestroyNow(g);
			Build(scenes[name]);
		}

		static void Build(Action build)
		{
			building++;
			try { build(); }
			finally { building--; }
			if (building > 0) return;
			for (int i = 0; i < monos.Count; i++) { MonoBehaviour m = monos[i]; if (!m.destroyed && !m.awoken) m.Sync(); }
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Transform parent, int mode, Vector3 pos, Quaternion rot)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null)
			{
				// Objects that are neither GameObjects nor components are shallow member copies
				// here, so their reference fields stay shared with the original. Unity copies
				// their serialised data instead.
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.id = ++nextId;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CopyTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (var kv in map.ToArray()) if (kv.Key is Component) CopyFields(kv.Key, kv.Value, map, 0);
			Transform t = root.transform;
			if (parent != null) { t.parentT = parent; parent.kids.Add(t); }
			if (mode == 2) { t.position = pos; t.rotation = rot; }
			else if (parent == null || mode == 1) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
			SetPrefab(root, parent != null && parent.gameObject.prefab);
			Wake(root);
			return map.TryGetValue(original, out object r) ? (Object)r : root;
		}

		static void Wake(GameObject g)
		{
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour m) m.Sync();
			foreach (Transform k in g.transform.kids.ToArray()) Wake(k.gameObject);
		}

		static GameObject CopyTree(GameObject s, Dictionary<object, object> map)
		{
			GameObject g = new GameObject(s.name) { prefab = true, layer = s.layer, tag = s.tag };
			g.activeSelfV = s.activeSelfV;
			map[s] = g;
			map[s.transform] = g.transform;
			g.transform.localPosition = s.transform.localPosition;
			g.transform.localRotation = s.transform.localRotation;
			g.transform.localScale = s.transform.localScale;
			foreach (Component c in s.comps)
			{
				if (c is Transform || c.destroyed) continue;
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				if (c is Behaviour b) ((Behaviour)n).enabledV = b.enabledV;
				g.Attach(n);
				if (n is MonoBehaviour m) monos.Add(m);
				map[c] = n;
			}
			foreach (Transform k in s.transform.kids)
			{
				if (k.destroyed) continue;
				GameObject kg = CopyTree(k.gameObject, map);
				kg.transform.parentT = g.transform;
				g.transform.kids.Add(kg.transform);
			}
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Transform) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))) || !Serializable(f.FieldType)) continue;
					f.SetValue(to, CopyValue(f.GetValue(from), map, depth) ?? Empty(f.FieldType, depth));
				}
		}

		static bool Serializable(Type t)
		{
			// Every value type counts as serialisable in this stub, so a custom struct without
			// [Serializable] is copied too. Unity copies such a struct only when it carries that
			// attribute.
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly && !typeof(Delegate).IsAssignableFrom(t);
		}

		// Unity's deserialisation never leaves serialised strings, arrays, lists or [Serializable] class fields null
		static object Empty(Type t, int depth)
		{
			if (t == typeof(string)) return "";
			if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
			if (t.IsValueType || typeof(Object).IsAssignableFrom(t) || depth >= 10) return null;
			object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			if (!(c is IList)) CopyFields(c, c, new Dictionary<object, object>(), depth + 1);
			return c;
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object r) ? r : o;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return n;
			}
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList n = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in l) n.Add(CopyValue(x, map, depth));
				return n;
			}
			if (depth >= 10) return null;
			Type t = v.GetType();
			object c = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, c, map, depth + 1);
			return c;
		}
	}

	public static class Time
	{
		public static float time => (float)Engine.now;
		public static float deltaTime => Engine.dt;
		public static float timeScale { get; set; } = 1f;
	}

	public static class Debug
	{
		public static void Log(object message) => Engine.Add(message?.ToString() ?? "Null");
		/// <summary>
		/// This stub ignores the context object. Unity uses it to link the message to that object
		/// in the editor's Console.
		/// </summary>
		public static void Log(object message, Object context) => Log(message);
		public static void LogWarning(object message) => Engine.Add("Warning: " + message);
		public static void LogWarning(object message, Object context) => LogWarning(message);
		public static void LogError(object message) => Engine.Add("Error: " + message);
		public static void LogError(object message, Object context) => LogError(message);
	}

	public static class Application
	{
		/// <summary>
		/// This stub only stores the value: the host steps the frames, so it paces nothing. In
		/// Unity it caps the frame rate.
		/// </summary>
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// This stub only logs the address, unlike Unity, which opens it.
		/// </summary>
		public static void OpenURL(string url) => Engine.Add("OpenURL " + url);
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
	}
}
