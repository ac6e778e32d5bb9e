// Stand-in for the Unity engine's Object, GameObject, Component and Behaviour (plain, in-process): only what src/ and the stand-ins call.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed, dying;
		internal int id = ++Engine.nextId;
		string objName = "";
		public virtual string name { get => objName; set => objName = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";
		public override bool Equals(object o) => o is Object ob ? this == ob : o == null && destroyed;
		public override int GetHashCode() => id;
		internal static bool Dead(Object o) => (object)o == null || o.destroyed;
		public static bool operator ==(Object a, Object b) { bool x = Dead(a), y = Dead(b); return x || y ? x && y : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);

		public static void Destroy(Object obj) => Engine.Destroy(obj, 0f);
		public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
		public static void DontDestroyOnLoad(Object obj)
		{
			// Unlike Unity, which accepts only a root GameObject or a component on one and
			// otherwise just warns, this stub marks the root of whatever object it is given, even
			// a child.
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (g != null) g.transform.root.gameObject.keep = true;
		}
		public static T Instantiate<T>(T original) where T : Object => (T)Engine.Clone(original, null, 0, default, default);
		public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Engine.Clone(original, parent, 0, default, default);
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Engine.Clone(original, parent, worldPositionStays ? 1 : 0, default, default);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Engine.Clone(original, null, 2, position, rotation);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Engine.Clone(original, parent, 2, position, rotation);

		public static T FindObjectOfType<T>() where T : Object { foreach (T t in Engine.Live<T>()) return t; return null; }
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.Live<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal List<Component> comps = new List<Component>();
		internal bool activeSelfV = true, prefab, keep;
		string tagV = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Engine.objects.Add(this);
			transform = new Transform();
			Attach(transform);
		}

		public GameObject gameObject => this;
		/// <summary>
		/// The setter stores any string here, unlike Unity, which throws for a tag not defined in
		/// the project.
		/// </summary>
		public string tag { get => tagV; set => tagV = value; }
		public bool CompareTag(string t) => tagV == t;
		public bool activeSelf => activeSelfV;
		internal bool ActiveChain => activeSelfV && (transform.parentT == null || transform.parentT.gameObject.ActiveChain);
		public bool activeInHierarchy => !destroyed && !prefab && ActiveChain;
		public void SetActive(bool value)
		{
			if (activeSelfV == value || destroyed) return;
			activeSelfV = value;
			Engine.ActivationChanged(this);
		}

		internal void Attach(Component c) { c.go = this; comps.Add(c); }
		internal Component Add(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			if (c is MonoBehaviour m) { Engine.monos.Add(m); m.Sync(); }
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)Add(typeof(T));
		public Component AddComponent(Type componentType) => Add(componentType);

		public T GetComponent<T>() { foreach (Component c in comps) if (c is T t && !c.destroyed) return t; return default; }
		public Component GetComponent(Type type) { foreach (Component c in comps) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
		public T[] GetComponents<T>() { var l = new List<T>(); foreach (Component c in comps) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }
		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) { foreach (T t in InChildren<T>(includeInactive)) return t; return default; }
		public T[] GetComponentsInChildren<T>() => InChildren<T>(false).ToArray();
		public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren<T>(includeInactive).ToArray();
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parentT)
				if (t.gameObject.ActiveChain) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default;
		}
		internal List<T> InChildren<T>(bool inactive)
		{
			var l = new List<T>();
			void Walk(GameObject g)
			{
				if (!inactive && !g.ActiveChain) return;
				foreach (Component c in g.comps) if (c is T t && !c.destroyed) l.Add(t);
				foreach (Transform k in g.transform.kids.ToArray()) Walk(k.gameObject);
			}
			Walk(this);
			return l;
		}

		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			string last = path[path.Length - 1];
			foreach (GameObject g in Engine.objects.ToArray())
			{
				if (g.destroyed || g.name != last || !g.activeInHierarchy) continue;
				Transform t = g.transform; bool ok = true;
				for (int i = path.Length - 2; i >= 0 && ok; i--)
				{
					if (path[i] == "" && i == 0) { ok = t.parentT == null; break; }
					t = t.parentT;
					ok = t != null && t.name == path[i];
				}
				if (ok) return g;
			}
			return null;
		}
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go?.transform;
		public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
		public string tag { get => go.tag; set => go.tag = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => go.GetComponentInChildren<T>(includeInactive);
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => go.GetComponentsInChildren<T>(includeInactive);
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		internal bool enabledV = true;
		public bool enabled
		{
			get => enabledV;
			set { if (enabledV == value) return; enabledV = value; (this as MonoBehaviour)?.Sync(); }
		}
		public bool isActiveAndEnabled => enabledV && go != null && go.activeInHierarchy;
	}
}
