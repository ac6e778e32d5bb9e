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
		Scenes.ServerUrl = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("GAME_SERVER_URL") ?? "";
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
			case "enemy": Other(int.Parse(w[1]), new Vector3(float.Parse(w[2]), 0, float.Parse(w[3])), 2, "Enemy"); Engine.Step(); break;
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
			if (a.Contains(null)) output.Add("no object " + arg);
			else Engine.Call(c, method, a);   // what the handler throws goes to the log, as in a frame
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
		GameObject g = arg == null ? null : Find(arg);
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

	// Another player's champion (blue 1, red 2) as the network brings it: their client's Sendci and Sendon, and its death message.
	public static p_ctr Other(int champion, Vector3 pos, int team, string name)
	{
		p_ctr c = PhotonNetwork.InstantiateSceneObject("Cp/cp_" + champion, pos, Quaternion.identity, 0, null).GetComponent<p_ctr>();
		c.gameObject.AddComponent<otherClient>().p_ctr = c;
		Engine.Step();
		c.photonView.RPC("Sendci", PhotonTargets.All, team, 0, pos, "kr", 0, "spell_0", "spell_1");
		c.photonView.RPC("Sendon", PhotonTargets.All, name);
		return c;
	}

	// What a player would see: the active labels and the new log lines.
	public static List<string> Show()
	{
		List<string> o = new List<string>();
		foreach (UILabel l in UnityEngine.Object.FindObjectsOfType<UILabel>())
			if (l.gameObject.activeInHierarchy && l.enabled && l.alpha > 0 && !string.IsNullOrEmpty(l.text)) o.Add(l.gameObject.name + ": " + l.text);
		for (; shown < Engine.Log.Count; shown++) o.Add("log: " + Engine.Log[shown]);
		return o;
	}
}

// The other player's client, as far as this one sees it: when their champion's hp runs out, it sends the death as p_sta.setHPbar does for its own.
public class otherClient : MonoBehaviour
{
	public p_ctr p_ctr;

	void Update()
	{
		p_sta s = p_ctr.p_sta;
		if (p_ctr.uObjsw && p_ctr.mg_bar != null && p_ctr.mg_bar.bar[0].value <= 0)
			p_ctr.photonView.RPC("SendDie", PhotonTargets.All, s.tValue_0_last_id, s.tValue_0_last_time, 0, s.tValue_0, s.tValue_0_r);
	}
}
