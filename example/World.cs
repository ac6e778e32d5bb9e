// The host's part: the map of the main scene. One lane on the diagonal from the blue base (-26, -26) to the red base (26, 26):
// nexus and a tower a team, minion waves, jungle camps with buffs, fountains, a wall and a bush, and their minimap markers.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static partial class Scenes
{
	static partial void World(mg_g g)
	{
		Physics.IgnoreLayerCollision(11, 11);   // the project's layer matrix: a team's search triggers skip its own units
		Physics.IgnoreLayerCollision(12, 12);
		for (int l = 0; l < 32; l++)              // a side's vision (14 blue, 15 red) meets only the other side's
		{
			Physics.IgnoreLayerCollision(14, l, l != 15);
			Physics.IgnoreLayerCollision(15, l, l != 14);
		}
		Transform map = Obj("map").transform;
		List<momp> momps = new List<momp>();
		List<tmp> tmps = new List<tmp>();
		List<nmp> nmps = new List<nmp>();
		mg_build build = Obj("mg_build", map).AddComponent<mg_build>();

		// projectiles in the shared pools: minion bolts 0/1, nexus 2/3, tower 4/5, jungle 13..15
		string[] shots = { "m_rb_0", "m_rb_0", "b_nb_0", "b_nb_0", "b_tb_0", "b_tb_0", "", "", "", "", "", "", "", "j_r_bb_0", "j_gb_0", "j_e_bb_0" };
		for (int i = 0; i < shots.Length; i++)
			if (shots[i].Length > 0)
			{
				GameObject s = g.sObjList[i] = Engine.NewPrefab(shots[i] + "_" + i);
				s.AddComponent(typeof(mg_g).Assembly.GetType(shots[i]));
				s.AddComponent<SphereCollider>().isTrigger = true;
			}

		for (int t = 1; t <= 2; t++)
		{
			float side = t == 1 ? -1 : 1;
			teamType team = (teamType)t;
			// fountain: heals its own team, hurts the other
			GameObject sp = Obj("fountain" + t, map);
			sp.transform.position = new Vector3(26 * side, 0, 26 * side);
			sp.AddComponent<BoxCollider>().size = new Vector3(10, 4, 10);
			sp.GetComponent<BoxCollider>().isTrigger = true;
			sp.AddComponent<mg_sp>().team = team;
			// nexus and tower (range 6, search radius 4)
			p_ctr nx = Unit("nexus" + t, objectType.Nx, team, new Vector3(20 * side, 0, 20 * side), map, Stats(3000, 150, 20), 4, g);
			Skill(nx.gameObject.AddComponent<b_n>(), "6");
			p_ctr tw = Unit("tower" + t, objectType.Tw, team, new Vector3(14 * side, 0, 14 * side), map, Stats(1500, 150, 20), 4, g);
			nx.objectName = Side(team) + " 넥서스";
			tw.objectName = Side(team) + " 포탑";
			build.barList.Add(new mg_build.barClass { p_ctr = nx, target = new[] { tw } });   // the nexus's body shows once its tower has fallen
			b_t bt = tw.gameObject.AddComponent<b_t>();
			Skill(bt, "6");
			bt.targetLine = tw.gameObject.AddComponent<LineRenderer>();
			nx.uObjsw = tw.uObjsw = true;
			nx.Navi.speed = tw.Navi.speed = 0;
			nx.p_sta.bgValue = tw.p_sta.bgValue = "150";
			nmps.Add(Marker<nmp>("nmp" + t));
			tmps.Add(Marker<tmp>("tmp" + t));
		}

		// minion waves: a melee and a ranged minion a team every 30 s, spawned in front of their tower; two of each are placed, parked until a wave takes them
		GameObject zen = Obj("mzen", map);
		zen.AddComponent<PhotonView>();
		mzen mz = zen.AddComponent<mzen>();
		mz.zGap = "30";
		mz.zObjInfo = new mzen.zObject[4];
		mz.zPosList = new Transform[4];
		mz.zObjOk = new int[4];
		for (int k = 0; k < 4; k++)
		{
			teamType team = k < 2 ? teamType.Blue : teamType.Red;
			float side = k < 2 ? -1 : 1;
			bool ranged = k % 2 == 1;
			mz.zObjInfo[k] = new mzen.zObject { objectIndex = ranged ? "101" : "100", line = lineType.mid, team = team };
			mz.zPosList[k] = Obj("zPos" + k, zen.transform).transform;
			mz.zPosList[k].position = new Vector3((ranged ? 9 : 5) * side, 0, (ranged ? 9 : 5) * side);
			Vector3[] root = { new Vector3(-14 * side, 0, -14 * side), Vector3.zero, new Vector3(-20 * side, 0, -20 * side) };
			for (int n = 0; n < 2; n++)
			{
				p_ctr m = Unit("minion" + k + "_" + n, objectType.Mo, team, mz.zPosList[k].position, map, Stats(ranged ? 300 : 450, ranged ? 23 : 12, 0), 2, g);
				m.objectIndex = mz.zObjInfo[k].objectIndex;
				m.objectName = Side(team) + (ranged ? " 원거리 미니언" : " 근거리 미니언");
				m.line = lineType.mid;
				m.p_sta.bxValue = "60";
				m.p_sta.bgValue = "20";
				Component ai = ranged ? m.gameObject.AddComponent<m_r>() : m.gameObject.AddComponent<m_m>();
				Skill(ai, ranged ? "4" : "1.5");
				ai.GetType().GetField("mRootList").SetValue(ai, root);
				ai.GetType().GetField("mzenIndex").SetValue(ai, 0);
				momps.Add(Marker<momp>("momp" + momps.Count));
			}
		}

		// jungle: twenty monsters in camps of two, respawning 20 s after death; 1/19 give the attack buff, 10/15 the crit and defence buff
		GameObject jz = Obj("jzen", map);
		jz.AddComponent<PhotonView>();
		jzen jungle = jz.AddComponent<jzen>();
		jz.AddComponent<mg_jg>();
		string[] kinds = { "j_g", "j_r", "j_r_b", "j_r_m", "j_e_b", "j_e_r" };
		jungle.jObjList = new p_ctr[20];
		jungle.jGap = new string[20];
		jungle.jNext = new double[20];
		jungle.jInitPos = new Vector3[20];
		for (int i = 0; i < 20; i++)
		{
			int camp = i / 2;
			Vector3 pos = camp < 5 ? new Vector3(-6 - 4 * camp, 0, 10) : new Vector3(6 + 4 * (camp - 5), 0, -10);
			p_ctr j = jungle.jObjList[i] = Unit("monster" + i, objectType.Mo, teamType.Mob, pos + new Vector3(i % 2 == 0 ? -0.75f : 0.75f, 0, 0), map, Stats(400, 15, 10), 0, g);
			j.p_sta.groupCode = "camp" + camp;
			j.objectName = "정글 몬스터";
			j.p_sta.bxValue = "100";
			j.p_sta.bgValue = "40";
			Skill(j.gameObject.AddComponent(typeof(mg_g).Assembly.GetType(kinds[i % 6])), i % 6 == 0 || i % 6 == 2 || i % 6 == 4 ? "4" : "1.5");
			jungle.jGap[i] = "20";
		}

		// sight: a wall (layer 13, "Wall") and a bush ("Bush" under the bush's named parent) south-east of the lane
		GameObject wall = Obj("wall0", map);
		wall.transform.position = new Vector3(8, 0, -24);
		wall.AddComponent<BoxCollider>().size = new Vector3(1, 4, 4);
		wall.layer = 13;
		wall.tag = "Wall";
		GameObject bush = Obj("bush0", map);
		bush.transform.position = new Vector3(26, 0, -24);
		GameObject grass = Obj("grass", bush.transform);
		grass.tag = "Bush";
		BoxCollider bc = grass.AddComponent<BoxCollider>();
		bc.size = new Vector3(4, 2, 4);
		bc.isTrigger = true;

		MatchMap.mompList = MatchMp.mompList = momps.ToArray();
		MatchMap.tmpList = MatchMp.tmpList = tmps.ToArray();
		MatchMap.nmpList = MatchMp.nmpList = nmps.ToArray();
	}

	static string Side(teamType team) => team == teamType.Blue ? "블루" : "레드";

	// hp, attack, armour; attack speed 1, move speed 300
	static string[] Stats(int hp, int atk, int armour)
	{
		string[] s = new string[22];
		for (int i = 0; i < 22; i++) s[i] = "0";
		s[0] = hp.ToString(); s[2] = atk.ToString(); s[4] = armour.ToString(); s[8] = "1"; s[9] = "300";
		return s;
	}

	// A map unit's base (as a champion's): p_ctr + p_sta + p_cc, PhotonView, NavMeshAgent, Animator, body collider, overhead bar;
	// with a search trigger ("ts", team layer 11 blue / 12 red) of the given radius when radius > 0. The scene's mg_g.pList holds it.
	static p_ctr Unit(string name, objectType type, teamType team, Vector3 pos, Transform parent, string[] stats, float radius, mg_g g)
	{
		GameObject o = Obj(name, parent);
		Transform t = o.transform;
		t.position = pos;
		o.tag = "minion";
		p_ctr c = UnitBase(o, 3, MatchBar, 1, 1, 2, 2, stats, null);
		p_sta s = c.p_sta;
		c.objectType = type;
		c.team = team;
		c.collTemp.center = new Vector3(0, 1, 0);   // the body centred as a champion's
		c.fowColl = new CapsuleCollider[0];
		if (radius > 0)
		{
			GameObject ts = Obj("ts", t);
			ts.tag = "ts";
			ts.layer = 10 + (int)team;
			CapsuleCollider tc = ts.AddComponent<CapsuleCollider>();
			tc.isTrigger = true;
			tc.radius = radius;
			tc.enabled = false;
			c.collObj = ts.AddComponent<m_m_ts>();
			c.collObj.p_ctr = c;
		}
		Fill(c);

		s.txValue = new[] { "60", "2" };      // exp for the kill: bxValue + txValue[1] per txValue[0] seconds played
		s.tgValue = new[] { "60", "1" };      // gold for the kill: bgValue + tgValue[1] per tgValue[0] seconds played
		s.bxValue = "0";
		s.bgValue = "0";
		s.xStore = s.ogStore = s.ugStore = s.cStore = "0";
		Fill(s);
		g.pList.Add(c);
		return c;
	}

	// The unit's attack (sList[0]) with its range, and its p_ctr.
	static void Skill(Component ai, string range)
	{
		Type type = ai.GetType();
		FieldInfo f = type.GetField("sList");
		Type it = f.FieldType.GetElementType();
		object s = Fill(Activator.CreateInstance(it));
		it.GetField("name").SetValue(s, "attack");
		it.GetField("time").SetValue(s, "0.5");
		it.GetField("range").SetValue(s, range);
		it.GetField("cool").SetValue(s, "1");
		Array a = Array.CreateInstance(it, 1);
		a.SetValue(s, 0);
		f.SetValue(ai, a);
		type.GetField("p_ctr").SetValue(ai, ai.GetComponent<p_ctr>());
		Fill(ai, 1);
	}

	// A minimap marker (inactive until its unit claims it).
	static T Marker<T>(string name) where T : Component
	{
		T m = Obj(name, MatchMap.transform, false).AddComponent<T>();
		m.GetType().GetField("tf").SetValue(m, m.transform);
		m.GetType().GetField("sprite").SetValue(m, m.gameObject.AddComponent<UISprite>());
		return m;
	}
}
