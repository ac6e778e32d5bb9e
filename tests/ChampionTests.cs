using System.Linq;
using UnityEngine;
using Xunit;

// Champion kits from the example's start (log in, find a match, pick, ready, spawn) against an enemy champion of the same kind placed
// on the red team 2 units ahead; skills are levelled with mg_g.btnSp and pressed on the HUD (mg_rb on key0..key4).
public class ChampionTests
{
	static (p_ctr me, p_ctr en) Spawn(Play p, int index)
	{
		p_ctr me = p.InMatch(index);
		p_ctr en = Game.Other(index, me.tf.position + new Vector3(0, 0, 2), 2, "Bob");
		p.Do("wait 1", "click mg_g btnSp 1", "click mg_g btnSp 2", "click mg_g btnSp 3", "click mg_g btnSp 4");
		return (me, en);
	}

	// Presses a HUD slot and returns the damage the enemy took in the next second (or seconds).
	static float Press(Play p, p_ctr en, int slot, float seconds = 1)
	{
		float before = en.p_sta.tValue_0;
		p.Do("press key" + slot, "press key" + slot + " false", "wait " + seconds);
		return en.p_sta.tValue_0 - before;
	}

	static void Buff(p_ctr c, int stat, float value) => c.photonView.RPC("Send_bf", PhotonTargets.All, 150, 99f, value, PhotonNetwork.time, stat);

	[Theory]
	[InlineData(1, 1, 18)] [InlineData(2, 4, 19)] [InlineData(3, 3, 24)] [InlineData(4, 1, 40)] [InlineData(5, 1, 38)]
	[InlineData(6, 3, 49)] [InlineData(7, 4, 74)] [InlineData(8, 3, 55)] [InlineData(9, 1, 71)] [InlineData(10, 1, 58)] [InlineData(11, 1, 57)]
	[InlineData(14, 1, 29)] [InlineData(15, 1, 88)] [InlineData(16, 1, 67)] [InlineData(25, 4, 87)]
	public void SkillFromItsPoolHitsAndStartsItsCooldown(int index, int slot, int pool)
	{
		using Play p = new Play();
		(p_ctr me, p_ctr en) = Spawn(p, index);
		p.Do("wait 1");   // the enemy is in sight once its side's first sight check has run
		float before = en.p_sta.tValue_0;
		bool fromPool = false;
		p.Do("press key" + slot, "press key" + slot + " false");
		Assert.True(me.p_sta.btnTime[slot] > PhotonNetwork.time + 1);
		for (int i = 0; i < 250; i++, Engine.Step())
			fromPool |= Object.FindObjectsOfType<GameObject>().Any(g => g.name == mg_g.GetInst.sObjList[pool].name + "(Clone)");
		Assert.True(en.p_sta.tValue_0 > before);
		Assert.True(fromPool);
		Assert.DoesNotContain(Engine.Log, l => l.StartsWith("Exception"));
	}

	// Champion 15's ultimate, pressed again: its bolts fly at body height and hit a jungle monster 3 units ahead.
	[Fact]
	public void SecondStageOfChampion15sUltimateHitsAMapUnit()
	{
		using Play p = new Play();
		p_ctr me = p.InMatch(15), mob = Object.FindObjectOfType<jzen>().jObjList[4];
		p.Do("click mg_g btnSp 4", "wait 5");   // the camps are out
		Play.Warp(me, mob.tf.position + new Vector3(0, 0, -3));
		me.tf.rotation = Quaternion.identity;
		p.Do("press key4", "press key4 false", "wait 0.7", "press key4", "press key4 false", "wait 2");
		Assert.True(mob.p_sta.tValue_0 > 0);
	}

	// p_0's basic attack: attack × critical × 100 / (armour − penetration + 100) × (100 − evasion) %; 60 attack on 100 armour gives 30.
	[Fact]
	public void BasicAttackDamage()
	{
		using Play p = new Play();
		(p_ctr me, p_ctr en) = Spawn(p, 0);
		Buff(en, 4, 75);
		Assert.Equal(30, Press(p, en, 0));
	}

	[Fact]
	public void LifestealHealsAShareOfTheDamage()
	{
		using Play p = new Play();
		(p_ctr me, p_ctr en) = Spawn(p, 0);
		Buff(me, 12, 50);
		me.p_sta.func_Hit(100, me.view.viewID, -1);
		Assert.Equal(48, Press(p, en, 0));
		Assert.Equal(24, me.p_sta.tValue_0_r);   // of the 100 lost (a heal past full health is dropped)
	}

	[Fact]
	public void ShieldTakesTheDamageUntilItBreaks()
	{
		using Play p = new Play();
		(p_ctr me, p_ctr en) = Spawn(p, 0);
		en.sd_onFunc(1, 100, 30);
		Assert.Equal(0, Press(p, en, 0, 2));
		Assert.Equal(0, Press(p, en, 0, 2));
		Assert.Equal(44, Press(p, en, 0, 2));   // 4 left of the shield
		en.sd_onFunc(2, 30, 30);
		en.sd_onFunc(3, 100, 30);
		Assert.Equal(14, Press(p, en, 0, 2) + Press(p, en, 0, 2) + Press(p, en, 0, 2));   // what breaks the first comes off the second
	}

