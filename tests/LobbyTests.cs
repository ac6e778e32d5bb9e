/*
 * Login and lobby tests seed accounts straight into p.Server.Data, drive the scene with Play.Do
 * commands (type, click, press, wait), then check both the on-screen labels and the server-side
 * account. Most results are read from message label 0, and some tests also check the
 * mg_url.GetInst.csw flags, which are set while a request is out and cleared when it ends. Lobby
 * stores the account, applies the caller's changes, logs in and waits for the lobby, so each lobby
 * test starts from a fresh login. The waits of 0.1 s give a request's reply time to arrive before
 * anything is asserted.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

// The login scene and the lobby, each job from the start against the web server stand-in.
public class LobbyTests
{
	/// <summary>
	/// Label 0 carries most results and errors; the attendance bonus goes to label 1 instead.
	/// </summary>
	static string Msg => mg_msg.GetInst.msgLabel[0].text;
	/// <summary>
	/// Game.Find gives null for a missing object (see the attendance test), so calling this on a
	/// missing name throws NullReferenceException rather than returning an empty text.
	/// </summary>
	static string Text(string name) => Game.Find(name).GetComponent<UILabel>().text;
	/// <summary>
	/// Used to show that mg_b.e writes a number as its text in Base64: e(1.5f) must equal
	/// B64("1.5").
	/// </summary>
	static string B64(string s) => Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(s));

	/// <summary>
	/// Every account gets password "pw" and the name "Alice" whatever its id, and an existing id is
	/// overwritten; callers rename it if they need a second name.
	/// </summary>
	static GameServer.Account Account(Play p, string id = "alice", int gold = 1000)
	{
		GameServer.Account a = new GameServer.Account { Id = id, Pass = "pw", Email = id + "@mail.test", Name = "Alice", Gold = gold };
		p.Server.Data.Accounts[id] = a;
		return a;
	}

	static void LogIn(Play p, string id = "alice", string pw = "pw") => p.Do("type lg lgInput[0] " + id, "type lg lgInput[1] " + pw, "click lg Btn_lg_ok", "wait 0.1");

	/// <summary>
	/// set runs after the account is stored but before login, so changes such as gold, exp or runes
	/// are what the login reply carries; the 1.5 s wait covers the move to the lobby.
	/// </summary>
	static Play Lobby(int gold = 1000, Action<GameServer.Account> set = null)
	{
		Play p = new Play();
		GameServer.Account a = Account(p, "alice", gold);
		set?.Invoke(a);
		LogIn(p);
		p.Do("wait 1.5");
		return p;
	}

	[Fact]
	public void LogIn_EmptyId_WrongPassword_ThenLobby()
	{
		using Play p = new Play();
		Account(p);
		// Each wrong attempt answers with its own message; csw[5] stays false after the rejected
		// password, so a failed login does not hold the lock.
		LogIn(p, "", "pw");
		Assert.Equal("계정이름을 입력해주세요.", Msg);
		LogIn(p, "alice", "bad");
		Assert.Equal("계정이름 또는 비밀번호가 틀립니다.", Msg);
		Assert.False(mg_url.GetInst.csw[5]);
		LogIn(p);
		Assert.Equal("로그인이 완료되었습니다. 게임에 입장합니다.", Msg);
		Assert.True(mg_url.GetInst.csw[5]);   // the handler's own lock stays: cleared before it ran
		p.Do("wait 1.5");
		Assert.NotNull(mg_main.GetInst);
		Assert.Equal("Alice", Text("p_name"));
	}

	/// <summary>
	/// Each row leaves exactly one thing wrong; the last row keeps every field valid and passes
	/// perDay 0 so only the daily sign-up limit refuses it.
	/// </summary>
	[Theory]
	[InlineData("", "pw", "pw", "b@mail.test", "Bob", "계정이름을 입력해주세요.")]
	[InlineData("bob", "", "pw", "b@mail.test", "Bob", "비밀번호를 입력해주세요.")]
	[InlineData("bob", "pw", "", "b@mail.test", "Bob", "비밀번호 확인을 입력해주세요.")]
	[InlineData("bob", "pw", "pw", "", "Bob", "이메일을 입력해주세요.")]
	[InlineData("bob", "pw", "pw", "b@mail.test", "", "닉네임을 입력해주세요.")]
	[InlineData("bob", "pw", "px", "b@mail.test", "Bob", "비밀번호와 비밀번호 확인이 다릅니다.")]
	[InlineData("bob", "pw", "pw", "b@mail.test", "Bob!", "닉네임은 한글, 숫자, 영어만 사용 가능합니다.")]
	[InlineData("bob", "pw", "pw", "bmail.test", "Bob", "잘못된 이메일 형식입니다.")]
	[InlineData("alice", "pw", "pw", "b@mail.test", "Bob", "아이디가 존재합니다.")]
	[InlineData("bob", "pw", "pw", "b@mail.test", "Alice", "중복된 닉네임 입니다.")]
	[InlineData("bob", "pw", "pw", "b@mail.test", "Bob", "하루 회원가입 제한 횟수를 초과하였습니다.", 0)]
	public void Register_Errors(string id, string pw, string pw2, string email, string name, string message, int perDay = 10)
	{
		using Play p = new Play();
		Account(p);
		p.Server.RegisterPerDay = perDay;
		string[] v = { id, pw, pw2, email, name };
		p.Do("click lg Btn_reg");
		// The five inputs are, in order: id, password, password again, email, nickname.
		for (int i = 0; i < 5; i++) p.Do("type lg rgInput[" + i + "] " + v[i]);
		p.Do("click lg Btn_reg_ok", "wait 0.1");
		Assert.Equal(message, Msg);
		// Whatever the error, no "bob" account may reach the server.
		Assert.False(p.Server.Data.Accounts.ContainsKey("bob"));
	}

	[Fact]
	public void Register_Success_BackToLogin_OneRequestWhileLocked()
	{
		using Play p = new Play();
		string[] v = { "bob", "pw", "pw", "b@mail.test", "Bob" };
		p.Do("click lg Btn_reg");
		for (int i = 0; i < 5; i++) p.Do("type lg rgInput[" + i + "] " + v[i]);
		lg.GetInst.Btn_reg_ok();
		lg.GetInst.Btn_reg_ok();   // locked: a second request would answer exist_id
		p.Do("wait 0.1");
		Assert.Equal("가입이 완료되었습니다.", Msg);
		// After success the login panel allObj[0] is shown again and every sign-up field is
		// emptied.
		Assert.True(lg.GetInst.allObj[0].activeSelf);
		Assert.All(lg.GetInst.rgInput, x => Assert.Equal("", x.value));
		Assert.Equal("Bob", p.Server.Data.Accounts["bob"].Name);
	}

	[Fact]
	public void RememberIdAndPassword_AcrossRestart_AndForget()
	{
		using Play p = new Play();
		Account(p);
		LogIn(p);
		// Game.Start restarts the scene; the id and password typed at the last login come back
		// filled in.
		Game.Start();
		Assert.Equal("alice", lg.GetInst.lgInput[0].value);
		Assert.Equal("pw", lg.GetInst.lgInput[1].value);
		// Btn_uis turns remembering off, so after the next restart lgSprite[0] is off and the id
		// field is empty.
		p.Do("click lg Btn_uis");
		Game.Start();
		Assert.False(lg.GetInst.lgSprite[0].enabled);
		Assert.Equal("", lg.GetInst.lgInput[0].value);
	}

	[Fact]
	public void LoginMusic_OffAndOn_Kept()
	{
		using Play p = new Play();
		Assert.True(ui.GetInst.audioTemp.isPlaying);
		p.Do("click lg Btn_bgm");
		Assert.False(ui.GetInst.audioTemp.isPlaying);
		// Turning music off is kept as login_bgm 0 in PlayerPrefs; the second click turns it back
		// on and shows allSprite[0].
		Assert.Equal(0, PlayerPrefs.GetInt("login_bgm"));
		p.Do("click lg Btn_bgm");
		Assert.True(ui.GetInst.audioTemp.isPlaying);
		Assert.True(lg.GetInst.allSprite[0].enabled);
	}

	[Fact]
	public void FindAccount_NotReady()
	{
		using Play p = new Play();
		p.Do("click lg Btn_search");
		Assert.Equal("준비중 입니다.", Msg);
	}

	[Fact]
	public void Notices_ListedAndOpened()
	{
		using Play p = Lobby();
		Assert.Equal(GameServer.Notices[1], Text("notice1"));
		p.Do("click mg_notice notice_click 1", "click mg_notice notice_click 4");
		// Two notices are clicked but only one OpenURL is logged: notice 1 opens notice/1 under
		// the server's URL and notice 4 opens nothing.
		Assert.Equal(new[] { "OpenURL " + p.Url + "notice/1" }, Engine.Log.Where(l => l.StartsWith("OpenURL")).ToArray());
	}

	[Fact]
	public void Attendance_FirstThenAgain()
	{
		using Play p = Lobby();
		p.Do("click mg_attend btn_attend", "wait 0.1");
		// The first attendance adds 100 gold, 1000 to 1100, shows displayList[4] and marks only
		// day 0 as done.
		Assert.Equal("[출석 보너스] 100 골드를 획득하였습니다.", mg_msg.GetInst.msgLabel[1].text);
		Assert.True(mg_main.GetInst.displayList[4].activeSelf);
		Assert.True(Game.Find("attend0_done") != null && Game.Find("attend1_done") == null);
		Assert.Equal("1100", Text("p_gold"));
		// Two quick clicks after the first both answer "already received", and Days stays 1, so no
		// second bonus is credited.
		p.Do("click mg_attend btn_attend", "click mg_attend btn_attend", "wait 0.1");
		Assert.Equal("오늘 출석보너스는 이미 받았습니다.", Msg);
		Assert.Equal(1, p.Server.Data.Accounts["alice"].Days);
	}

	[Fact]
	public void Ranking_ByExp()
	{
		using Play p = Lobby(set: a => a.Exp = 350);
		// Carol is added after Alice's login with exp 0; the name is set on the same object the
		// dictionary holds.
		Account(p, "carol").Name = "Carol";
		p.Do("click mg_ranking btn_rk", "wait 0.1");
		// Alice at 350 exp is first, shown as level 3; Carol at 0 exp is level 1; with two
		// accounts there is no third row.
		Assert.Equal(new[] { "1위", "3 Alice", "350" }, new[] { Text("rank0_0"), Text("rank0_1"), Text("rank0_2") });
		Assert.Equal("1 Carol", Text("rank1_1"));
		Assert.Null(Game.Find("rank2"));
	}

	[Fact]
	public void Profile_LevelExpRecordCurrencies()
	{
		using Play p = Lobby(1234, a => { a.Exp = 1050; a.Wins = 3; a.Losses = 2; a.Ruby = 7; });
		// Exp 1050 shows as level 5 with 50 of 500 into that level; gold, ruby and the 3-win
		// 2-loss record come from the account as set.
		Assert.Equal(new[] { "5", "Alice", "1234", "7", "[ 50 / 500 ]", "3승 2패" },
			new[] { "p_level", "p_name", "p_gold", "p_ruby", "p_exp", "p_record" }.Select(Text).ToArray());
		p.Do("click mg_rune btn_rune");
		Assert.NotNull(Game.Find("runePage/2/1"));   // slots open at levels 1, 5 and 10
		Assert.Null(Game.Find("runePage/2/2"));
	}

	[Fact]
	public void RewardedAd_CreditsNothing()
	{
		using Play p = Lobby();
		// The ad button only logs an "ads:" line; neither the server's gold nor the label moves
		// from 1000.
		p.Do("click profile btn_charge_1", "wait 0.1");
		Assert.Contains(Engine.Log, l => l.StartsWith("ads:"));
		Assert.Equal(1000, p.Server.Data.Accounts["alice"].Gold);
		Assert.Equal("1000", Text("p_gold"));
	}

	[Fact]
	public void BuySkin_Shortage_Bought_Owned()
	{
		using Play p = Lobby(1000);
		// Skin 1 costs more than the 1000 gold; skin 0 costs 500, leaving 500, and the second try
		// is refused with the list still holding one "0_1".
		p.Do("click mg_store btn_st", "wait 0.1", "click skin1 btn_buy", "click mg_store btn_skin_buy 0", "wait 0.1");
		Assert.Equal("골드가 부족합니다.", Msg);
		p.Do("click mg_store bc_close", "click skin0 btn_buy", "click mg_store btn_skin_buy 0", "wait 0.1");
		Assert.Equal("스킨 구입 완료!", Msg);
		Assert.Equal("500", Text("p_gold"));
		Assert.Null(Game.Find("skin0_forSale"));
		p.Do("click skin0 btn_buy", "click mg_store btn_skin_buy 0", "wait 0.1");
		Assert.Equal("이미 구입한 스킨 입니다.", Msg);
		Assert.Equal(new[] { "0_1" }, p.Server.Data.Accounts["alice"].Skins);
	}

	[Fact]
	public void BuyRune_FromItsTab()
	{
		using Play p = Lobby(300);
		// Tab 1 and rune tab 1 list runes; with 300 gold rune 1 is refused and rune 0 costs 200,
		// leaving 100 and one "1_1_1" in the bag.
		p.Do("click mg_store btn_st", "wait 0.1", "click mg_store tabManager 1", "click mg_store bc_tab_2 1", "wait 0.1");
		Assert.Equal("방어의 룬 I", Text("storeRune0_name"));
		p.Do("click storeRune1 btn_buy", "click mg_store btn_rune_buy", "wait 0.1");
		Assert.Equal("골드가 부족합니다.", Msg);
		p.Do("click mg_store bc_close_2", "click storeRune0 btn_buy", "click mg_store btn_rune_buy", "wait 0.1");
		Assert.Equal("룬 구입 완료!", Msg);
		Assert.Equal("100", Text("p_gold"));
		Assert.Equal(1, p.Server.Data.Accounts["alice"].Runes["1_1_1"]);
	}

	[Fact]
	public void EquipRune_OnThePage()
	{
		using Play p = Lobby(set: a => a.Runes["1_1_2"] = 1);
		// The one owned rune shows as a single inventory row "x1"; equipping it fills page slot
		// "1_0", its option line ends " +4" and panel obj[0] closes.
		p.Do("click mg_rune btn_rune", "click runePage/1/0 OnClick");
		Assert.Equal("x1", Text("inven0_count"));
		Assert.Null(Game.Find("inven1"));
		p.Do("click inven0 select", "wait 0.1");
		Assert.Equal("룬 장착 완료!", Msg);
		Assert.Equal("1_1_2", p.Server.Data.Accounts["alice"].Page["1_0"]);
		Assert.EndsWith(" +4", Text("runeOption0"));
		Assert.False(mg_rune.GetInst.obj[0].activeSelf);
	}

	[Fact]
	public void EquipRune_NotOwned()
	{
		using Play p = Lobby();
		p.Do("click mg_rune btn_rune", "click runePage/0/0 OnClick");
		// With no owned rune there is no inventory row to click, so runeEquip is called directly
		// with the encoded slot and rune; the server refuses with code (1) and the page stays
		// empty.
		mg_rune.GetInst.runeEquip(mg_b.GetInst.e("0_0"), mg_b.GetInst.e("0_0_1"));
		p.Do("wait 0.1");
		Assert.Equal("가방에 해당 룬이 존재하지 않습니다.(1)", Msg);
		Assert.Empty(p.Server.Data.Accounts["alice"].Page);
	}

	[Fact]
	public void ChampionInfo_AndGuideLink()
	{
		using Play p = Lobby();
		// Opening champion 7 lights its icon fully, shows its sprite "s_7_3" in slot 4, and the
		// guide button opens a link carrying search.menuid=29.
		p.Do("click mg_champInfo btn_champInfo", "click champList/7 infoView", "click mg_champInfo solution");
		Assert.Equal(1f, Game.Find("champ7_icon").GetComponent<UISprite>().alpha);
		Assert.Equal("s_7_3", mg_champInfo.GetInst.sSprite[4].spriteName);
		Assert.Contains(Engine.Log, l => l.StartsWith("OpenURL") && l.Contains("search.menuid=29&"));
	}

	[Fact]
	public void EncodingRoundTripsAndTable()
	{
		using Play p = new Play();
		mg_b b = mg_b.GetInst;
		CultureInfo c = Thread.CurrentThread.CurrentCulture;
		// German culture writes decimals with a comma, so these round trips show e and the d_
		// readers keep a point; the old culture is restored in finally so later code on this
		// thread is unaffected.
		Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
		try
		{
			Assert.Equal(B64("1.5"), b.e(1.5f));
			Assert.Equal(2.25, b.d_double(b.e(2.25)));
			Assert.Equal(-3.5f, b.d_float(b.e(-3.5f)));
			Assert.Equal(-42, b.d_int(b.e(-42)));
			Assert.Equal("룬 ok", b.d_str(b.e("룬 ok")));
		}
		finally { Thread.CurrentThread.CurrentCulture = c; }
		// Entries 0 to 108 of the en table must equal e of each number's text.
		Assert.All(Enumerable.Range(0, 109), i => Assert.Equal(b.e(i.ToString()), b.en[i]));
	}

	[Fact]
	public void FailedOrEmptyReply_GivesErrorNo_AndUnlocks()
	{
		using Play p = new Play();
		Account(p);
		// Nothing listens on port 1, so the request fails: the login shows Error_No.100025 and
		// still clears csw[5].
		mg_url.GetInst.baseURL = "http://127.0.0.1:1/";
		LogIn(p);
		Assert.Equal("Error_No.100025", Msg);
		Assert.False(mg_url.GetInst.csw[5]);
		mg_url.GetInst.baseURL = p.Url;
		// An account id the server does not have makes the gold sync fail with Error_No.100000,
		// and csw[0] is cleared as well.
		ui.GetInst.info[0] = mg_b.GetInst.e("nobody");
		ui.GetInst.sync_gold();
		p.Do("wait 0.1");
		Assert.Equal("Error_No.100000", Msg);
		Assert.False(mg_url.GetInst.csw[0]);
	}
}
