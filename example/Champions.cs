// The host's part: each champion's kit — its own inspector fields, its skill prefabs in mg_g's pools and its skill data in mg_ps.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	// Skill data, mg_ps.ps[N].sList[0..]: row 0 the passive and basic attack, rows 1..4 the skills (p_4's 5..7 its second casts), the
	// same at all 5 levels: c cooldown, m mana, r range, 0..9 value0..value9, k range indicator (mg_rb rCode, 3 = aim at a spot).
	// Missing: c 6, m 10, r 6, values 1, k none. mg_ps.Start encodes them. Each row's text (sIntro) names it with its cooldown, mana and range.
	static readonly Dictionary<int, string[]> Skills = new Dictionary<int, string[]>
	{
		[0] = new[] { "0=5 2=1", "0=2 1=30 2=4 3=30 4=1.5", "3=3 4=30", "r=3 0=3 1=15 2=0.4 4=6 5=20", "r=4 1=150 2=30" },
		[1] = new[] { "c=10 r=5 0=3 1=20 2=2 3=10", "r=3 0=60 1=0.5 2=1.5", "r=5 0=60 1=0.5 2=0.5", "r=3 0=0.5 1=10 2=0.2 4=30 5=5", "0=5 1=30" },
		[2] = new[] { "4=5 5=20 6=2", "r=5 0=40 1=0.8 2=10 3=2 4=50", "r=3 0=150 1=1.5 2=30", "r=5 1=1.5 2=30", "r=5 0=150" },
		[3] = new[] { "0=30", "1=30", "1=4 2=200 3=30", "0=60 1=0.5", "0=6 1=40" },
		[4] = new[] { "1=20", "0=60 1=0.8", "0=60 1=0.5", "r=4 0=60 1=0.5", "r=5 0=100 1=0.8 2=10", "0=40 1=0.5 2=10 3=100", "1=20", "1=20" },
		[5] = new[] { "1=5 2=0.3 3=2 4=20 5=20 6=2", "0=40 1=0.5", "1=60 2=0.5", "0=30 1=1.5 2=30 4=150", "r=5 0=3 1=0.5 3=20 4=0.1" },
		[6] = new[] { "0=100 3=0.1", "0=60 1=0.5 2=20 3=0.1 4=50 5=20 6=2 7=5 8=0.2 9=50", "2=60 3=0.05", "1=60 2=0.05 3=0.3 7=30", "k=3 3=150 4=0.5" },
		[7] = new[] { "", "0=60 1=0.6", "0=30", "0=40 1=0.5 3=20 4=0.1", "k=3 1=1.5 2=150 3=0.6" },
		[8] = new[] { "", "k=3 1=60 2=0.5 3=1.5 4=30 5=20 6=0.2", "r=5 1=80 2=0.5", "k=3 1=60 2=0.5 3=1.5", "0=100 1=0.5" },
		[9] = new[] { "", "m=20 0=8 1=60 2=30 3=1.5 4=300", "m=20 0=20 1=0.2", "m=20 0=20 1=5", "c=40 1=30" },
		[10] = new[] { "", "0=60 1=0.6", "", "0=60 1=0.5 2=0.5 3=2", "0=150 1=0.6" },
		[11] = new[] { "", "0=40 1=0.1 2=0.5", "0=20 1=0.2 2=20", "1=20 2=0.5", "2=20 3=40" },
		[14] = new[] { "0=3 1=20", "0=60 1=0.6 2=0.3 3=2", "0=60 1=0.5", "1=60 2=0.5 3=0.3", "0=100 1=0.5 2=0.5" },
		[15] = new[] { "", "0=40 1=0.5", "0=60 1=0.5", "0=60 1=0.5", "1=30 2=100 3=0.5 4=0.01" },
		[16] = new[] { "0=10 1=0.1", "0=40 1=0.4", "c=14 0=40 1=0.4", "0=60 1=0.5", "0=100 1=0.6" },
		[25] = new[] { "", "0=60 1=0.6", "0=40 1=0.5", "", "0=3 1=80 2=0.5 3=0.5" },
	};

	// Skill prefabs by mg_g pool index (sObjPool / sObjList), "index:class[:box]" (box: a standing hit area in front, else a bullet
	// sphere of radius 1 unless the class has its own collider); the other indices a champion plays are Match's placeholder effects.
	static readonly Dictionary<int, string> Pools = new Dictionary<int, string>
	{
		[0] = "", [1] = "", [2] = "20:ps_2_p", [3] = "22:pb_3_a 23:ps_3_p 24:pb_3_e 27:pb_3_a", [4] = "40:pb_4_0 41:pb_4_0_1 43:pb_4_1 46:pb_4_3",
		[5] = "35:pb_5_3 36:pb_5_3_1 37:pb_5_p", [6] = "47:pb_6_a 48:pb_6_0 50:pb_6_3 51:pb_6_3_1", [7] = "72:pb_7_a 73:pb_7_0 74:pb_7_3",
		[8] = "52:pb_8_a 53:pb_8_0 54:pb_8_1 55:pb_8_2", [9] = "71:pb_9_0", [10] = "58:pb_10_0:box 59:pb_10_0_1 61:pb_10_1 62:pb_10_0_d:box", [11] = "",
		[14] = "28:pb_14_a 29:pb_14_0 30:pb_14_1 33:pb_14_2 34:pb_14_3", [15] = "88:pb_15_0 89:pb_15_0 90:pb_15_0 91:pb_15_3",
		[16] = "66:pb_16_a 67:pb_16_0 68:pb_16_1 69:pb_16_2 70:pb_16_3", [25] = "83:pb_25_a 84:pb_25_0 85:pb_25_1 86:pb_25_1_1:box 87:pb_25_3",
	};

	static partial void Kit(int index, GameObject prefab, mg_g g, mg_ps ps)
	{
		ps.ps[index] = new mg_ps.sLv { sList = Skills[index].Select(Row).ToArray() };
		Assembly game = typeof(p_ctr).Assembly;
		p_ctr p = prefab.GetComponent<p_ctr>();
		Component champ = prefab.GetComponent(game.GetType("p_" + index));
		FieldInfo list = champ.GetType().GetField("sObjList");
		if (list != null)
		{
			GameObject[] s = new GameObject[4];
			for (int k = 0; k < 4; k++)
			{
				s[k] = Obj("s" + k, prefab.transform, false);
				Type t = game.GetType("ps_" + index + "_" + k);
				if (t != null) Fit(s[k].AddComponent(t), p, champ);
			}
			list.SetValue(champ, s);
		}
		Fit(champ, p, champ);
		if (prefab.GetComponentInChildren<ps_5_1>(true) is ps_5_1 b) { Area(b.bObj.AddComponent<BoxCollider>()); Fit(b.bObj.AddComponent<pb_5_1>(), p, champ); }
		foreach (string e in Pools[index].Split(' ', StringSplitOptions.RemoveEmptyEntries))
		{
			string[] a = e.Split(':');
			int i = int.Parse(a[0]);
			GameObject o = g.sObjList[i] = Engine.NewPrefab(a[1]);
			Component c = o.AddComponent(game.GetType(a[1]));
			Fit(c, null, null);
			if (a.Length > 2) Area(o.AddComponent<BoxCollider>());
			else if (o.GetComponent<Collider>() == null) { SphereCollider s = o.AddComponent<SphereCollider>(); s.isTrigger = true; s.radius = 1; }
			if (c is pb_3_a b3) b3.rBullet = i == 27;
			if (c is pb_15_0 b15) b15.objectIndex = i;
			if (c is pb_10_1) o.tag = "s_10_1";   // the wind wall that stops projectiles
			g.sObjCount[i] = 2;
		}
	}

	static mg_ps.sInfo Row(string line, int row)
	{
		Dictionary<string, string> v = new Dictionary<string, string>();
		foreach (string kv in line.Split(' ', StringSplitOptions.RemoveEmptyEntries)) v[kv.Split('=')[0]] = kv.Split('=')[1];
		string[] L(string key, string missing) => Enumerable.Repeat(v.TryGetValue(key, out string s) ? s : missing, 5).ToArray();
		string[] c = L("c", "6"), m = L("m", "10"), r = L("r", "6");
		return new mg_ps.sInfo
		{
			sIntro = (row == 0 ? "패시브와 기본 공격" : "스킬 " + row) + ": 재사용 대기시간 " + c[0] + "초, 마나 " + m[0] + ", 사거리 " + r[0],
			nValue = "", mValue = m, cValue = c, rValue = r, rCode = int.Parse(v.TryGetValue("k", out string k) ? k : "999"),
			value0 = L("0", "1"), value1 = L("1", "1"), value2 = L("2", "1"), value3 = L("3", "1"), value4 = L("4", "1"),
			value5 = L("5", "1"), value6 = L("6", "1"), value7 = L("7", "1"), value8 = L("8", "1"), value9 = L("9", "1"),
		};
	}

	// A prefab part's inspector references, as its scene file would hold them: "tf" is its own transform, other transforms and objects are
	// (inactive) children, colliders are triggers on it, p_ctr fields the champion's, the champion class its own, serializable classes two skins.
	static void Fit(object c, p_ctr p, Component champ, Transform at = null)
	{
		at ??= (c as Component)?.transform;
		foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
		{
			Type t = f.FieldType, e = t.IsArray ? t.GetElementType() : t;
			object v = f.GetValue(c);
			if (f.IsNotSerialized || f.DeclaringType.Assembly == typeof(GameObject).Assembly || (t.IsArray ? v != null && ((Array)v).Length > 0 : v != null && !t.IsValueType)) continue;
			if (f.Name == "objList" && t == typeof(Transform[]))   // the orbs of an arc, in a frame turned a quarter round (their x runs backwards along the throw)
			{
				Transform arc = Obj("arc", at).transform;
				arc.localRotation = Quaternion.Euler(0, 90, 0);
				f.SetValue(c, new[] { Obj("orb0", arc).transform, Obj("orb1", arc).transform });
			}
			else if (t.IsArray)
			{
				Array a = Array.CreateInstance(e, e == typeof(GameObject) ? 6 : e == typeof(Transform) ? 4 : 2);
				for (int i = 0; i < a.Length; i++) a.SetValue(Part(e, f.Name + i, at, p, champ), i);
				if (a.GetValue(0) != null) f.SetValue(c, a);
			}
			else if (t == typeof(Transform) && f.Name == "tf") f.SetValue(c, at);
			else if (Part(t, f.Name, at, p, champ) is object o) f.SetValue(c, o);
		}
		if (c is Component) Fill(c, 2);
	}

	// A hit area: a trigger 2 to 3 wide and 3 to 4 long in front of its object.
	static void Area(Collider c)
	{
		c.isTrigger = true;
		if (c is BoxCollider b) { b.size = new Vector3(2, 2, 3); b.center = new Vector3(0, 0, 1.5f); }
		if (c is CapsuleCollider k) { k.radius = 1.5f; k.height = 4; k.direction = 2; k.center = new Vector3(0, 0, 1.5f); }
	}

	static object Part(Type t, string name, Transform at, p_ctr p, Component champ)
	{
		if (t == typeof(Transform)) return Obj(name, at).transform;
		if (t == typeof(GameObject)) return Obj(name, at, false);
		if (t == typeof(p_ctr)) return name == "target" ? null : p;
		if (champ != null && t == champ.GetType()) return champ;
		if (typeof(Collider).IsAssignableFrom(t)) { Collider c = (Collider)at.gameObject.AddComponent(t); Area(c); c.enabled = false; return c; }
		if (t == typeof(Xft.XWeaponTrail)) return Obj(name, at).AddComponent(t);
		if (t.IsClass && t.IsSerializable && t.Assembly == typeof(p_ctr).Assembly && t.GetConstructor(Type.EmptyTypes) != null) { object o = Activator.CreateInstance(t); Fit(o, p, champ, at); return o; }
		return null;
	}
}
