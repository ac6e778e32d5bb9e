// The host's part: the lobby of the main scene. mg_main and its panels (0 home with the notices, 2 ranking, 3 store,
// 4 attendance, 5 champion info, 6 rune page), the profile bar, the rune table, rList, escMenu and gChat.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public static partial class Scenes
{
	// Runes as the server sells them: code, name, stat index (mg_g.sInfoName), value.
	static readonly string[][] RuneTable = {
		new[] { "0_0_1", "공격의 룬 I", "2", "2" }, new[] { "0_0_2", "공격의 룬 II", "2", "4" },
		new[] { "1_1_1", "방어의 룬 I", "4", "2" }, new[] { "1_1_2", "방어의 룬 II", "4", "4" },
		new[] { "2_2_1", "체력의 룬 I", "0", "20" }, new[] { "2_2_2", "체력의 룬 II", "0", "40" } };

	/// <summary>
	/// Builds every lobby object under one "lobby" root and fills each manager's inspector arrays
	/// directly, so indices here must line up with what those managers read. MainScene runs Common
	/// before this, and Match after it.
	/// </summary>
	static partial void Lobby()
	{
		// E turns a value into its invariant-culture text, then into Base64 of that text's UTF-8
		// bytes. For example, 4 becomes "4" before encoding, so a decimal value never picks up a
		// locale's comma. All of the runeData fields built below go through it.
		string E(object v) => Convert.ToBase64String(Encoding.UTF8.GetBytes(Convert.ToString(v, CultureInfo.InvariantCulture)));
		UILabel L(string name, Transform parent, string text = "") { UILabel x = Obj(name, parent).AddComponent<UILabel>(); x.text = text; return x; }
		UISprite S(string name, Transform parent) => Obj(name, parent).AddComponent<UISprite>();
		// Ls names its labels prefix plus index, so Ls("notice", 5, ...) gives notice0 to notice4,
		// all under one parent.
		UILabel[] Ls(string prefix, int n, Transform parent) { UILabel[] a = new UILabel[n]; for (int i = 0; i < n; i++) a[i] = L(prefix + i, parent); return a; }

		Transform lobby = Obj("lobby").transform;
		GameObject main = Obj("mg_main", lobby);
		main.AddComponent<PhotonView>();
		mg_main m = main.AddComponent<mg_main>();
		// Panel names are in displayList order. Index 1 ("panel_1") is created here but gets no
		// content.
		string[] panels = { "home", "panel_1", "ranking", "store", "attend", "champInfo", "rune" };
		m.displayList = new GameObject[7];
		Transform screen = Obj("lobbyScreen", lobby).transform;   // what rList hides when a match is found: the panels, the profile bar and the match button
		// Only panel 0 (home) starts active. The other six are created inactive, under the screen
		// that rList hides.
		for (int i = 0; i < 7; i++) m.displayList[i] = Obj(panels[i], screen, i == 0);
		// P(i) reads displayList, so it is valid only after the loop above has filled all seven
		// entries.
		Transform P(int i) => m.displayList[i].transform;

		mg_notice nt = Obj("mg_notice", lobby).AddComponent<mg_notice>();
		nt.noticeLabel = Ls("notice", 5, P(0));
		// One empty URL per notice label, so the two arrays have the same length.
		nt.noticeUrl = new[] { "", "", "", "", "" };

		mg_attend at = Obj("mg_attend", lobby).AddComponent<mg_attend>();
		at.list = new attend_list[28];
		// There are 28 attendance days. Each day gets a day label, a gold label and a third label
		// that starts with its fixed text. sprite is an empty array, not null.
		for (int i = 0; i < 28; i++)
		{
			at.list[i] = Obj("attend" + i, P(4)).AddComponent<attend_list>();
			Transform t = at.list[i].transform;
			at.list[i].label = new[] { L("attend" + i + "_day", t), L("attend" + i + "_gold", t), L("attend" + i + "_done", t, "출석 완료") };
			at.list[i].sprite = new UISprite[0];
		}

		mg_ranking rk = Obj("mg_ranking", lobby).AddComponent<mg_ranking>();
		rk.xpList = new ranking_exp_list[10];
		// Ten ranking rows, each with three labels named rank{i}_0 to rank{i}_2.
		for (int i = 0; i < 10; i++)
		{
			rk.xpList[i] = Obj("rank" + i, P(2)).AddComponent<ranking_exp_list>();
			rk.xpList[i].label = Ls("rank" + i + "_", 3, rk.xpList[i].transform);
			rk.xpList[i].sprite = new UISprite[0];
		}

		// The profile bar sits under the lobby screen, so it hides along with the panels. Its six
		// labels follow the pl order: level, name, gold, ruby, exp, record.
		Transform bar = Obj("profile", screen).transform;
		mg_profile pf = bar.gameObject.AddComponent<mg_profile>();
		string[] pl = { "p_level", "p_name", "p_gold", "p_ruby", "p_exp", "p_record" };
		pf.pLabel = new UILabel[6];
		for (int i = 0; i < 6; i++) pf.pLabel[i] = L(pl[i], bar);
		pf.pSprite = new UISprite[0];
		pf.pBar = new[] { Obj("p_expBar", bar).AddComponent<UIProgressBar>() };
		Obj("ads", lobby).AddComponent<ads>();

		mg_store st = Obj("mg_store", lobby).AddComponent<mg_store>();
		// Only the skin tab starts active. In obj and cObj, index 0 is the skin side and index 1
		// is the rune side.
		GameObject skinTab = Obj("skinTab", P(3)), runeTab = Obj("runeTab", P(3), false);
		GameObject skinBuy = Obj("skinBuy", P(3), false), runeBuy = Obj("runeBuy", P(3), false);
		st.obj = new[] { skinTab, runeTab };
		st.cObj = new[] { skinBuy, runeBuy };
		st.tLabel = new[] { L("tab_skin", P(3), "스킨"), L("tab_rune", P(3), "룬") };
		st.skinList = new store_skin_list[6];
		for (int i = 0; i < 6; i++)
		{
			store_skin_list s = st.skinList[i] = Obj("skin" + i, skinTab.transform).AddComponent<store_skin_list>();
			s.label = new[] { L("skin" + i + "_name", s.transform), L("skin" + i + "_gold", s.transform), L("skin" + i + "_ruby", s.transform) };
			s.sprite = new[] { S("skin" + i + "_code", s.transform), S("skin" + i + "_champ", s.transform), S("skin" + i + "_buy", s.transform) };
			// The "for sale" label is a child of the third sprite (the buy sprite), so it shows
			// and hides with that sprite.
			L("skin" + i + "_forSale", s.sprite[2].transform, "구매 가능");
		}
		st.bcLabel = new[] { L("skinBuy_name", skinBuy.transform), L("skinBuy_gold", skinBuy.transform), L("skinBuy_ruby", skinBuy.transform) };
		st.bcSprite = new[] { S("skinBuy_code", skinBuy.transform) };
		st.runeList = new store_rune_list[4];
		for (int i = 0; i < 4; i++)
		{
			store_rune_list s = st.runeList[i] = Obj("storeRune" + i, runeTab.transform).AddComponent<store_rune_list>();
			s.label = new[] { L("storeRune" + i + "_name", s.transform), L("storeRune" + i + "_price", s.transform), L("storeRune" + i + "_option", s.transform) };
			s.sprite = new[] { S("storeRune" + i + "_icon", s.transform) };
		}
		st.bcTab_2 = new[] { L("runeTab0", runeTab.transform, "공격"), L("runeTab1", runeTab.transform, "방어"), L("runeTab2", runeTab.transform, "체력") };
		st.bcLabel_2 = new[] { L("runeBuy_name", runeBuy.transform), L("runeBuy_price", runeBuy.transform), L("runeBuy_option", runeBuy.transform) };
		st.bcSprite_2 = new[] { S("runeBuy_icon", runeBuy.transform) };

		// Rune page: slot groups "0".."2" (the rune type) of slots "0".."2"; slot k of a group opens at level 1, 5, 10.
		mg_rune rn = Obj("mg_rune", lobby).AddComponent<mg_rune>();
		Transform page = Obj("runePage", P(6)).transform;
		GameObject inven = Obj("runeInven", P(6), false);
		rn.obj = new[] { inven };
		rn.stateLabel = new UILabel[9];
		rn.runeSprite = new UISprite[9];
		string[] level = { "1", "5", "10" };
		// The nine slots sit in flat arrays at g * 3 + k. For example, group 2, slot 1 lands at
		// index 7. Each label is named after the level that opens its slot (1, 5 or 10).
		for (int g = 0; g < 3; g++)
		{
			GameObject grp = Obj(g.ToString(), page);
			for (int k = 0; k < 3; k++)
			{
				GameObject slot = Obj(k.ToString(), grp.transform);
				// A click passes both the group object and the slot object to invenOpen, so one
				// handler serves all nine slots.
				slot.AddComponent<UIEventTrigger>().onClick.Add(new EventDelegate(rn, "invenOpen") { parameters = new object[] { grp, slot } });
				rn.stateLabel[g * 3 + k] = L(level[k], slot.transform, "룬 슬롯 " + g + "_" + k);
				rn.runeSprite[g * 3 + k] = S("slotRune" + g + "_" + k, slot.transform);
			}
		}
		rn.optionLabel = Ls("runeOption", 6, P(6));
		rn.list = new runeInvenList[6];
		for (int i = 0; i < 6; i++)
		{
			runeInvenList r = rn.list[i] = Obj("inven" + i, inven.transform).AddComponent<runeInvenList>();
			r.label = new[] { L("inven" + i + "_option", r.transform), L("inven" + i + "_count", r.transform) };
			r.sprite = new[] { S("inven" + i + "_icon", r.transform) };
		}

		mg_champInfo ci = Obj("mg_champInfo", lobby).AddComponent<mg_champInfo>();
		Transform champs = Obj("champList", P(5)).transform;
		// The array has 26 entries and is indexed by champion number, not by position in
		// ChampionIndices. Numbers missing from that list, such as 12 and 13, stay null.
		ci.list = new champInfoList[26];
		foreach (int c in ChampionIndices)
		{
			ci.list[c] = Obj(c.ToString(), champs).AddComponent<champInfoList>();
			ci.list[c].sprite = new[] { S("champ" + c + "_icon", ci.list[c].transform) };
		}
		ci.sSprite = new UISprite[5];
		for (int i = 0; i < 5; i++) ci.sSprite[i] = S("skill" + i + "_icon", P(5));
		ci.sLabel = Ls("skill", 5, P(5));

		mg_table tb = Obj("mg_table", lobby).AddComponent<mg_table>();
		// Each rune row becomes one runeData. Its info array has 22 entries, one per stat index,
		// and all are empty except the row's own stat. For example, "2_2_1" gets info[0] =
		// E("20").
		foreach (string[] r in RuneTable)
		{
			mg_table.runeData d = new mg_table.runeData { code = E(r[0]), name = E(r[1]), info = new string[22] };
			for (int i = 0; i < 22; i++) d.info[i] = i.ToString() == r[2] ? E(r[3]) : "";
			tb.runeInfo.Add(d);
		}

		// rList receives the whole lobby screen as lObj, so hiding that object hides every panel,
		// the profile bar and the match button together.
		Obj("rList", lobby).AddComponent<rList>().lObj = screen.gameObject;
		Obj("matchButton", screen);
		// The escape menu panel starts inactive. Only escMenu holds a reference to it.
		Obj("escMenu", lobby).AddComponent<escMenu>().menuObj = Obj("escMenuPanel", lobby, false);
		Obj("gChat", lobby).AddComponent<gChat>().chatLabel = L("chat", lobby);
	}
}

