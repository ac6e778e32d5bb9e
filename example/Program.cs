// The host's part: starts the login scene, runs frames and reads typed commands from standard input.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	public static void Main(string[] args)
	{
		if (args.Length > 0) Environment.SetEnvironmentVariable("GAME_SERVER_URL", args[0]);
		Game.Start();
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0 || line.StartsWith("#")) continue;
			Console.WriteLine("> " + line);
			foreach (string o in Game.Command(line)) Console.WriteLine(o);
		}
	}
}

public static class Game
{
	static int shown;

	// Registers the scenes, loads the login scene and runs its first frame.
	public static void Start()
	{
		Engine.Reset();
		Engine.RegisterScene("login", Scenes.LoginScene);
		Engine.RegisterScene("main", Scenes.MainScene);
		SceneManager.LoadScene("login");
		shown = 0;
		Engine.Step();
	}

	// One typed command; returns what it prints.
	public static List<string> Command(string line)
	{
		string[] w = line.Trim().Split(' ', 4, StringSplitOptions.RemoveEmptyEntries);
		List<string> output = new List<string>();
		switch (w[0])
		{
			case "click": Click(w[1], w[2], w.Length > 3 ? w[3] : null, output); Engine.Step(); break;
			case "type": Type(w[1], w[2], w.Length > 3 ? w[3] : "", output); Engine.Step(); break;
			case "press": Send(w[1], "OnPress", new object[] { w.Length < 3 || w[2] != "false" }, output); Engine.Step(); break;
			case "drag":
				UICamera.lastEventPosition += new Vector2(float.Parse(w[2]), float.Parse(w[3]));
				if (!Send(w[1], "OnDrag", new object[] { new Vector2(float.Parse(w[2]), float.Parse(w[3])) }, null)) Send(w[1], "OnDrag", new object[0], output);
				Engine.Step(); break;
			case "wait": Engine.Run(float.Parse(w[1])); break;
			case "show": output.AddRange(Show()); break;
			default: output.Add("unknown command: " + w[0]); break;
		}
		return output;
	}

	public static GameObject Find(string name)
	{
		GameObject g = GameObject.Find(name);
		if (g != null) return g;
		foreach (UnityEngine.Component c in UnityEngine.Object.FindObjectsOfType<UnityEngine.Component>()) if (c.gameObject.name == name) return c.gameObject;
		return null;
	}

	// Runs a handler as an NGUI button would: the first component of the object that has the method.
	static void Click(string obj, string method, string arg, List<string> output)
	{
		GameObject g = Find(obj);
		if (g == null) { output.Add("no object " + obj); return; }
		foreach (UnityEngine.Component c in g.GetComponents<UnityEngine.Component>())
		{
			MethodInfo m = c.GetType().GetMethods(BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance).FirstOrDefault(x => x.Name == method);
			if (m == null) continue;
			object[] a = m.GetParameters().Select(p => Arg(p.ParameterType, arg)).ToArray();
			m.Invoke(c, a);
			return;
		}
		output.Add("no method " + method + " on " + obj);
	}

	static object Arg(System.Type t, string arg)
	{
		if (t == typeof(string)) return arg ?? "";
		if (t == typeof(int)) return int.Parse(arg);
		if (t == typeof(float)) return float.Parse(arg);
		if (t == typeof(bool)) return arg == "true";
		GameObject g = Find(arg);
		if (t == typeof(GameObject)) return g;
		return g?.GetComponent(t);
	}

	static bool Send(string obj, string method, object[] args, List<string> output)
	{
		GameObject g = Find(obj);
		bool done = false;
		if (g != null) foreach (UnityEngine.Component c in g.GetComponents<UnityEngine.Component>()) done |= Engine.Call(c, method, args);
		if (!done) output?.Add("no " + method + " on " + obj);
		return done;
	}

	// Sets an input's value: type <object> <field>[i] <text>
	static void Type(string obj, string field, string text, List<string> output)
	{
		GameObject g = Find(obj);
		int i = field.Contains('[') ? int.Parse(field.Split('[', ']')[1]) : -1;
		string name = field.Split('[')[0];
		foreach (UnityEngine.Component c in g?.GetComponents<UnityEngine.Component>() ?? new UnityEngine.Component[0])
		{
			FieldInfo f = c.GetType().GetField(name);
			if (f == null) continue;
			object v = f.GetValue(c);
			if (i >= 0) v = ((Array)v).GetValue(i);
			if (v is UIInput input) input.value = text; else if (v is UILabel label) label.text = text;
			return;
		}
		output.Add("no field " + field + " on " + obj);
	}

	// What a player would see: the active labels, the last message, the champion's numbers, and the new log lines.
	public static List<string> Show()
	{
		List<string> o = new List<string>();
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (l.gameObject.activeInHierarchy && l.enabled && l.alpha > 0 && !string.IsNullOrEmpty(l.text)) o.Add(l.gameObject.name + ": " + l.text);
		if (mg_msg.GetInst != null) o.Add("message: " + mg_msg.GetInst.lastMsg);
		p_ctr me = mg_g.GetInst != null ? mg_g.GetInst.p_ctr : null;
		if (me != null)
		{
			// as p_sta.cur_stat/setHPbar/use_mana do: max minus damage taken plus healed; max minus mana used; gold counts from the start (sts)
			float hp = me.p_sta.cur_stat(0), mana = me.p_sta.cur_stat(1);
			float gold = mg_g.GetInst.stTemp > 0 ? mg_g.GetInst.hgFunc() : mg_b.GetInst.d_float(me.p_sta.ogStore) - mg_b.GetInst.d_float(me.p_sta.ugStore);
			o.Add("champion " + (me.objectIndex.Length > 3 ? mg_b.GetInst.d_str(me.objectIndex) : me.objectIndex) + ": hp " + Mathf.Clamp(hp - me.p_sta.tValue_0 + me.p_sta.tValue_0_r, 0, hp).ToString("0") + "/" + hp.ToString("0")
				+ ", mana " + Mathf.Clamp(mana - me.p_sta.umValue, 0, mana).ToString("0") + "/" + mana.ToString("0") + ", level " + me.p_sta.cLvFunc() + ", gold " + gold.ToString("0"));
		}
		for (; shown < Engine.Log.Count; shown++) o.Add("log: " + Engine.Log[shown]);
		return o;
	}
}