	// Magic penetration 30 cancels the 30 magic armour against champion 14's guided shot and champion 7's bolt, and leaves champion 15's
	// physical burst as it was: (60 + 60 × 0.5) × 100 / 100, 60 × 100 / 100 and (40 + 60 × 0.5) × 100 / 125, each from its own skill row.
	[Theory]
	[InlineData(14, 3, 90)] [InlineData(7, 1, 60)] [InlineData(15, 1, 56)]
	public void SkillDamageTakesItsOwnRowAndStatTypes(int index, int slot, float damage)
	{
		using Play p = new Play();
		(p_ctr me, p_ctr en) = Spawn(p, index);
		Buff(me, 11, 30);
		p.Do("wait 1");
		Assert.Equal(damage, Press(p, en, slot, 3));
	}

	// Champion 8's second skill heals the weakest ally nearby (80); champion 5's ultimate mark, struck and its target killed, leaves a
	// zone that heals allies by 20 a tick (120 in all here). Each amount is its own skill row's (stat 3 is 0).
	[Theory]
	[InlineData(8, 80)] [InlineData(5, 120)]
	public void HealTakesItsOwnSkillRow(int index, float heal)
	{
		using Play p = new Play();
		(p_ctr me, p_ctr en) = Spawn(p, index);
		p_ctr ann = Game.Other(index, me.tf.position + new Vector3(2, 0, 0), 1, "Ann");
		ann.p_sta.func_Hit(300, en.view.viewID, -1);
		p.Do("wait 1");
		float before = ann.p_sta.tValue_0_r;
		if (index == 8) p.Do("press key2", "press key2 false", "wait 1");
		else
		{
			p.Do("press key4", "press key4 false", "wait 1", "press key0", "press key0 false", "wait 1");
			en.p_sta.func_Hit(9999, me.view.viewID, -1);
			p.Do("wait 6");
		}
		Assert.Equal(heal, ann.p_sta.tValue_0_r - before);
	}

	[Fact]
	public void CrowdControlBlocksTheButtons()
	{
		using Play p = new Play();
		(p_ctr me, p_ctr en) = Spawn(p, 0);
		me.p_cc.photonView.RPC("Sendcc_9", PhotonTargets.All, en.view.viewID, 5f);   // blind: no basic attack, skills still go
		Assert.Equal(0, Press(p, en, 0));
		Assert.Equal("실명 상태!", mg_msg.GetInst.msgLabel[0].text);
		Assert.True(Press(p, en, 3, 4) > 0);
		me.p_cc.photonView.RPC("Sendcc_4", PhotonTargets.All, en.view.viewID, 3f);   // rooted: nothing
		Assert.Equal(0, Press(p, en, 0) + Press(p, en, 4));
		p.Do("wait 1.5");
		Assert.True(Press(p, en, 0) > 0);
	}

	// A pooled shot that reaches no target goes back to its pool each time it is taken out.
	[Theory]
	[InlineData(3, 22)] [InlineData(3, 24)] [InlineData(7, 72)] [InlineData(7, 73)]
	public void ShotThatMissesGoesBackToItsPoolEveryTime(int index, int pool)
	{
		using Play p = new Play();
		p.InMatch(index);
		for (int i = 0; i < 2; i++)
		{
			GameObject shot = mg_g.GetInst.sObjPool[pool].poolTemp.NewItem(mg_g.GetInst.sObjList[pool]);
			p.Do("wait 1.5");
			Assert.False(shot.activeSelf);
		}
	}

	// Champion 16's second skill starts its cooldown when its orbs are gone (5 s at most); champion 9's ultimate on the press.
	[Theory]
	[InlineData(16, 2, 6)]
	[InlineData(9, 4, 0.1f)]
	public void CooldownComesFromTheChampionsOwnTable(int index, int slot, float wait)
	{
		using Play p = new Play();
		(p_ctr me, p_ctr en) = Spawn(p, index);
		p.Do("press key" + slot, "press key" + slot + " false", "wait " + wait);
		float own = mg_b.GetInst.d_float(mg_ps.GetInst.ps[index].sList[slot].cValue[0]);
		Assert.InRange(me.p_sta.btnTime[slot] - PhotonNetwork.time, own - wait - 1, own);
	}

	[Theory]
	[InlineData(20, 4.8)]
	[InlineData(60, 3.6)]   // cooldown reduction stops at 40 %
	public void CooldownReduction(float reduction, double cooldown)
	{
		using Play p = new Play();
		(p_ctr me, p_ctr en) = Spawn(p, 0);
		Buff(me, 7, reduction);
		p.Do("press key1", "press key1 false");
		Assert.Equal(cooldown, me.p_sta.btnTime[1] - PhotonNetwork.time, 1);
	}
}
