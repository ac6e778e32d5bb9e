using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The map's jobs from the example's start (log in, find a match, pick, ready, spawn), then the rules they rest on.
public class WorldTests
{
	static mg_g G => mg_g.GetInst;
	/// <summary>
	/// Seconds since the match clock's start value stTemp; tests that move stTemp back make the
	/// match look older without waiting.
	/// </summary>
	static double Clock => PhotonNetwork.time - G.stTemp;

	// Another player's champion (blue 1, red 2), as the example brings it (their client sends its death).
	static p_ctr Other(int team, Vector3 pos, string name) => Game.Other(6, pos, team, name);
	/// <summary>
	/// Deals 9999 damage credited to the killer's view ID, enough in these tests to end any
	/// champion they make.
	/// </summary>
	static void Kill(p_ctr victim, p_ctr killer) => victim.p_sta.func_Hit(9999, killer.view.viewID, -1);

	/// <summary>
	/// First throws when nothing matches, so a missing building fails the test at lookup.
	/// </summary>
	static p_ctr Unit(objectType t, teamType team) => G.pList.First(c => c.objectType == t && c.team == team);
	/// <summary>
	/// Health as the bar's fill, 1 full and 0 empty, not hit points.
	/// </summary>
	static float Hp(p_ctr c) => c.mg_bar.bar[0].value;
	/// <summary>
	/// Both must hold, mesh off and body sprite nearly transparent, so a unit that is only half
	/// faded counts as not hidden.
	/// </summary>
	static bool Hidden(p_ctr c) => !c.meshTemp.enabled && c.mg_bar.bodySprite.alpha < 0.1f;
	/// <summary>
	/// Takes the last "show" line starting with "name: " and returns what follows; "deathTime: 12"
	/// gives "12", and no match gives null.
	/// </summary>
	static string Label(Play p, string name) => p.Do("show").LastOrDefault(s => s.StartsWith(name + ": "))?.Substring(name.Length + 2);
	/// <summary>
	/// Live lane minions only: the Mob team's jungle monsters are left out, as are units with
	/// uObjsw off.
	/// </summary>
	static p_ctr[] Minions() => G.pList.Where(c => c.objectType == objectType.Mo && c.team != teamType.Mob && c.uObjsw).ToArray();

	static void Until(Func<bool> done, float seconds)
	{
		// At most about seconds / 0.1 ticks, stopping early once done holds; the assert after the
		// loop turns a timeout into a failure.
		for (float t = 0; t < seconds && !done(); t += 0.1f) Engine.Run(0.1f);
		Assert.True(done());
	}

	[Fact]
	public void MinionWavesSpawnTenSecondsAfterTheClockMarchAndFight()
	{
		using Play p = new Play();
		p.InMatch(6);
		mzen z = UnityEngine.Object.FindObjectOfType<mzen>();
		Until(() => Minions().Length > 0, 20);
		// InMatch has already waited 7 s, so this range allows for the first wave coming about ten
		// seconds into the clock.
		Assert.InRange(Clock, 10, 16);
		double first = PhotonNetwork.time;
		p_ctr[] wave = Minions();
		Assert.Equal(4, wave.Length);
		// Every minion in the wave must stand within 1 unit of a spawn point.
		Assert.All(wave, m => Assert.Contains(z.zPosList, s => Vector3.Distance(s.position, m.tf.position) < 1));
		p_ctr blue = wave.First(m => m.team == teamType.Blue && m.objectIndex == mg_b.GetInst.e("100"));
		float x = blue.tf.position.x;
		p.Do("wait 2");
		// More than 3 units along x in 2 s shows the blue minion marching rather than standing.
		Assert.True(blue.tf.position.x > x + 3);
		Until(() => blue.target != null && blue.target.team == teamType.Red && blue.target.objectType == objectType.Mo, 5);
		Until(() => wave.Any(m => !m.uObjsw), 30);
		Until(() => z.zNext > first + 31, 40);
		// Reading zNext minus 30 as the latest spawn time, the second wave comes 30 to 32 s after
		// the first.
		Assert.InRange(z.zNext - 30 - first, 30, 32);
		Assert.Equal(4, Minions().Count(m => z.zPosList.Any(s => Vector3.Distance(s.position, m.tf.position) < 1)));
	}

