// The host's part: the room and the match of the main scene (pick screen, HUD, shop, minimap, cameras, champions); the map itself comes from World.
using System;
using System.Collections.Generic;
using UnityEngine;

public static partial class Scenes
{
	// The world helper builds fountains, towers, nexus, minions, jungle, fog and bushes here (markers go to MatchMap/MatchMp lists).
	static partial void World(mg_g g);

	/// <summary>
	/// MatchMap and MatchMp are public and static so World can add its tower, nexus and minion
	/// markers. They are set partway through Match, before World runs.
	/// </summary>
	public static mg_map MatchMap;
	public static mg_mp MatchMp;
	/// <summary>
	/// MatchBar is set before any champion is built, because Champion passes it on as each unit's
	/// barObj.
	/// </summary>
	public static GameObject MatchBar;   // the overhead bar prefab (mg_bar) units instantiate

	// Shop items: code, name, price, stat indices, stat values, parts, unique option.
	static readonly (string code, string name, string price, string[] si, string[] sv, string[] parts, string unique)[] items =
	{
		("1", "루비 수정", "400", new[] { "0" }, new[] { "150" }, new string[0], null),
		("2", "롱소드", "350", new[] { "2", "14" }, new[] { "10", "1" }, new string[0], null),
		("20", "생명의 검", "1100", new[] { "0", "2" }, new[] { "300", "25" }, new[] { "1", "2" }, null),
		("9", "견습생의 반지", "450", new[] { "0", "3" }, new[] { "100", "15" }, new string[0], "시작 아이템은 하나만 가질 수 있습니다."),
		("4", "사냥용 칼", "300", new[] { "14" }, new[] { "5" }, new string[0], "몬스터에게서 얻는 경험치 2배"),
	};

	/// <summary>
	/// Holds 22 names, one per stat index, in the same order as the p_sta.cur_stat indices. "-"
	/// marks indices 16, 17, 20 and 21. A clone is stored in g.sInfoName.
	/// </summary>
	static readonly string[] statNames = { "체력", "마나", "공격력", "주문력", "방어력", "마법 저항력", "치명타", "쿨다운 감소", "공격 속도", "이동 속도",
		"방어구 관통력", "마법 관통력", "생명력 흡수", "주문 흡혈", "체력 회복", "마나 회복", "-", "-", "물리 회피", "마법 회피", "-", "-" };

	/// <summary>
	/// Comp creates a child object and adds one component to it. The active flag passes straight
	/// through to Obj, so an inactive child still gets its component.
	/// </summary>
	static T Comp<T>(string name, Transform parent, bool active = true) where T : Component => Obj(name, parent, active).AddComponent<T>();

	static UILabel Label(string name, Transform parent, string text = "") { UILabel l = Comp<UILabel>(name, parent); l.text = text; return l; }

	/// <summary>
	/// Many names its children prefix0 to prefix(n-1) and returns their components in that order.
	/// </summary>
	static T[] Many<T>(string prefix, int n, Transform parent) where T : Component
	{
		T[] a = new T[n];
		for (int i = 0; i < n; i++) a[i] = Comp<T>(prefix + i, parent);
		return a;
	}

	/// <summary>
	/// Tween adds the tween disabled, so nothing plays until game code enables it. from and to are
	/// applied only to TweenAlpha; a TweenPosition gets only the duration, and those two arguments
	/// are ignored for it.
	/// </summary>
	static T Tween<T>(GameObject o, float from, float to, float duration) where T : UITweener
	{
		T tw = o.AddComponent<T>();
		tw.enabled = false;
		tw.duration = duration;
		if (tw is TweenAlpha a) { a.from = from; a.to = to; }
		return tw;
	}

	/// <summary>
	/// Call attaches fixed arguments to a delegate. For example, Call(g, "btnSp", "1") invokes
	/// btnSp with "1" on each click.
	/// </summary>
	static EventDelegate Call(MonoBehaviour target, string method, params object[] args) => new EventDelegate(target, method) { parameters = args };

	static UIEventTrigger Button(string name, Transform parent, EventDelegate d, bool active = true)
	{
		UIEventTrigger b = Comp<UIEventTrigger>(name, parent, active);
		b.onClick.Add(d);
		return b;
	}

