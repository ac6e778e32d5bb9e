/*
 * Room and match tests start from a login (Room) or from a spawned champion 6 (Match), run player
 * actions through Play.Do, and check HUD labels, the local p_ctr's stats and message label 0. Many
 * stored values such as gold, exp and item codes are encoded, so the tests write them with mg_b.e
 * and read them with d_str or the game's own getters. The later tests set that state directly and
 * call the game method, which pins each rule without going through the screens. The waits let
 * countdowns, cooldowns and replies pass on the engine's clock.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The room and the player's match jobs, each from the start (log in, lobby, find a match, pick, ready) through the example's scenes.
public class RoomTests
{
	static string Msg => mg_msg.GetInst.msgLabel[0].text;
	static string Text(string name) => Game.Find(name).GetComponent<UILabel>().text;
	/// <summary>
	/// The local player's controller, kept by mg_g once the champion has spawned.
	/// </summary>
	static p_ctr Me => mg_g.GetInst.p_ctr;
	/// <summary>
	/// Current health: maximum (stat 0) less damage taken plus healing; with 600 maximum, a 400 hit
	/// and a potion it reads 350, so the potion gives 150.
	/// </summary>
	static float Hp => Me.p_sta.cur_stat(0) - Me.p_sta.tValue_0 + Me.p_sta.tValue_0_r;
	/// <summary>
	/// Distance on the ground plane only, ignoring height.
	/// </summary>
	static float Flat(Vector3 a, Vector3 b) => Vector2.Distance(new Vector2(a.x, a.z), new Vector2(b.x, b.z));

	// Logged in and in the room (the player's PI exists).
	static Play Room(Action<GameServer.Account> set = null)
	{
		Play p = new Play();
		// set changes the account before InRoom logs in, so an added skin is owned from the start.
		set?.Invoke(p.Alice);
		p.InRoom();
		return p;
	}

	// In the match with champion 6: picked, ready, spawned and the clock started.
	static Play Match()
	{
		Play p = Room();
		// The countdown shows 4 a second after ready and the clock starts 4 s later, so 6 s
		// reaches a running match.
		p.Do("click mg_g champPick 6", "click mg_g readyBtn", "wait 6");
		return p;
	}

	[Fact]
	public void FindMatch_CreatesRoomAndPlayerInfo()
	{
		using Play p = Room();
		Assert.NotNull(PhotonNetwork.room);
		PI pi = mg_g.GetInst.searchPI();
		// The only player is blue, slot 0; a second later the slot shows "Alice" with the default
		// second spell "spell_3".
		Assert.Equal(teamType.Blue, pi.team);
		Assert.Equal(0, pi.posIndex);
		Assert.True(mg_g.GetInst.waitObj[1].activeSelf);
		Assert.DoesNotContain(Game.Show(), l => l.StartsWith("p_record") || l.StartsWith("notice"));   // the lobby's screen is hidden
		p.Do("wait 1");
		Assert.Equal("Alice", Text("name0"));
		Assert.Equal("spell_3", pi.spell_1);
	}

	[Fact]
	public void Pick_Ready_Countdown_Spawn_Clock()
	{
		using Play p = Room(a => a.Skins.Add("7_1"));
		// Dimming champion 6's pick sprite is enough for the pick to be refused.
		Game.Find("6").GetComponent<UISprite>().alpha = 0.2f;       // taken by a teammate
		p.Do("click mg_g champPick 6");
		Assert.Equal("해당 챔피언은 선택하실 수 없습니다.", Msg);
		// This chain picks 7, equips the owned skin 1, sets spell slot 0 to spell 0 and chooses
		// the free battle type; the spawned player carries all three.
		p.Do("click mg_g champPick 7", "click mg_pick skin_equip skin1", "click mg_pick change_spell 0", "click mg_pick select_spell 0", "click mg_pick btn_type 1", "click mg_g readyBtn", "wait 1");
		Assert.Equal("7_1", mg_pick.GetInst.skinList[1].spriteName);
		Assert.Equal("자유 전투", Text("type0"));
		Assert.Equal("4", Text("start"));
		p_ctr me = Me;
		Assert.NotNull(me.GetComponent<p_7>());
		Assert.Equal(1, me.skinCode);
		Assert.Equal("spell_0", me.spell_1);
		Assert.Equal(mg_g.GetInst.createPosition[0].position, me.tf.position);
		// The clock stays 0 until the countdown ends, then holds the start time.
		Assert.Equal(0, mg_g.GetInst.stTemp);
		p.Do("wait 4");
		Assert.True(mg_g.GetInst.stTemp > 0);
		Assert.Equal("소환사의 협곡에 오신것을 환영합니다.", Msg);
		Assert.StartsWith("70", mg_g.GetInst.gLabel.text);             // the starting 700 and 2 a second
		Assert.Equal("1", mg_g.GetInst.lxLabel[0].text);
	}

	[Fact]
	public void Move_Joystick_And_GroundDrag()
	{
		using Play p = Match();
		Vector3 start = Me.tf.position;
		// A joystick drag of 30 px to the right walks more than 2 units along x with z unchanged;
		// a 200 px ground drag upward walks along z.
		p.Do("drag joystick 30 0", "press joystick", "wait 1", "press joystick false", "wait 0.2");
		Assert.True(Me.tf.position.x > start.x + 2 && Mathf.Abs(Me.tf.position.z - start.z) < 0.01f);
		start = Me.tf.position;
		p.Do("press ground", "drag ground 0 200", "wait 1", "press ground false", "wait 0.2");
		Assert.True(Me.tf.position.z > start.z + 2);
	}

	[Fact]
	public void SkillUp_OnlyWithPoints()
	{
		using Play p = Match();
		// Do returns the problems it met, so an empty list means the click worked; at level 1
		// there is one point, and once it is spent sp2 no longer exists.
		Assert.Empty(p.Do("click sp1 OnClick"));
		Assert.Equal("1", Text("skillLevel0"));
		Assert.Equal(new[] { "no object sp2" }, p.Do("click sp2 OnClick"));
		// cur_x(1) runs after the exp change, and then sp2 exists again.
		Me.p_sta.xStore = mg_b.GetInst.e(280);                        // level 2: one more point
		mg_g.GetInst.cur_x(1);
		Assert.Empty(p.Do("click sp2 OnClick"));
		Assert.Equal(new[] { "no object sp4" }, p.Do("click sp4 OnClick"));   // the ultimate needs level 6
	}

	[Fact]
	public void SummonerSpell_Flash_Then_Cooldown()
	{
		using Play p = Match();
		Vector3 start = Me.tf.position;
		p.Do("click summoner2Btn OnClick", "wait 0.1");
		// Flash moves 5 units across the ground and shows a 300 s cooldown; the second press
		// leaves the player where it was.
		Assert.Equal(5f, Flat(start, Me.tf.position), 2);
		Assert.Equal("300", Text("cool7"));
		start = Me.tf.position;
		p.Do("click summoner2Btn OnClick", "wait 0.1");
		Assert.Equal(start, Me.tf.position);
	}

	[Fact]
	public void Potion_Heals_Then_Cooldown()
	{
		using Play p = Match();
		Me.p_sta.func_Hit(400, Me.view.viewID, -1);
		p.Do("click potionBtn OnClick");
		// The second potion within its cooldown adds nothing.
		Assert.Equal(350, Hp);
		p.Do("click potionBtn OnClick");
		Assert.Equal(350, Hp);
	}

	[Fact]
	public void Recall_Finishes_Or_Is_Interrupted()
	{
		using Play p = Match();
		Vector3 home = Me.tf.position;
		p.Do("drag joystick 30 0", "press joystick", "wait 1", "press joystick false", "wait 0.2");
		Me.p_sta.func_Hit(100, Me.view.viewID, -1);
		p.Do("click recallBtn OnClick", "wait 7.5");
		// A recall left alone for 7.5 s puts the player back at spawn with full health, 600.
		Assert.Equal(home, Me.tf.position);
		Assert.Equal(600, Hp);

		p.Do("drag joystick 30 0", "press joystick", "wait 1", "press joystick false", "wait 0.2");
		// Moving 2 s into a recall cancels it; further down, taking 10 damage 2 s in cancels it
		// too.
		p.Do("click recallBtn OnClick", "wait 2", "drag joystick 30 0", "press joystick", "wait 0.3", "press joystick false", "wait 6");
		Assert.NotEqual(home, Me.tf.position);

		Vector3 away = Me.tf.position;
		p.Do("wait 1", "click recallBtn OnClick", "wait 2");
		Me.p_sta.func_Hit(10, Me.view.viewID, -1);
		p.Do("wait 6");
		Assert.Equal(away, Me.tf.position);
	}

	[Fact]
	public void Shop_Buy_Craft_Sell()
	{
		using Play p = Match();
		// At the start item 1100 costs too much, item 300 needs the Smite spell, and item 400 is
		// bought, raising maximum health from 600 to 750.
		p.Do("click shopBtn OnClick", "click 1100 iClick", "click mg_st btnib");
		Assert.Equal("골드가 부족합니다.", Msg);
		p.Do("click 300 iClick", "click mg_st btnib");
		Assert.Equal("강타 주문 장착시 구입하실 수 있습니다.", Msg);
		p.Do("click 400 iClick", "click mg_st btnib");
		Assert.Equal("구매 완료!", Msg);
		Assert.Equal(750, Me.p_sta.cur_stat(0));
		Me.p_sta.ogStore = mg_b.GetInst.e(2000);
		// Given 2000 more gold, item 450 is bought once and the second copy is refused.
		p.Do("click 450 iClick", "click mg_st btnib", "click 450 iClick", "click mg_st btnib");
		Assert.Equal("더 이상 구입이 불가능합니다.", Msg);
		float gold = mg_g.GetInst.hgFunc();
		p.Do("click 350 iClick", "click mg_st btnib", "click 1100 iClick");
		Assert.Equal("350", Text("selectedPrice"));                  // the parts owned are paid already
		p.Do("click mg_st btnib");
		// Items 350 and 1100 together cost 700, within one second's income; the inventory then
		// holds codes "20" and "9".
		Assert.InRange(mg_g.GetInst.hgFunc() - (gold - 700), 0, 1);
		Assert.Equal(new[] { "20", "9", "", "", "", "" }, Me.p_sta.ivList.Select(i => i.code.Length > 0 ? mg_b.GetInst.d_str(i.code) : ""));
		Assert.Equal(600 + 300 + 100, Me.p_sta.cur_stat(0));
		p.Do("click mg_st selectIvFunc 0", "click mg_st btnis");
		// Selling slot 0 gives back 770, which is 70 % of 1100, and takes its 300 health off.
		Assert.InRange(mg_g.GetInst.hgFunc() - (gold - 700 + 770), 0, 1);
		Assert.Equal(700, Me.p_sta.cur_stat(0));
	}

	[Fact]
	public void Ping_EightIn40Seconds()
	{
		using Play p = Match();
		// Eight pings cycle the four kinds; the ninth is refused, and after 40 s only the new ping
		// is present.
		for (int i = 0; i < 8; i++) p.Do("click mg_ping pingBtn " + (i % 4));
		Assert.Equal(8, UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(x => x.name.StartsWith("ping")));
		p.Do("click mg_ping pingBtn 0");
		Assert.Equal("너무 많은 신호를 사용하였습니다. 잠시후 이용해 주세요.", Msg);
		p.Do("wait 40", "click mg_ping pingBtn 1");
		Assert.Equal(1, UnityEngine.Object.FindObjectsOfType<ParticleSystem>().Count(x => x.name.StartsWith("ping")));
	}

	[Fact]
	public void Minimap_Look_Then_Back()
	{
		using Play p = Match();
		p.Do("press minimap", "press minimap false", "wait 0.1");
		Assert.True(cmr_ctr.GetInst.mapView);
		// A tap on the minimap moves the camera to the map centre; a drag of 55 px up and right
		// puts it near (20, 0, 20).
		Assert.Equal(Vector3.zero, cmr_ctr.GetInst.tf.position);      // the map's centre under the finger
		p.Do("press minimap", "drag minimap 55 55", "press minimap false", "wait 0.1");
		Assert.Equal(0, Vector3.Distance(new Vector3(20, 0, 20), cmr_ctr.GetInst.tf.position), 2);   // 55 pixels up and right: toward the red base
		p.Do("press key0", "press key0 false", "wait 0.1");
		// A skill key leaves map view and the camera returns over the player.
		Assert.False(cmr_ctr.GetInst.mapView);
		Assert.Equal(0, Flat(Me.tf.position, cmr_ctr.GetInst.tf.position), 2);
	}

	[Fact]
	public void Surrender_Vote_Then_Wait()
	{
		using Play p = Match();
		p.Do("click mg_srd srdRequest");
		// With one player in the match, one yes is enough; after 4 s the vote window is closed and
		// a new request is refused at once.
		Assert.Equal("1명 이상 찬성시 항복합니다.", Text("voteInfo"));
		p.Do("wait 4");
		Assert.False(mg_srd.GetInst.srdObj[0].activeSelf);
		p.Do("click mg_srd srdRequest");
		Assert.Equal("아직 항복 요청을 하실 수 없습니다. 잠시후 다시 시도해주세요.", Msg);
	}

	[Fact]
	public void Scoreboard_Open_Close()
	{
		using Play p = Match();
		p.Do("click mg_pi Btn_open_detail_pi");
		// Row 0 shows level and name, row 1 kills/deaths/assists; closing the board removes the
		// rows.
		Assert.Equal("1 Alice", Text("info0"));
		Assert.Equal("0/0/0", Text("info1"));
		p.Do("click mg_pi Btn_close_detail_pi");
		Assert.Null(Game.Find("info0"));
	}

	// Rules the jobs rest on.

	[Fact]
	public void Gold_IsStartPlusKillsMinusSpentPlusTime()
	{
		using Play p = Match();
		Me.p_sta.ogStore = mg_b.GetInst.e(800);
		Me.p_sta.ugStore = mg_b.GetInst.e(300);
		mg_g.GetInst.stTemp = PhotonNetwork.time - 10;
		// Gold is earned minus spent plus 2 a second since stTemp: 800 − 300 + 10 × 2 = 520.
		Assert.Equal(800 - 300 + 10 * 2, mg_g.GetInst.hgFunc(), 1);
	}

	[Theory]
	[InlineData("70", "9", true)]
	[InlineData("70", "76", true)]
	[InlineData("1", "9", false)]
	public void Shop_UniqueItems(string owned, string buy, bool blocked)
	{
		using Play p = Match();
		// Owning 70 blocks buying 9 and 76; owning 1 does not block 9.
		Me.p_sta.ivList[0].code = mg_b.GetInst.e(owned);
		mg_st.GetInst.selectItem.spriteName = buy;
		mg_st.GetInst.btnib();
		Assert.Equal(blocked, Msg == "더 이상 구입이 불가능합니다.");
	}

	[Fact]
	public void Shop_CraftPrice_CountsEachOwnedPartOnce()
	{
		using Play p = Match();
		Me.p_sta.ivList[0].code = mg_b.GetInst.e("1");
		mg_st.GetInst.pivSprite[0].spriteName = "1";
		mg_st.GetInst.pivSprite[1].spriteName = "1";
		// Two part slots showing "1" against one owned "1" take its 400 off once: 1100 − 400 =
		// 700; with "2" in the third slot it falls another 350 to 350.
		Assert.Equal(1100 - 400, mg_st.GetInst.selectItemInfo_p("20"));
		mg_st.GetInst.pivSprite[2].spriteName = "2";
		Assert.Equal(1100 - 400 - 350, mg_st.GetInst.selectItemInfo_p("20"));
	}

	[Fact]
	public void Buttons_BlockedOnCooldown_Dead()
	{
		using Play p = Match();
		// btnEnableCheck returns true when the button is blocked: free at first, blocked while
		// btnTime is in the future, free again after it passes.
		Assert.False(Me.btnEnableCheck(1, true));
		Me.p_sta.btnTime[1] = PhotonNetwork.time + 1;
		Assert.True(Me.btnEnableCheck(1, true));
		p.Do("wait 1.1");
		Assert.False(Me.btnEnableCheck(1, true));
		Assert.True(Me.btnEnableCheck(1, false));                      // nav agent off (cc)
		// With bar 0 at 0 slot 2 is blocked as well.
		Me.mg_bar.bar[0].value = 0;
		Assert.True(Me.btnEnableCheck(2, true));
	}

	[Theory]
	[InlineData(3, 2, true)]
	[InlineData(3, 1, false)]
	public void Surrender_NeedsTwoThirds(int players, int yes, bool passes)
	{
		using Play p = Match();
		mg_srd s = mg_srd.GetInst;
		// The vote is opened by hand with encoded player and yes counts and a start time of now;
		// with 3 players, 2 yes passes and 1 yes shows the cancel message.
		s.srdObj[0].SetActive(true);
		s.aCount = mg_b.GetInst.e(players);
		s.srdTrueCount = mg_b.GetInst.e(yes);
		s.srdTime = PhotonNetwork.time;
		p.Do("wait 0.1");
		Assert.Equal(passes, Msg != "항복 찬성이 과반수 이상이 되지않아 취소되었습니다.");
	}
}