	[Fact]
	public void JungleCampFightsBackGoesHomeWhenPulledDiesRespawnsAndGivesItsBuff()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		jzen j = UnityEngine.Object.FindObjectOfType<jzen>();
		// Index 1 is the buff monster and index 0 the camp mate, which should join the fight.
		p_ctr buff = j.jObjList[1], mate = j.jObjList[0];
		// The wait lasts until the monster is alive and standing at ground height.
		Until(() => buff.uObjsw && buff.tf.position.y == 0, 5);
		Play.Warp(me, buff.initPos + new Vector3(0, 0, -2));
		buff.p_sta.func_Hit(50, me.view.viewID, -1);
		p.Do("wait 4");
		Assert.Same(me, buff.target);
		Assert.Same(me, mate.target);
		Assert.True(Hp(me) < 1);
		// Twelve units from the camp is taken as pulled away, so the camp should drop its target,
		// go home and heal to full.
		Play.Warp(me, buff.initPos + new Vector3(0, 0, -12));
		Until(() => buff.target == null && buff.tf.position == buff.initPos && Hp(buff) == 1, 8);
		// Exp and stat 2 are read before the kill so the gains can be measured.
		float xp = mg_b.GetInst.d_float(me.p_sta.xStore), atk = me.p_sta.cur_stat(2);
		buff.p_sta.func_Hit(9999, me.view.viewID, -1);
		double died = PhotonNetwork.time;
		p.Do("wait 1");
		Assert.False(buff.uObjsw);
		Assert.True(mg_b.GetInst.d_float(me.p_sta.xStore) >= xp + 100);
		Assert.Equal(atk + 12, me.p_sta.cur_stat(2));
		Until(() => buff.uObjsw && Hp(buff) == 1, 31);
		// The respawn timer is measured from the killing hit, and it must come back at its
		// starting spot.
		Assert.InRange(PhotonNetwork.time - died, 20, 31);
		Assert.Equal(buff.initPos, buff.tf.position);
	}

	[Fact]
	public void TowerAndNexusShootEnemiesInSightAndATowerTurnsOnAChampionWhoHitsAChampion()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		p_ctr tower = Unit(objectType.Tw, teamType.Red), nexus = Unit(objectType.Nx, teamType.Red);
		p_ctr bob = Other(2, new Vector3(10, 0, 4), "Bob");
		Play.Warp(me, new Vector3(10, 0, 10));
		p.Do("wait 2");
		// Standing in range without attacking a champion draws no fire from the tower.
		Assert.Null(tower.target);
		p_ctr minion = G.pList.First(c => c.objectType == objectType.Mo && c.team == teamType.Red && c.collObj != null);
		Play.Warp(minion, new Vector3(14, 0, 10));
		// The hit on Bob, a red champion, is what turns the tower and the nearby red minion on the
		// attacker.
		bob.p_sta.func_Hit(10, me.view.viewID, -1);
		p.Do("wait 2");
		Assert.Same(me, tower.target);
		Assert.Same(me, minion.target);
		Assert.True(Hp(me) < 0.7f);
		// Moved next to the red nexus, which should take over and bring health below half.
		Play.Warp(me, new Vector3(21, 0, 17));
		Until(() => nexus.target == me, 3);
		Until(() => Hp(me) < 0.5f, 3);
	}

	// A hit from a champion whose player has left still lands: it ends a recall and wakes no jungle monster.
	[Fact]
	public void HitFromAPlayerWhoHasLeftStillLands()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(0), mob = UnityEngine.Object.FindObjectOfType<jzen>().jObjList[4], bob = Other(2, new Vector3(-20, 0, -24), "Bob");
		// The view ID is kept so hits can still name it after Bob's object is gone.
		int left = bob.view.viewID;
		UnityEngine.Object.Destroy(bob.gameObject);
		Play.Warp(me, new Vector3(-20, 0, -20));
		p.Do("wait 1", "click recallBtn OnClick", "wait 2");
		me.p_sta.func_Hit(10, left, -1);
		mob.p_sta.func_Hit(10, left, -1);
		p.Do("wait 6");
		// After 6 s the champion is still where the recall started, so the hit ended the recall.
		Assert.Equal(new Vector3(-20, 0, -20), me.tf.position);
		// The monster took the 10 damage but, with the attacker gone, chose no target.
		Assert.Equal(10, mob.p_sta.tValue_0);
		Assert.Null(mob.target);
	}

	[Fact]
	public void NexusBarShowsOnceItsTowerHasFallen()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		p_ctr nexus = Unit(objectType.Nx, teamType.Red);
		p.Do("wait 2");
		// The red nexus bar stays transparent while its tower stands.
		Assert.Equal(0, nexus.mg_bar.bodySprite.alpha);
		Unit(objectType.Tw, teamType.Red).p_sta.func_Hit(9999, me.view.viewID, -1);
		p.Do("wait 2.1");
		Assert.Equal(1, nexus.mg_bar.bodySprite.alpha);
	}

	[Fact]
	public void FogHidesEnemiesOutOfSightOrBehindWallsBushesHideDamageRevealsForTwoSeconds()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		p_ctr bob = Other(2, new Vector3(16, 0, -24), "Bob"), carl = Other(2, new Vector3(10, 0, 10), "Carl");
		p.Do("wait 2");
		Assert.True(Hidden(bob));
		Assert.True(Hidden(carl));   // beside its own tower: only the other side's sight shows it
		Play.Warp(me, new Vector3(16, 0, -16));
		Until(() => !Hidden(bob), 1);
		// Bob is 11 units off on the same row here, yet the test expects him hidden, which it
		// names as a wall.
		Play.Warp(me, new Vector3(5, 0, -24));
		Until(() => Hidden(bob), 3);
		bob.p_sta.func_Hit(10, me.view.viewID, -1);
		p.Do("wait 0.5");
		Assert.False(Hidden(bob));
		// At 1.5 s after the hit he is still shown; the next Until expects him hidden within
		// another 2 s.
		p.Do("wait 1");
		Assert.False(Hidden(bob));
		Until(() => Hidden(bob), 2);
		Play.Warp(me, new Vector3(26, 0, -16));
		Play.Warp(bob, new Vector3(26, 0, -19));
		// Three units apart both show; Bob's move to z -24 is what the test expects to hide him in
		// a bush.
		Until(() => !Hidden(bob), 1);
		Play.Warp(bob, new Vector3(26, 0, -24));
		p.Do("wait 1");
		Assert.True(Hidden(bob));
	}

	[Fact]
	public void FountainHealsItsOwnTeamAndKillsTheOther()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		Play.Warp(me, new Vector3(-16, 0, -26));
		// 300 damage leaving half a bar means this champion starts with 600 health.
		me.p_sta.func_Hit(300, me.view.viewID, -1);
		p.Do("wait 0.5");
		Assert.Equal(0.5f, Hp(me), 2);
		// The own fountain refills the bar within half a second; the enemy fountain below empties
		// it and kills.
		Play.Warp(me, new Vector3(-26, 0, -26));
		p.Do("wait 0.5");
		Assert.Equal(1, Hp(me));
		Play.Warp(me, new Vector3(26, 0, 26));
		p.Do("wait 0.5");
		Assert.Equal(0, Hp(me));
		Assert.False(me.uObjsw);
	}

	[Fact]
	public void DeathCountsDownNamesKillerAndVictimAndRespawnsAtBase()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		Play.Warp(me, new Vector3(11, 0, 11));
		Until(() => !me.uObjsw, 5);
		// The message is killer, arrow, victim, here the red tower and Alice.
		Assert.Equal("레드 포탑 -> Alice", mg_msg.GetInst.msgLabel[2].text);
		Assert.True(cmr_ctr.GetInst.dEffect.enabled);
		int left = int.Parse(Label(p, "deathTime"));
		// By the dead-time rule, level 1 under a minute gives 10 + 1 x 2 + 0 = 12 s, shown as 12
		// or 13.
		Assert.InRange(left, 12, 13);
		p.Do("wait 5");
		// The countdown must drop by exactly the 5 s waited.
		Assert.Equal((left - 5).ToString(), Label(p, "deathTime"));
		Until(() => me.uObjsw, 8);
		Assert.Equal(me.initPos, me.tf.position);
		Assert.Equal(1, Hp(me));
		Assert.False(cmr_ctr.GetInst.dEffect.enabled);
		// Kills, deaths and assists in that order.
		Assert.Equal("0/1/0", G.pLabel[4].text);
	}

	[Fact]
	public void GoldAndExpRiseWithKillsAssistsAndTimeAndLevelsComeWithExp()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		float gold = G.hgFunc();
		p.Do("wait 5");
		// Passive gold is 10 every 5 s.
		Assert.Equal(gold + 10, G.hgFunc(), 0);
		p_ctr bob = Other(2, new Vector3(-20, 0, -24), "Bob"), ann = Other(1, new Vector3(-22, 0, -24), "Ann");
		gold = G.hgFunc();
		float hp = me.p_sta.cur_stat(0);
		Kill(bob, me);
		p.Do("wait 0.2");
		Assert.Equal("Alice -> Bob", mg_msg.GetInst.msgLabel[2].text);
		Assert.Equal("1/0/0", G.pLabel[4].text);
		Assert.Equal("1", G.gsLabel[0].text);
		// 300 for the kill plus 0.4 passive gold earned in the 0.2 s waited (2 a second).
		Assert.Equal(gold + 300 + 0.4f, G.hgFunc(), 0);
		// Level, current exp and the next level's threshold.
		Assert.Equal(new[] { "1", "200", "280" }, G.lxLabel.Select(l => l.text));
		// Cid is killed by Ann, a blue ally, which counts as an assist and lifts exp to 400, level
		// 2.
		Kill(Other(2, new Vector3(-20, 0, -22), "Cid"), ann);
		p.Do("wait 0.2");
		Assert.Equal("1/0/1", G.pLabel[4].text);
		Assert.Equal(new[] { "2", "400", "660" }, G.lxLabel.Select(l => l.text));
		// Reaching level 2 adds 80 to stat 0.
		Assert.Equal(hp + 80, me.p_sta.cur_stat(0));
		me.p_sta.xStore = mg_b.GetInst.e(18300);   // past the last level's exp: MAX and a full bar
		Kill(Other(2, new Vector3(-20, 0, -20), "Dan"), me);
		p.Do("wait 0.2");
		Assert.Equal(new[] { "18", "MAX" }, new[] { G.lxLabel[0].text, G.lxLabel[2].text });
		Assert.Equal(1, G.pBar[3].value);
		// Bob, Dan and E0 to E5 make eight kills in a row, yet the message for E5 counts 7.
		for (int i = 0; i < 6; i++) Kill(Other(2, new Vector3(-20, 0, -18 + i), "E" + i), me);   // a streak is shown up to 7
		p.Do("wait 0.2");
		Assert.Equal("Alice -> E5 (7연속 처치)", mg_msg.GetInst.msgLabel[2].text);
	}

	[Fact]
	public void NexusFallPostsTheResultOnceShowsItAndLeadsBackToTheLobby()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		double played = Clock;
		Unit(objectType.Nx, teamType.Red).p_sta.func_Hit(99999, me.view.viewID, -1);
		p.Do("wait 5");
		Assert.True(G.egsw);
		Assert.True(G.rsObj[0].activeSelf);
		Assert.Equal(1, p.Server.Data.Accounts["alice"].Wins);
		Assert.Equal("경험치 +60", Label(p, "rewardExp"));
		Assert.Equal("골드 +120", Label(p, "rewardGold"));
		// Posting the same result again brings the error message and leaves the win count at 1.
		mg_rs.GetInst.Sendrs(1, PhotonNetwork.room.maxPlayers, played);
		p.Do("wait 0.5");
		Assert.Equal("보상 오류", mg_msg.GetInst.msgLabel[0].text);
		Assert.Equal(1, p.Server.Data.Accounts["alice"].Wins);
		p.Do("click mg_rs Btn_continue");
		Assert.True(mg_rs.GetInst.obj[3].activeSelf);
		p.Do("click mg_g btn_rs_ok", "wait 2");
		Assert.Null(PhotonNetwork.room);
		Assert.Null(G.p_ctr);
		// The 120 gold reward shows in the lobby total after leaving the room.
		Assert.Equal("1120", Label(p, "p_gold"));
		Assert.Equal("1승 0패", Label(p, "p_record"));
	}

	[Fact]
	public void PassedSurrenderEndsTheMatchAsADefeat()
	{
		using Play p = new Play();
		p.InMatch(6);
		p.Do("click mg_srd srdRequest", "wait 10");
		Assert.True(G.egsw);
		// A passed surrender ends the match with the player's own blue nexus turned off and a loss
		// recorded.
		Assert.False(Unit(objectType.Nx, teamType.Blue).gameObject.activeSelf);
		Assert.Equal(1, p.Server.Data.Accounts["alice"].Losses);
	}

	// Dead time: 10 s + level x 2 + a second a minute played: level 3 (700 exp) after 10 minutes, 26 s.
	[Fact]
	public void DeadTimeGrowsWithLevelAndTimePlayed()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		me.p_sta.xStore = mg_b.GetInst.e(700);
		G.stTemp = PhotonNetwork.time - 600;
		me.p_sta.func_Hit(9999, me.view.viewID, -1);
		// 10 + 3 x 2 + 10 = 26 s; the assertion adds one second on top, to three decimal places.
		Assert.Equal(26 + 1, me.p_sta.reTimeStore - PhotonNetwork.time, 3);
	}

	// Levels by the exp table 0, 280, 660, ... 18360 (18 levels); the bar shows the share of the current level.
	[Theory]
	[InlineData(279, 1, 279 / 280f)]
	[InlineData(280, 2, 0)]
	[InlineData(18360, 18, 0)]
	public void LevelComesFromTheExpTable(int exp, int level, float bar)
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		me.p_sta.xStore = mg_b.GetInst.e(exp);
		// 279 exp is level 1 with the bar at 279/280; 280 starts level 2 at 0; 18360 reaches 18 at
		// 0.
		Assert.Equal(level, me.p_sta.cLvFunc());
		Assert.Equal(bar, me.p_sta.expBarFunc(), 3);
	}

	// A kill pays the victim's gold and exp and more a minute played: a jungle monster after 5 minutes, 40 + 5 gold, 100 + 2 x 5 exp.
	[Fact]
	public void KillBountyGrowsWithTimePlayed()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		p_ctr monster = UnityEngine.Object.FindObjectOfType<jzen>().jObjList[4];
		Until(() => monster.uObjsw, 5);
		G.stTemp = PhotonNetwork.time - 300;
		float gold = mg_b.GetInst.d_float(me.p_sta.ogStore);
		monster.p_sta.func_Hit(9999, me.view.viewID, -1);
		Assert.Equal(gold + 45, mg_b.GetInst.d_float(me.p_sta.ogStore));
		// Compared as a plain 110, so the champion must have earned no exp before this kill.
		Assert.Equal(110, mg_b.GetInst.d_float(me.p_sta.xStore));
	}

	// Minions take the nearest unit in sight (not behind a wall); towers and nexus take minions before champions.
	[Fact]
	public void TargetsAreTheNearestInSightAndBuildingsPreferMinions()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(6);
		p_ctr[] red = G.pList.Where(c => c.objectType == objectType.Mo && c.team == teamType.Red && c.collObj != null).ToArray();
		p_ctr blue = G.pList.First(c => c.objectType == objectType.Mo && c.team == teamType.Blue && c.collObj != null);
		Play.Warp(blue, new Vector3(5, 0, -24));
		// red[0] is 5 units from the blue minion and red[1] 7, yet red[1] must win, red[0] being
		// out of sight.
		Play.Warp(red[0], new Vector3(10, 0, -24));
		Play.Warp(red[1], new Vector3(5, 0, -17));
		// The colliders are filled by hand and the targeting coroutine is drained at once, with no
		// engine ticks.
		blue.collObj.collObjList.AddRange(new[] { red[0], red[1] });
		Run(blue.collObj.tFunc());
		Assert.Same(red[1], blue.target);
		p_ctr tower = Unit(objectType.Tw, teamType.Blue);
		// Bob stands 1 unit from the tower and the minion 3, yet the tower must pick the minion.
		p_ctr bob = Other(2, tower.tf.position + new Vector3(1, 0, 0), "Bob");
		Play.Warp(red[0], tower.tf.position + new Vector3(0, 0, 3));
		tower.collObj.collObjList.AddRange(new[] { bob, red[0] });
		Run(tower.collObj.tFunc2());
		Assert.Same(red[0], tower.target);
	}

	/// <summary>
	/// Calls MoveNext until it returns false, ignoring what is yielded, so any waits inside the
	/// coroutine take no time.
	/// </summary>
	static void Run(System.Collections.IEnumerator e) { while (e.MoveNext()) { } }
}