	/// <summary>
	/// Builds the room, HUD, shop, minimap and other match objects, then the champions, then the
	/// map. The order matters: Champion fills g.sObjList and ps.ps entries that must already exist,
	/// and World runs last so it sees mg_g and MatchMap fully filled.
	/// </summary>
	static partial void Match()
	{
		Transform hud = Obj("hud").transform;
		// Scales the HUD so one unit equals two screen heights' worth of pixels. On a 1080-pixel
		// screen the scale is about 0.00185, so 1080 pixels span 2 units, which matches the UI
		// camera's orthographic size of 1 (half-height 1).
		hud.localScale = Vector3.one * (2f / Screen.height);   // NGUI's root: a unit a pixel under the UI camera

		// cameras: the game camera follows cmr_ctr (enabled at the start of the match); the UI camera for NGUI positions
		GameObject cmr = Obj("cmr");
		cmr_ctr cc = cmr.AddComponent<cmr_ctr>();
		Camera main = Comp<Camera>("mainCam", cmr.transform);
		main.tag = "MainCamera";
		// The game camera sits 14 up and 9 back from the rig and is pitched 55° down. It starts
		// disabled.
		main.transform.localPosition = new Vector3(0, 14, -9);
		main.transform.localRotation = Quaternion.Euler(55, 0, 0);
		main.enabled = false;
		cc.cmrObj = new Behaviour[] { main };
		cc.audioTemp = cmr.AddComponent<AudioSource>();
		cc.dEffect = Comp<UISprite>("deathScreen", hud);
		cc.dEffect.enabled = false;
		cc.dLabel = new[] { Label("deathText", hud, "부활까지"), Label("deathTime", hud) };
		// The death screen sprite and both of its labels start hidden.
		cc.dLabel[0].enabled = cc.dLabel[1].enabled = false;
		Camera ui = Comp<Camera>("uiCam", null);
		ui.orthographic = true;
		ui.orthographicSize = 1;
		ui.transform.position = new Vector3(0, 0, -10);
		// Sets NGUI's current camera and puts the last event position at the screen centre, so UI
		// code has values before any real input arrives.
		UICamera.currentCamera = ui;
		UICamera.lastEventPosition = new Vector2(Screen.width / 2f, Screen.height / 2f);

		// mg_g with its room (pick screen), loading cover and HUD
		GameObject go = Obj("mg_g");
		go.AddComponent<PhotonView>();
		mg_g g = go.AddComponent<mg_g>();
		g.country = "kr";
		g.sgValue = "2";
		// Search, room and loading start inactive and are stored in that order in waitObj. guiObj
		// holds the HUD at 0 and the shop at 1.
		GameObject search = Obj("search", null, false), room = Obj("room", null, false), loading = Obj("loading", null, false);
		g.waitObj = new[] { search, room, loading };
		GameObject shop = Obj("shop", null, false);
		g.guiObj = new[] { hud.gameObject, shop };
		g.managerObject = new[] { Obj("units").transform, Obj("points").transform, Obj("effects").transform };

		Transform champs = Obj("champs", room.transform).transform;
		g.clSprite = new UISprite[ChampionIndices.Length];
		// clSprite follows ChampionIndices order, not champion number. For example, clSprite[12]
		// is champion 14, with sprite name "14_0".
		for (int i = 0; i < ChampionIndices.Length; i++)
		{
			g.clSprite[i] = Comp<UISprite>(ChampionIndices[i].ToString(), champs);
			g.clSprite[i].spriteName = ChampionIndices[i] + "_0";
		}
		// Every player-slot array in the room has eight entries. The "me" markers are created
		// inactive.
		g.tLabel_name = Many<UILabel>("name", 8, room.transform);
		g.tSprite_icon = Many<UISprite>("icon", 8, room.transform);
		g.tSprite_border = Many<UISprite>("border", 8, room.transform);
		g.tSprite_type = Many<UISprite>("typeIcon", 8, room.transform);
		g.tLabel_type = Many<UILabel>("type", 8, room.transform);
		g.tSprite_me = new UISprite[8];
		for (int i = 0; i < 8; i++) g.tSprite_me[i] = Comp<UISprite>("me" + i, room.transform, false);
		g.tSprite_spell_1 = Many<UISprite>("spellA", 8, room.transform);
		g.tSprite_spell_2 = Many<UISprite>("spellB", 8, room.transform);
		g.rdLabel = Label("ready", room.transform, "준비");
		g.cdLabel = Label("countdown", room.transform);

		GameObject cover = Obj("cover", loading.transform);
		cover.AddComponent<UISprite>();
		// The loading cover fades from 1 to 0 over 1 s and then calls offWaitObj. The start label
		// fades over 2 s but has no finish callback.
		g.TA_wait = Tween<TweenAlpha>(cover, 1, 0, 1);
		g.TA_wait.onFinished.Add(new EventDelegate(g, "offWaitObj"));
		g.stLabel = Label("start", loading.transform);
		g.TA_wait2 = Tween<TweenAlpha>(g.stLabel.gameObject, 1, 0, 2);

		g.cmrList = new[] { main, ui };
		// 213 placeholder clips named clip0 to clip212, each with volume 0.5, in two arrays of the
		// same length.
		g.clipList = new AudioClip[213];
		g.clipVolume = new float[213];
		for (int i = 0; i < 213; i++) { g.clipList[i] = new AudioClip { name = "clip" + i }; g.clipVolume[i] = 0.5f; }

		Transform values = Obj("values").transform;
		// Ten floating value labels, each inactive. Each has a position tween and a fade, and the
		// fade's end calls func_end on its own valueView.
		g.valueViewList = new valueView[10];
		for (int i = 0; i < 10; i++)
		{
			GameObject v = Obj("value" + i, values, false);
			valueView vv = g.valueViewList[i] = v.AddComponent<valueView>();
			vv.valueLabel = v.AddComponent<UILabel>();
			vv.TP = Tween<TweenPosition>(v, 0, 0, 1);
			vv.TA = Tween<TweenAlpha>(v, 1, 0, 1);
			vv.TA.onFinished.Add(new EventDelegate(vv, "func_end"));
		}

		// HUD
		g.stateViewLabel = new[] { Label("ping", hud), Label("fps", hud) };
		g.gameTimeLabel = Label("time", hud);
		g.gLabel = Label("gold", hud, "0");
		g.fpsLabel = Label("fpsCounter", hud);
		g.gsLabel = new[] { Label("blueKills", hud, "0"), Label("redKills", hud, "0") };
		g.lxLabel = new[] { Label("level", hud), Label("xp", hud), Label("xpNext", hud) };
		g.pvLabel = new[] { Label("hp", hud), Label("mana", hud) };
		g.pBar = Many<UIProgressBar>("pBar", 4, hud);
		g.pLabel = new[] { Label("player", hud), Label("pLabel1", hud), Label("pGold", hud), Label("cs", hud), Label("kda", hud) };
		g.pSprite = new[] { Comp<UISprite>("portrait", hud) };
		g.pivSprite = Many<UISprite>("inv", 6, hud);
		GameObject stat = Obj("stat", hud, false);
		g.staLabel = Many<UILabel>("stat", 20, stat.transform);
		g.slLabel = Many<UILabel>("skillLevel", 4, hud);
		g.slObj = new GameObject[4];
		g.spObj = new GameObject[4];
		// The skill-lock objects are indexed 0 to 3. Each skill-point button is inactive and
		// passes btnSp a one-based string, "1" to "4".
		for (int i = 0; i < 4; i++)
		{
			g.slObj[i] = Obj("skillLock" + i, hud);
			g.spObj[i] = Button("sp" + (i + 1), hud, Call(g, "btnSp", (i + 1).ToString()), false).gameObject;
		}
		g.bushViewTA = Tween<TweenAlpha>(Obj("bushView", hud), 0, 0, 0.5f);
		// The victory and defeat panels start inactive, and both OK buttons call the same
		// btn_rs_ok.
		g.rsObj = new[] { Obj("victory", null, false), Obj("defeat", null, false) };
		Button("resultOk", g.rsObj[0].transform, new EventDelegate(g, "btn_rs_ok"));
		Button("resultOk2", g.rsObj[1].transform, new EventDelegate(g, "btn_rs_ok"));
		g.sInfoName = (string[])statNames.Clone();
		// All 92 pool slots first get a particle placeholder, and every sObjCount starts at 0. Kit
		// later overwrites specific slots (for example 20) with skill prefabs and sets their count
		// to 2.
		g.sObjPool = new mg_g.Pool[92];
		g.sObjList = new GameObject[92];
		g.sObjCount = new int[92];
		for (int i = 0; i < 92; i++) { g.sObjPool[i] = new mg_g.Pool(); g.sObjList[i] = Effect("effect" + i); }
		Fill(g, 1);

		// pick screen: skins, summoner spells, play type
		mg_pick pick = Comp<mg_pick>("mg_pick", room.transform);
		pick.skinList = Many<UISprite>("skin", 4, room.transform);
		pick.borderList = Many<UISprite>("skinBorder", 4, room.transform);
		GameObject spWin = Obj("spellWindow", room.transform);
		pick.spObj = new[] { spWin };
		pick.spLabel = new[] { Label("spellTitle", spWin.transform), Label("spellName", spWin.transform), Label("spellInfo", spWin.transform) };
		pick.spSprite = new[] { Comp<UISprite>("spell1", room.transform), Comp<UISprite>("spell2", room.transform) };
		pick.spListSprite = new UISprite[8];
		for (int i = 0; i < 8; i++) { pick.spListSprite[i] = Comp<UISprite>(i.ToString(), spWin.transform); pick.spListSprite[i].spriteName = "spell_" + i; }
		pick.typeString = new[] { "공격형 전투", "자유 전투", "연습 모드", "AI 대전", "AI 연습" };
		pick.typeSprite = Many<UISprite>("playType", 5, room.transform);

		// summoner spells (index = "spell_N"): names, descriptions, cooldowns
		GameObject psObj = Obj("mg_ps");
		psObj.AddComponent<PhotonView>();
		mg_ps ps = psObj.AddComponent<mg_ps>();
		// The spell names, descriptions and cooldowns are parallel arrays of eight. Index N
		// matches the "spell_N" sprites in the pick window.
		ps.spnTemp = new[] { "강타", "점멸", "회복", "점화", "유체화", "방어막", "탈진", "정화" };
		ps.spiTemp = new[] { "가까운 적 미니언에게 고정 피해를 줍니다.", "바라보는 방향으로 순간이동합니다.", "체력을 회복하고 이동 속도가 빨라집니다.", "적 챔피언을 불태웁니다.",
			"이동 속도가 크게 빨라집니다.", "피해를 흡수하는 보호막을 얻습니다.", "적 챔피언을 약화시킵니다.", "재사용 대기시간만 돕니다." };
		ps.spcTemp = new[] { "40", "300", "240", "210", "180", "180", "210", "210" };
		// Each of the 26 entries starts with an empty sList, so indices with no champion still
		// hold an sLv. Kit replaces the entries listed in ChampionIndices.
		ps.ps = new mg_ps.sLv[26];
		for (int i = 0; i < 26; i++) ps.ps[i] = new mg_ps.sLv { sList = new mg_ps.sInfo[0] };

		// HUD skill bars: 0 attack, 1..4 skills, 5 potion, 6/7 summoner spells, 8 recall
		GameObject keyObj = Obj("mg_key", hud);
		mg_key key = keyObj.AddComponent<mg_key>();
		string[] barNames = { "key0", "key1", "key2", "key3", "key4", "potion", "summoner1", "summoner2", "recall" };
		key.barList = new mg_key.skillBar[9];
		key.barCollSW = new bool[9];
		key.btnScript = new UIEventTrigger[5];
		// Nine bars in barNames order, each starting with its cooldown bar at 0. Only the first
		// five (attack and the four skills) get a trigger and an mg_rb with sCode equal to the bar
		// index. Potion, summoner spells and recall get separate buttons below.
		for (int i = 0; i < 9; i++)
		{
			GameObject b = Obj(barNames[i], hud);
			key.barList[i] = new mg_key.skillBar
			{
				bar = Comp<UIProgressBar>("cool", b.transform),
				barSprite = Comp<UISprite>("frame", b.transform),
				skillSprite = Comp<UISprite>("icon", b.transform),
				barTimeLabel = Label("cool" + i, b.transform),
				subSkillSprite = Comp<UISprite>("sub", b.transform),
				barName = Label(barNames[i] + "Name", b.transform)
			};
			key.barList[i].bar.value = 0;
			if (i < 5)
			{
				key.btnScript[i] = b.AddComponent<UIEventTrigger>();
				mg_rb rb = b.AddComponent<mg_rb>();
				rb.trigger = key.btnScript[i];
				rb.sCode = i;
				rb.target = Obj("knob", b.transform).transform;
			}
		}
		key.barList[5].skillSprite.spriteName = "potion";
		key.barList[8].skillSprite.spriteName = "recall";
		Button("potionBtn", hud, new EventDelegate(g, "puFunc"));
		Button("recallBtn", hud, new EventDelegate(g, "returnBtn"));
		Button("summoner1Btn", hud, new EventDelegate(ps, "spellFunc0"));
		Button("summoner2Btn", hud, new EventDelegate(ps, "spellFunc1"));

		// skill aim indicators
		GameObject rangeObj = Obj("range");
		mg_range range = rangeObj.AddComponent<mg_range>();
		range.tf = rangeObj.transform;
		range.rParticle = new ParticleSystem[5];
		for (int i = 0; i < 5; i++) range.rParticle[i] = Comp<ParticleSystem>("aim" + i, rangeObj.transform, false);
		range.r2Obj = new[] { Obj("line0", rangeObj.transform).transform, Obj("line1", rangeObj.transform).transform };
		range.r3Obj = new[] { Obj("area0", rangeObj.transform).transform, Obj("area1", rangeObj.transform).transform };

		// movement: joystick, and dragging the ground (mg_ctr's OnMouseDrag through the game camera)
		GameObject joy = Obj("joystick", hud);
		UIJoystick js = joy.AddComponent<UIJoystick>();
		js.dirObj = Obj("centre", joy.transform).transform;
		js.target = Obj("knob", joy.transform).transform;
		GameObject ground = Obj("ground");
		ground.transform.position = new Vector3(0, -20, 0);
		// The ground is a 400 × 400 collider 20 units below the map. It carries mg_ctr for drags
		// and groundTouch for host input.
		ground.AddComponent<BoxCollider>().size = new Vector3(400, 1, 400);
		mg_ctr mc = ground.AddComponent<mg_ctr>();
		mc.movePoint = Obj("dragPoint", null, false).transform;
		mc.moveLine = ground.AddComponent<LineRenderer>();
		ground.AddComponent<groundTouch>();

		// minimap (world x, z a 2.75 = map x, y), with the champions' markers; the world helper adds towers, nexus and minions
		GameObject mapObj = Obj("minimap", hud);
		mg_map map = MatchMap = mapObj.AddComponent<mg_map>();
		mg_mp mp = MatchMp = mapObj.AddComponent<mg_mp>();
		// The minimap covers world coordinates from -80 to 80 on both axes.
		map.minx = map.miny = -80;
		map.maxx = map.maxy = 80;
		map.uiCmr = ui;
		map.pointObj = Obj("mapPoint", mapObj.transform);
		map.target = Obj("mapView", mapObj.transform).transform;
		map.targetCheck = Obj("mapCheck", mapObj.transform).transform;
		map.pmpList = new pmp[10];
		// Ten champion markers, created inactive. mp shares the same array instance as map, and
		// the tower, nexus and monster lists start empty on both.
		for (int i = 0; i < 10; i++)
		{
			pmp m = map.pmpList[i] = Comp<pmp>("pmp" + i, mapObj.transform, false);
			m.tf = m.transform;
			m.sprite = m.gameObject.AddComponent<UISprite>();
			m.border = Comp<UISprite>("border", m.transform);
		}
		mp.pmpList = map.pmpList;
		map.tmpList = mp.tmpList = new tmp[0];
		map.nmpList = mp.nmpList = new nmp[0];
		map.mompList = mp.mompList = new momp[0];
		map.widgetsToFade = new UIWidget[0];
		map.widgetsToCenter = new Transform[0];

		// shop (mg_st stays active for its GetInst; its panel is guiObj[1])
		GameObject stObj = Obj("mg_st");
		stObj.AddComponent<PhotonView>();
		mg_st st = stObj.AddComponent<mg_st>();
		st.bodyObj = shop;
		st.iuCode = "1000";
		st.srValue = "0.7";
		st.stInfoList = new mg_st.stInfo[items.Length];
		// Each item tuple becomes an stInfo. The stat arrays are cloned so the static table is
		// never shared. Each part code becomes a resourseCode with empty sub-lists, and a null
		// unique option becomes an empty array. For example, item "20" lists parts "1" and "2".
		for (int i = 0; i < items.Length; i++)
		{
			var it = items[i];
			mg_st.resourseCode[] parts = new mg_st.resourseCode[it.parts.Length];
			for (int j = 0; j < parts.Length; j++) parts[j] = new mg_st.resourseCode { r_1 = it.parts[j], r_2 = new string[0], r_3 = new string[0] };
			st.stInfoList[i] = new mg_st.stInfo { code = it.code, name = it.name, price = it.price, sIndex = (string[])it.si.Clone(), sValue = (string[])it.sv.Clone(),
				resourceList = parts, uniqueOption = it.unique == null ? new string[0] : new[] { it.unique }, enableState = true };
		}
		Transform tabs = Obj("tabs", shop.transform).transform;
		// Eleven tab labels named "0" to "10". There are eight item rows and six inventory slots.
		st.tabLabel = new UILabel[11];
		for (int i = 0; i < 11; i++) st.tabLabel[i] = Label(i.ToString(), tabs);
		GameObject grid = Obj("items", shop.transform);
		st.iGrid = grid.AddComponent<UIGrid>();
		st.iList = new st_i_list[8];
		for (int i = 0; i < 8; i++)
		{
			st_i_list l = st.iList[i] = Comp<st_i_list>("item" + i, grid.transform);
			l.bodyObj = l.gameObject;
			l.iSprite = Comp<UISprite>("itemIcon", l.transform);
			l.pLabel = Label("price", l.transform, "0");
			l.selectBoder = Comp<UISprite>("select", l.transform);
		}
		st.pivSprite = Many<UISprite>("slot", 6, shop.transform);
		st.resourceItem = Comp<UISprite>("partsOf", Obj("partsOfBox", shop.transform).transform);
		st.resourceItem_p = Label("partsOfPrice", st.resourceItem.transform.parent, "0");
		st.resourceList = new mg_st.resource[2];
		// Two part boxes. Each holds one part icon and two sub and two sub-sub icons, each with a
		// price label starting at "0".
		for (int i = 0; i < 2; i++)
		{
			Transform box = Obj("part" + i, shop.transform).transform;
			mg_st.resource r = st.resourceList[i] = new mg_st.resource();
			r.r_1 = Comp<UISprite>("partIcon", Obj("partBox", box).transform);
			r.r_1_p = Label("partPrice", box, "0");
			r.r_2 = new UISprite[2]; r.r_2_p = new UILabel[2]; r.r_3 = new UISprite[2]; r.r_3_p = new UILabel[2];
			for (int j = 0; j < 2; j++)
			{
				r.r_2[j] = Comp<UISprite>("subIcon", Obj("subBox" + j, box).transform);
				r.r_2_p[j] = Label("subPrice" + j, box, "0");
				r.r_3[j] = Comp<UISprite>("subsubIcon", Obj("subsubBox" + j, box).transform);
				r.r_3_p[j] = Label("subsubPrice" + j, box, "0");
			}
		}
		st.selectItem = Comp<UISprite>("selected", Obj("selectedBox", shop.transform).transform);
		st.selectLabel = new[] { Label("selectedName", shop.transform), Label("selectedPrice", shop.transform) };
		st.selectButton = new[] { Obj("buyBtn", shop.transform), Obj("sellBtn", shop.transform) };
		st.selectSTLabel = Many<UILabel>("selectedStat", 4, shop.transform);
		st.selectPSLabel = new[] { Label("selectedUnique", shop.transform) };
		st.gLabel = Label("shopGold", shop.transform, "0");
		GameObject shopBtn = Obj("shopBtn", hud);
		// Opening and closing both pass the shop panel and the shop button as arguments, so one
		// pair of methods handles both objects.
		shopBtn.AddComponent<UIEventTrigger>().onClick.Add(Call(st, "objOpen", shop, shopBtn));
		Button("shopClose", shop.transform, Call(st, "objClose", shop, shopBtn));

		// surrender vote
		GameObject srdObj = Obj("mg_srd", hud);
		srdObj.AddComponent<PhotonView>();
		mg_srd srd = srdObj.AddComponent<mg_srd>();
		GameObject vote = Obj("vote", srdObj.transform, false);
		// srdObj holds, in order, the vote panel (inactive), the yes button and the no button. The
		// voter sprites and time bar live inside the vote panel.
		srd.srdObj = new[] { vote, Obj("voteYes", vote.transform), Obj("voteNo", vote.transform) };
		srd.srdLabel = new[] { Label("voteInfo", vote.transform) };
		srd.srdSprite = Many<UISprite>("voter", 4, vote.transform);
		srd.timeBar = Comp<UIProgressBar>("voteTime", vote.transform);

		// scoreboard: the team bars on the HUD and the detail board
		mg_pi pi = Comp<mg_pi>("mg_pi", hud);
		GameObject board = Obj("scoreboard", pi.transform, false);
		pi.piObj = new[] { board };
		// The scoreboard starts inactive, with four ally rows and four enemy rows, each built by
		// PiList.
		pi.pi_list_a = PiList("ally", 4, board.transform);
		pi.pi_list_e = PiList("enemy", 4, board.transform);
		pi.sSprite = Many<UISprite>("skillIcon", 5, board.transform);
		pi.sLabel = Many<UILabel>("skillInfo", 5, board.transform);
		Fill(pi, 4);

		// pings: 0..3 world markers, 4..7 minimap markers
		GameObject pingObj = Obj("mg_ping", hud);
		pingObj.AddComponent<PhotonView>();
		mg_ping ping = pingObj.AddComponent<mg_ping>();
		ping.cmrList = new[] { main, ui };
		ping.pingUIObj = Obj("pingMenu", pingObj.transform);
		ping.pingObj = Obj("pingPoint", pingObj.transform).transform;
		ping.TP = new TweenPosition[4];
		ping.collList = new BoxCollider[4];
		// Four ping buttons, each with a 0.2 s position tween and a box collider for clicks.
		for (int i = 0; i < 4; i++)
		{
			GameObject o = Obj("pingBtn" + i, ping.pingUIObj.transform);
			ping.TP[i] = Tween<TweenPosition>(o, 0, 0, 0.2f);
			ping.collList[i] = o.AddComponent<BoxCollider>();
		}
		ping.pObjectPool = new mg_ping.Pool[8];
		ping.viewPing = new GameObject[8];
		// Pings 0 to 3 are particle prefabs for the world. Pings 4 to 7 are sprite prefabs with a
		// ring for the minimap, and mapPing is ping 4.
		for (int i = 0; i < 8; i++)
		{
			ping.pObjectPool[i] = new mg_ping.Pool();
			GameObject v = ping.viewPing[i] = Engine.NewPrefab("ping" + i);
			if (i < 4) v.AddComponent<ParticleSystem>();
			else { v.AddComponent<UISprite>(); Obj("ring", v.transform).AddComponent<UISprite>(); }
		}
		ping.mapPing = ping.viewPing[4];
		ping.mapPingRoot = mapObj.transform;

		// result screen
		mg_rs rs = Comp<mg_rs>("mg_rs", null);
		// Five result panels in rsNames order. The board at index 4 holds the lists, labels and
		// continue button; the icon sits under "resultSending" at index 2.
		rs.obj = new GameObject[5];
		string[] rsNames = { "resultWin", "resultLose", "resultSending", "resultContinue", "resultBoard" };
		for (int i = 0; i < 5; i++) rs.obj[i] = Obj(rsNames[i], rs.transform);
		rs.pi_list_a = PiList("resultAlly", 4, rs.obj[4].transform);
		rs.pi_list_e = PiList("resultEnemy", 4, rs.obj[4].transform);
		rs.rLabel = new[] { Label("rewardExp", rs.obj[4].transform), Label("rewardGold", rs.obj[4].transform) };
		rs.rSprite = Comp<UISprite>("resultIcon", rs.obj[2].transform);
		rs.tLabel = Label("resultTime", rs.obj[4].transform);
		rs.sLabel = new[] { Label("resultScoreA", rs.obj[4].transform), Label("resultScoreE", rs.obj[4].transform) };
		rs.pibg_a = Many<UISprite>("resultBgA", 4, rs.obj[4].transform);
		rs.pibg_e = Many<UISprite>("resultBgE", 4, rs.obj[4].transform);
		Button("continueBtn", rs.obj[4].transform, new EventDelegate(rs, "Btn_continue"));

		// the player's PI (PhotonView + PI), instantiated by mg_main.OnJoinedRoom under piObj's name
		GameObject piPrefab = Engine.NewPrefab("PI");
		PI piComp = piPrefab.AddComponent<PI>();
		piComp.view = piPrefab.AddComponent<PhotonView>();
		piComp.readyColor = new[] { Color.white, Color.cyan, Color.red };
		g.piObj = piPrefab;
		Engine.RegisterResource(piPrefab.name, piPrefab);

		// champions by index (champList is indexed by the champion index; no champion elsewhere)
		MatchBar = BarPrefab();
		g.champList = new Transform[26];
		// champList has 26 entries indexed by champion number. Each Champion call also fills
		// ps.ps[i] and some g.sObjList slots, so it must follow those arrays' setup above.
		foreach (int i in ChampionIndices) g.champList[i] = Champion(i, g, ps, MatchBar).transform;

		// spawn points: blue 0..3, red 4..7
		g.createPosition = new Transform[8];
		// Spawns 0 to 3 sit at the blue corner (-26) and 4 to 7 at the red corner (26), spaced 1.5
		// apart in x. For example, spawn 5 is at (27.5, 0, 26).
		for (int i = 0; i < 8; i++)
		{
			g.createPosition[i] = Obj("spawn" + i).transform;
			float side = i < 4 ? -26f : 26f;
			g.createPosition[i].position = new Vector3(side + (i % 4) * 1.5f, 0, side);
		}

		// World runs last and fills in the map, using the spawn points, pools and minimap set up
		// above.
		World(g);
	}

