// The host's part: the champion prefabs, one common base a champion index; the champion class's own kit comes from Kit.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	public static readonly int[] ChampionIndices = { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 14, 15, 16, 25 };

	// The champions helper fills the champion's own fields, its skill table ps.ps[index] and its pools in g.sObjList.
	static partial void Kit(int index, GameObject prefab, mg_g g, mg_ps ps);

	// p_sta.cur_stat indices: 0 hp, 1 mana, 2 attack, 3 ability power, 4 armour, 5 magic resist, 6 crit, 7 cooldown %, 8 attack speed,
	// 9 move speed, 10 armour pen, 11 magic pen, 12 lifesteal, 14 hp regen (5 s), 15 mana regen, 18/19 evasion.
	static readonly string[] statBase = { "600", "300", "60", "0", "25", "30", "0", "0", "0.65", "340", "0", "0", "0", "0", "5", "3", "0", "0", "0", "0", "0", "0" };
	static readonly string[] statLevel = { "80", "40", "3", "0", "3", "1", "0", "0", "0.02", "0", "0", "0", "0", "0", "0.5", "0.5", "0", "0", "0", "0", "0", "0" };
	static readonly string[] expTable = { "0", "280", "660", "1140", "1720", "2400", "3180", "4060", "5040", "6120", "7300", "8580", "9960", "11440", "13020", "14700", "16480", "18360" };
	// The game's animator controller: values of "state" to state names.
	static readonly Dictionary<int, string> animatorStates = new Dictionary<int, string> { { 0, "idle" }, { 1, "run" }, { 2, "attack" }, { 10, "skill_0" }, { 11, "skill_1" }, { 12, "skill_2" }, { 13, "skill_3" }, { 21, "skill_1_1" }, { 22, "skill_2_1" }, { 99, "death" } };

	// The overhead bar every unit instantiates: bar 0 hp, 1 mana, 2 gauge, 3 shield, 4 xp; barSprite 0/3 team colour, 4 flag; label 0 name, 1 level.
	public static GameObject BarPrefab()
	{
		GameObject p = Engine.NewPrefab("bar");
		mg_bar b = p.AddComponent<mg_bar>();
		b.follow = p.AddComponent<UIFollowTarget>();
		b.bar = new UIProgressBar[5];
		b.barSprite = new UISprite[5];
		for (int i = 0; i < 5; i++)
		{
			b.bar[i] = Obj("bar" + i, p.transform).AddComponent<UIProgressBar>();
			b.barSprite[i] = Obj("barSprite" + i, p.transform).AddComponent<UISprite>();
		}
		b.bar[4].value = 0;
		b.bodySprite = Obj("body", p.transform).AddComponent<UISprite>();
		b.label = new[] { Obj("name", p.transform).AddComponent<UILabel>(), Obj("level", p.transform).AddComponent<UILabel>() };
		return p;
	}

	static GameObject Champion(int index, mg_g g, mg_ps ps, GameObject bar)
	{
		GameObject p = Engine.NewPrefab("cp_" + index);
		Transform t = p.transform;
		p.tag = "player";
		p_ctr c = UnitBase(p, 3.4f, bar, 4, 2, 3, 2.5f, statBase, statLevel);   // skin 0 and skin 1 ("<index>_1")
		p_sta s = c.p_sta;
		p_cc cc = c.p_cc;
		c.collTemp.center = new Vector3(0, 1, 0);
		c.objectType = objectType.Cp;
		c.resourceType = resourceType.Mana;
		c.objectIndex = index.ToString();
		c.uObjsw = true;
		c.cmAudioIndex = new int[2];
		c.sList = new string[0];
		c.returnObj = Obj("recallEffect", t, false);

		GameObject ts = Obj("ts", t);
		ts.tag = "ts";
		ts.AddComponent<CapsuleCollider>().isTrigger = true;
		c.collObj = ts.AddComponent<m_m_ts>();
		c.collObj.p_ctr = c;

		// vision colliders of the blue ("b", layer 14) and red ("r", layer 15) side
		c.fowColl = new CapsuleCollider[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject f = Obj(i == 0 ? "b" : "r", t);
			f.layer = 14 + i;
			c.fowColl[i] = f.AddComponent<CapsuleCollider>();
			c.fowColl[i].isTrigger = true;
			c.fowColl[i].radius = 6;
			f.AddComponent<mg_fow_list>().p_ctr = c;
		}

		GameObject bush = Obj("bushCheck", t);
		bsCheck bs = bush.AddComponent<bsCheck>();
		bs.p_ctr = c;
		bs.collTemp = bush.AddComponent<CapsuleCollider>();
		bs.collTemp.isTrigger = true;
		bs.collTemp.enabled = false;

		s.lList = (string[])expTable.Clone();
		s.spValue = new[] { "0", "0", "0", "0" };
		s.mspValue = new[] { "5", "5", "5", "3" };
		s.lspValue0 = new[] { "1", "3", "5", "7", "9" };
		s.lspValue1 = new[] { "1", "3", "5", "7", "9" };
		s.lspValue2 = new[] { "1", "3", "5", "7", "9" };
		s.lspValue3 = new[] { "6", "11", "16" };
		s.txValue = new[] { "60", "5" };      // xp for the kill: bxValue + txValue[1] a txValue[0] seconds played
		s.tgValue = new[] { "60", "5" };      // gold for the kill: bgValue + tgValue[1] a tgValue[0] seconds played
		s.bxValue = "200";
		s.bgValue = "300";
		s.xStore = "0";
		s.ogStore = "700";                    // starting gold
		s.ugStore = "0";
		s.cStore = "0";
		s.scStore = new[] { "0", "0", "0" };
		s.kcList = new[] { "0", "0" };
		s.gapList = new[] { "0", "15", "150" }; // 1 potion cooldown, 2 potion heal
		s.reValueList = new[] { "2", "60" };  // respawn: 10 + level x [0] + seconds played / [1]
		s.btnTime = new double[10];
		s.ivList = new p_sta.ivManager[6];
		for (int i = 0; i < 6; i++) s.ivList[i] = new p_sta.ivManager();
		s.tsObj = ts;
		cc.ccType = new int[20];

		Type type = typeof(mg_g).Assembly.GetType("p_" + index);
		MonoBehaviour champ = (MonoBehaviour)p.AddComponent(type);
		UIEventTrigger[] btn = new UIEventTrigger[5];
		for (int i = 0; i < 5; i++)
		{
			btn[i] = Obj("btn" + i, t).AddComponent<UIEventTrigger>();
			btn[i].onClick.Add(new EventDelegate(champ, "btn_" + i));
		}
		type.GetField("p_ctr").SetValue(champ, c);
		type.GetField("btnScript").SetValue(champ, btn);
		type.GetField("sObjList")?.SetValue(champ, new GameObject[0]);

		Kit(index, p, g, ps);
		Engine.RegisterResource("Cp/" + p.name, p);
		return p;
	}

	// The base a champion and a map unit share: body, movement, p_ctr + p_sta + p_cc, bullet/hit points, skin models, bar position, sync, sound and stats.
	static p_ctr UnitBase(GameObject o, float speed, GameObject bar, int points, int skins, int sounds, float barHeight, string[] stats, string[] levels)
	{
		Transform t = o.transform;
		o.layer = 10;
		PhotonView view = o.AddComponent<PhotonView>();
		CapsuleCollider body = o.AddComponent<CapsuleCollider>();
		Rigidbody rigid = o.AddComponent<Rigidbody>();
		rigid.isKinematic = true;
		rigid.useGravity = false;
		NavMeshAgent navi = o.AddComponent<NavMeshAgent>();
		navi.speed = speed;
		p_ctr c = o.AddComponent<p_ctr>();
		p_sta s = o.AddComponent<p_sta>();
		p_cc cc = o.AddComponent<p_cc>();
		c.view = view;
		c.tf = t;
		c.p_sta = s;
		c.p_cc = cc;
		c.rigid = rigid;
		c.Navi = navi;
		c.collTemp = body;
		c.barObj = bar;
		c.imsw = new bool[3];
		c.bulletPosition = new Transform[points];
		c.hitPosition = new Transform[points];
		for (int i = 0; i < points; i++)
		{
			string k = points > 1 ? i.ToString() : "";
			c.bulletPosition[i] = Obj("bullet" + k, t).transform;
			c.bulletPosition[i].localPosition = new Vector3(0, 1, 0.5f);
			c.hitPosition[i] = Obj("hit" + k, t).transform;
			c.hitPosition[i].localPosition = new Vector3(0, 1, 0);
		}
		Animator[] anims = new Animator[skins];
		SkinnedMeshRenderer[] meshes = new SkinnedMeshRenderer[skins];
		for (int i = 0; i < skins; i++)
		{
			GameObject model = Obj("model" + (skins > 1 ? i.ToString() : ""), t, i == 0);
			anims[i] = model.AddComponent<Animator>();
			anims[i].runtimeAnimatorController = new RuntimeAnimatorController { states = animatorStates };
			meshes[i] = model.AddComponent<SkinnedMeshRenderer>();
		}
		if (skins > 1)
		{
			c.objectList = anims;
			c.meshList = meshes;
		}
		c.anim = anims[0];
		c.meshTemp = meshes[0];
		c.shadowObj = Obj("shadow", t);
		c.movePointObj = Obj("movePoint", t).transform;
		c.targetPointObj = Obj("targetPoint", t).transform;
		c.barPosition = Obj("barPosition", t).transform;
		c.barPosition.localPosition = new Vector3(0, barHeight, 0);
		GameObject sync = Obj("sSync", t);
		sync.AddComponent<PhotonView>();
		c.sSync = sync.AddComponent<sSync>();
		c.sSync.p_ctr = c;
		GameObject audio = Obj("audio", t);
		c.cpAudio = audio.AddComponent<p_sound>();
		c.cpAudio.audioList = new AudioSource[sounds];
		for (int i = 0; i < sounds; i++) c.cpAudio.audioList[i] = audio.AddComponent<AudioSource>();

		s.p_ctr = c;
		s.valuePosition = c.barPosition;
		s.statInfo = new p_sta.statManager[stats.Length];
		s.statInfo_pl = new string[stats.Length];
		s.statInfo_t = new string[stats.Length];
		for (int i = 0; i < stats.Length; i++)
		{
			s.statInfo[i] = new p_sta.statManager { b = stats[i] };
			s.statInfo_pl[i] = levels?[i] ?? "0";
			s.statInfo_t[i] = "0";
		}
		cc.p_ctr = c;
		return c;
	}
}
