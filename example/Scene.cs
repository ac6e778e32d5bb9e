// The host's part: builds scene objects in code (art is a blank placeholder).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.SetParent(parent, false);
		if (!active) g.SetActive(false);
		return g;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component => Fill(Obj(name, parent).AddComponent<T>());

	// n children named prefix0.. each holding T, filled like a scene file would be.
	public static T[] Items<T>(string prefix, int n, Transform parent) where T : Component
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = Add<T>(prefix + i, parent);
		return a;
	}

	// What a scene file holds for fields the builder does not set: "" for strings, empty arrays, lists and
	// serializable classes, and a blank placeholder child for each widget, GameObject or audio reference (arrays get n).
	public static T Fill<T>(T c, int n = 8) where T : class
	{
		Transform parent = (c as Component)?.transform;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance))
		{
			if (f.IsStatic || f.IsNotSerialized || (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null)) continue;
			if (f.DeclaringType.Assembly == typeof(GameObject).Assembly) continue;
			Type t = f.FieldType;
			object v = f.GetValue(c);
			if (t == typeof(string)) { if (v == null) f.SetValue(c, ""); }
			else if (t.IsArray)
			{
				Type e = t.GetElementType();
				if (v != null && ((Array)v).Length > 0) continue;
				bool blank = Blank(e) && parent != null;
				Array a = Array.CreateInstance(e, blank ? n : 0);
				for (int i = 0; blank && i < n; i++) a.SetValue(Placeholder(e, f.Name + "_" + i, parent), i);
				f.SetValue(c, a);
			}
			else if (v == null && t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(t));
			else if (v == null && Blank(t) && parent != null) f.SetValue(c, Placeholder(t, f.Name, parent));
			else if (v == null && t.IsClass && t.IsSerializable && !typeof(Delegate).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null) f.SetValue(c, Fill(Activator.CreateInstance(t), n));
		}
		return c;
	}

	static bool Blank(Type t) => typeof(UIWidget).IsAssignableFrom(t) || t == typeof(UIProgressBar) || t == typeof(UIInput) || typeof(UITweener).IsAssignableFrom(t)
		|| t == typeof(GameObject) || t == typeof(AudioSource) || t == typeof(AudioClip);

	static object Placeholder(Type t, string name, Transform parent)
	{
		if (t == typeof(AudioClip)) return new AudioClip { name = name };
		GameObject g = Obj(name, parent);
		if (t == typeof(GameObject)) return g;
		if (typeof(UITweener).IsAssignableFrom(t)) { g.AddComponent<UISprite>(); UITweener tw = (UITweener)g.AddComponent(t); tw.enabled = false; return tw; }
		return g.AddComponent(t);
	}
}