	// A placeholder effect for the shared pools (hit sparks 6..9, tower/nexus death 11/12, spells 16/17/76..80, jungle buffs 81/82).
	static GameObject Effect(string name)
	{
		GameObject e = Engine.NewPrefab(name);
		e.AddComponent<ParticleSystem>();
		return e;
	}

	/// <summary>
	/// Each scoreboard row gets 4 info labels, 3 pictures, 6 item icons, a detail object, and 4
	/// data labels with 4 data bars.
	/// </summary>
	static mg_pi_list[] PiList(string prefix, int n, Transform parent)
	{
		mg_pi_list[] a = new mg_pi_list[n];
		for (int i = 0; i < n; i++)
		{
			mg_pi_list l = a[i] = Comp<mg_pi_list>(prefix + i, parent);
			l.bLabel = Many<UILabel>("info", 4, l.transform);
			l.bSprite = Many<UISprite>("pic", 3, l.transform);
			l.iSprite = Many<UISprite>("item", 6, l.transform);
			l.dObj = Obj("detail", l.transform);
			l.dLabel = Many<UILabel>("data", 4, l.transform);
			l.dBar = Many<UIProgressBar>("dataBar", 4, l.transform);
		}
		return a;
	}
}

// Host input for the ground (typed `press ground`, `drag ground dx dy`, `press ground false`): a touch off the champion that the engine's
// Input turns into mg_ctr's OnMouseDown/OnMouseDrag/OnMouseUp through the game camera, as a finger on the screen would.
public class groundTouch : MonoBehaviour
{
	/// <summary>
	/// A press first moves the pointer to the fixed point (100, 100) off the champion and then
	/// holds the button. A release only lets the button go and leaves the position as it is.
	/// </summary>
	void OnPress(bool pressed)
	{
		if (pressed) Input.mousePosition = new Vector3(100, 100, 0);
		Input.SetMouseButton(pressed);
	}

	/// <summary>
	/// Each drag adds its delta to the pointer. For example, a press followed by a drag of (5, -3)
	/// leaves the pointer at (105, 97).
	/// </summary>
	void OnDrag(Vector2 delta) => Input.mousePosition += (Vector3)delta;
}
