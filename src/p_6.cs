/*
 * Runs one character's basic attack and four skills over Photon. Each public btn_ method checks
 * p_ctr.btnEnableCheck, sets a cooldown once it has a target or skill level, and broadcasts an
 * RPC. Every client then plays the animation, sound and pooled effects, while damage, self-damage
 * and Sendpu calls run only where p_ctr.control is true. On enable, two polling coroutines start:
 * one binds this object's button handlers and icons onto mg_key and then stops polling on all
 * clients, and one keeps two Send_bf buffs in step with two stats. State carried between calls
 * includes target, set by a search method just before an RPC, and the skill counters s0Stack,
 * s2Stack and s2Roop, plus rList and bulletList_a.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class p_6 : Photon.MonoBehaviour
{
    /// <summary>
    /// Character this component acts for; its control flag decides which client computes cooldowns
    /// and damage and which only plays visuals.
    /// </summary>
    public p_ctr p_ctr;
    public Transform tf;
    /// <summary>
    /// Copied index by index onto mg_key's buttons in setBtnFunc, so it needs at least as many
    /// entries as mg_key.GetInst.btnScript.
    /// </summary>
    public UIEventTrigger[] btnScript;
    /// <summary>
    /// Result of the last search call; btn_0 and btn_1 do nothing further when it is null. The
    /// search methods leave it unchanged when they return early.
    /// </summary>
    public p_ctr target;
    /// <summary>
    /// btnCheck ends the setBtn loop; it is set locally on the controlling client and on every
    /// client by Sendstop_sb.
    /// </summary>
    public bool buttonMoving, btnCheck;
    public GameObject[] sObjList;
    /// <summary>
    /// Indexed by p_ctr.skinCode. obj[0] is switched on 2 s before the second skill's cooldown ends
    /// after two hits and, while active, empowers the next Sends_0 hit; obj[1] is visible while the
    /// third skill charges.
    /// </summary>
    public qClass[] qObj;
    /// <summary>
    /// Projectiles spawned by bulletFunc_a on this client, found again by UID in Sendremove_a.
    /// </summary>
    public List<pb_6_a> bulletList_a = new List<pb_6_a>();
    /// <summary>
    /// Second-skill hit counter on the controlling client; it fills bar 2 in halves and wraps to 0
    /// at 2.
    /// </summary>
    public int s0Stack;
    /// <summary>
    /// Number of self-damage ticks paid during the third skill, 0 to 5, later sent as the stack
    /// count to Sends_2_hit.
    /// </summary>
    float s2Stack;
    /// <summary>
    /// s2Roop lets Delays_2_stack keep ticking until Delays_2 clears it; psCheck ends setPs.
    /// </summary>
    bool s2Roop = true, psCheck;
    /// <summary>
    /// Last stat values sent by psFunc for stats 0 and 3; both start at 0, so the first poll sends
    /// both buffs unless a stat is 0.
    /// </summary>
    float[] psvTemp = new float[2];
    /// <summary>
    /// Cleared on each fourth-skill cast and read 4.2 s later by Delays_3 as the list of targets to
    /// damage.
    /// </summary>
    public List<p_ctr> rList = new List<p_ctr>();

    void Awake()
    {
        // Cached so the RPC handlers and searches read the position without repeated transform
        // lookups.
        tf = transform;
    }

    void OnEnable()
    {
        // Both coroutines start on every enable; once btnCheck or psCheck is true, a later enable
        // ends that coroutine without repeating its work (setPs still waits its first 3 s).
        StartCoroutine(setBtn());
        StartCoroutine(setPs());
    }

    IEnumerator setBtn()
    {
        // Retries once a second until setBtnFunc has run on the controlling client or Sendstop_sb
        // has arrived.
        while (!btnCheck)
        {
            yield return new WaitForSeconds(1);
            setBtnFunc();
        }
    }

    void setBtnFunc()
    {
        // Only the controlling client rebinds the shared mg_key UI; other clients keep polling
        // until the stop RPC reaches them.
        if (p_ctr.control)
        {
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); ++i)
            {
                // Replaces each mg_key button's onClick with the matching entry of this object's
                // triggers.
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }

            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_6_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_6_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_6_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_6_3";

            btnCheck = true;
            // Sent to all clients, including this one, so remote copies of this character stop
            // polling as well.
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }
    
	[PunRPC]
    void Sendstop_sb()
    {
        btnCheck = true;
    }
    
	IEnumerator setPs()
    {
        // Both table values are read once and reused for every poll: the first divides stat 0, the
        // second multiplies stat 3.
        float mhgTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[0].value0[0]);
        float apgTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[0].value3[0]);
        // The first check comes after 3 s and later checks every 2 s.
        yield return new WaitForSeconds(3);
        while (!psCheck)
        {
            yield return new WaitForSeconds(2);
            if (p_ctr.control)
            {
                psFunc(mhgTemp, apgTemp);
            }
            else
            {
                // Non-controlling clients end the loop at the first check; they receive the buffs
                // through the Send_bf RPCs that the owner sends.
                psCheck = true;
            }
        }
    }

    /// <summary>
    /// Compares the current cur_stat_add(0) and cur_stat_add(3) with the values last sent and
    /// re-sends only the buff whose stat changed. For example, stat 0 rising to 300 with value 100
    /// sends buff 19 with amount 3.
    /// </summary>
    public void psFunc(float value, float value2)
    {
        float p1Temp = p_ctr.p_sta.cur_stat_add(0);
        float p2Temp = p_ctr.p_sta.cur_stat_add(3);

        // Only changes trigger an RPC, so each buff is re-sent at most once per 2 s poll.
        if (psvTemp[0] != p1Temp)
        {
            psvTemp[0] = p1Temp;
            p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 19, float.PositiveInfinity, psvTemp[0] / value, PhotonNetwork.time, 3);
        }
        if (psvTemp[1] != p2Temp)
        {
            psvTemp[1] = p2Temp;
            // Buff 20 carries stat 3 multiplied by value2, with the same infinite second argument
            // as buff 19.
            p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 20, float.PositiveInfinity, psvTemp[1] * value2, PhotonNetwork.time, 0);
        }
    }

    public void btn_0()
    {
        // A true result from btnEnableCheck blocks the press, leaving cooldown and target
        // untouched.
        if (p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
        {
            return;
        }
        // Looks within 4.5 units, preferring champions (Cp) and falling back to any other enemy
        // type.
        searchTargetFunc_seq_cp(4.5f);

        if (target != null)
        {
            // The cooldown is the reciprocal of stat 8; for example, stat 8 = 1.25 gives 0.8 s.
            float btTemp = 1 / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + btTemp;
            StartCoroutine(p_ctr.p_sta.coolView(0, btTemp));

            // Random.Range with ints excludes the upper bound, so oTemp is 0 or 0.1; every client
            // receives the same value for the sub_2 animation float.
            float oTemp = Convert.ToSingle(UnityEngine.Random.Range(0, 2)) * 0.1f;
            // The random UID, from 1 to 999998, reaches every client in the RPC, so all copies of
            // the projectile share it and Sendremove_a can find them.
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, oTemp, tf.position, UnityEngine.Random.Range(1, 999999));
        }
    }

    [PunRPC]void Senda(int value, float value2, Vector3 value3, int value4)
    {
        // Resolves the view ID on this client; if the target is gone here, no animation or
        // projectile is played.
        p_ctr pTemp = mg_g.GetInst.searchTarget(value);
        if (pTemp == null)
        {
            return;
        }
        
        if(p_ctr.Navi.enabled)
        {
            // value3 is the sender's position, so remote nav agents head to where the attacker
            // stood when it attacked.
            p_ctr.Navi.SetDestination(value3);
        }
        // Uses the caster's own height so the turn stays on the horizontal plane.
        p_ctr.LooAtPosition(new Vector3(pTemp.tf.position.x, p_ctr.tf.position.y, pTemp.tf.position.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        // Clears state 2 after 0.28 s unless some other state has been set by then.
        StartCoroutine(animReseta(p_ctr, 2, 0.28f));

        // The projectile is spawned on every client, each with the same UID.
        StartCoroutine(bulletFunc_a(pTemp, value2, value3, value4));

        mg_g.GetInst.cpAudioPlay(p_ctr, 91);
    }

    IEnumerator bulletFunc_a(p_ctr p_ctrTemp, float value2, Vector3 value3, int value4)
    {
        // The 0.33 s wait places the spawn just after the 0.28 s state reset of the attack
        // animation.
        yield return new WaitForSeconds(0.33f);
        GameObject temp = mg_g.GetInst.sObjPool[47].poolTemp.NewItem(mg_g.GetInst.sObjList[47]);
        // The spawn point depends on the skin, through bulletPosition[skinCode].
        temp.transform.position = p_ctr.bulletPosition[p_ctr.skinCode].position;
        pb_6_a scriptTemp = temp.GetComponent<pb_6_a>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_6 = this;
        scriptTemp.target = p_ctrTemp;
        // Kept so Sendremove_a can return this instance to the pool by UID.
        bulletList_a.Add(scriptTemp);
    }

    /// <summary>
    /// Resets to state 0 only if the state still equals the one this coroutine was started for, so
    /// a newer action is not overwritten.
    /// </summary>
    public IEnumerator animReseta(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    [PunRPC]
    void Sendremove_a(int uid, int index, Vector3 pos)
    {
        for (int i = 0; i < bulletList_a.Count; ++i)
        {
            if (bulletList_a[i].UID == uid)
            {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_a[i].gameObject, 0, index));
                bulletList_a.RemoveAt(i);
            }
        }

        GameObject obj = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        obj.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(obj, 1, 64));
    }

    public void btn_1()
    {
        if (p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled))
        {
            return;
        }
        // spValue[0] minus 1 is the skill level index; an unlearned skill gives -1 and the press
        // does nothing.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
        if (slTemp >= 0)
        {
            // Looks within 5.5 units for champions first and falls back to Mo-type objects only if
            // none qualified.
            searchTargetFunc_cp_mo(5.5f);

            if (target != null)
            {
                // The cooldown is the table value times (1 − stat 7 / 100); for example, 10 s with
                // stat 7 = 20 gives 8 s.
                float btTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + btTemp;
                StartCoroutine(p_ctr.p_sta.coolView(1, btTemp));

                photonView.RPC("Sends_0", PhotonTargets.All, target.view.viewID, tf.position);
            }
        }
    }

    /// <summary>
    /// Runs on every client: it plays the cast, spawns effect 48 between target and caster, starts
    /// the damage coroutine on the owner only, and uses up the empowered marker.
    /// </summary>
    [PunRPC]void Sends_0(int value, Vector3 value2)
    {
        p_ctr pTemp = mg_g.GetInst.searchTarget(value);
        if (pTemp == null)
        {
            return;
        }

        mg_g.GetInst.cpAudioPlay(p_ctr, 94);

        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value2);
        }
        p_ctr.tf.LookAt(new Vector3(pTemp.tf.position.x, p_ctr.tf.position.y, pTemp.tf.position.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        StartCoroutine(animResets_3(p_ctr, 10, 0.4f));

        // Effect 48 is placed at the target's hit point and turned horizontally toward the caster,
        // and its desObj is moved to the caster's hit point.
        GameObject obj = mg_g.GetInst.sObjPool[48].poolTemp.NewItem(mg_g.GetInst.sObjList[48]);
        obj.transform.position = pTemp.hitPosition[0].position;
        obj.transform.LookAt(new Vector3(tf.position.x, obj.transform.position.y, tf.position.z));
        pb_6_0 scriptTemp = obj.GetComponent<pb_6_0>();
        scriptTemp.desObj.position = p_ctr.hitPosition[0].position;
        scriptTemp.startTime = Time.time;
        scriptTemp.sunrise = Vector3.zero;
        // sunset lies on the x axis at the negated local z of desObj, so the span from sunrise
        // roughly follows the distance between the two hit points.
        scriptTemp.sunset = new Vector3(scriptTemp.desObj.localPosition.z * -1, 0, 0);

        // Picks hValue from the rounded span: 6 or more gives 2, 5 gives 1, 4 gives 0.5, 3 gives
        // 0.25, 2 gives 0.12, 1 gives 0.05, and 0 gives 0.01. For example, 4.6 rounds to 5 and
        // gives 1.
        float dis = Mathf.Round(Vector3.Distance(scriptTemp.sunrise, scriptTemp.sunset));
        if (dis > 6)
        {
            scriptTemp.hValue = 2;
        }
        else if (dis == 6)
        {
            scriptTemp.hValue = 2;
        }
        else if (dis == 5)
        {
            scriptTemp.hValue = 1;
        }
        else if (dis == 4)
        {
            scriptTemp.hValue = 0.5f;
        }
        else if (dis == 3)
        {
            scriptTemp.hValue = 0.25f;
        }
        else if (dis == 2)
        {
            scriptTemp.hValue = 0.12f;
        }
        else if (dis == 1)
        {
            scriptTemp.hValue = 0.05f;
        }
        else
        {
            scriptTemp.hValue = 0.01f;
        }

        StartCoroutine(mg_g.GetInst.poolOff(obj, 1, 48));

        if (p_ctr.control)
        {
            // The marker's state is read here, before the lines below switch it off, so the damage
            // coroutine knows whether this hit was empowered.
            StartCoroutine(Delaya_s_0(pTemp, qObj[p_ctr.skinCode].obj[0].GetActive()));
        }

        // Every client switches the marker off and empties bar 2 once the empowered hit is cast.
        if (qObj[p_ctr.skinCode].obj[0].GetActive())
        {
            qObj[p_ctr.skinCode].obj[0].SetActive(false);
            p_ctr.mg_bar.bar[2].value = 0;
        }
    }

    /// <summary>
    /// After 0.1 s, computes the hit damage rs and the amount rs2 sent through Sendpu, adds the
    /// empowered terms when bState is true, and then advances s0Stack.
    /// </summary>
    IEnumerator Delaya_s_0(p_ctr p_ctrTemp, bool bState)
    {
        yield return new WaitForSeconds(0.1f);
        // The level is read again here, so a level change during the 0.1 s wait is used.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
        if (slTemp >= 0)
        {
            p_ctr pTemp = p_ctrTemp;
            // Skips a target that has been destroyed or that is the caster itself.
            if (pTemp != null && pTemp != p_ctr)
            {
                float apTemp = p_ctr.p_sta.cur_stat(3);

                float value_0 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value0[slTemp]);
                float value_1 = apTemp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value1[slTemp]);
                float tpTemp = p_ctr.p_sta.cur_stat(11);
                float dph = pTemp.p_sta.cur_stat(5);
                float adtTemp = pTemp.p_sta.cur_stat(19);
                // Damage is (base + stat 3 × ratio) × 100/(target stat 5 − own stat 11 + 100) ×
                // (100 − target stat 19)/100. For example, 100 × 100/150 × 0.9 gives 60.
                float rs = (value_0 + value_1) * (100 / (dph - tpTemp + 100)) * ((100 - adtTemp) * 0.01f);

                float value_2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value2[slTemp]);
                float value_3 = apTemp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value3[slTemp]);
                // rs2 is not reduced by any target stat.
                float rs2 = value_2 + value_3;

                // An empowered hit scales rs by (1 + value4 %) and adds to rs2 a sum of a flat
                // value, a level term, a tValue_0 gap term and a stat 3 term.
                if (bState)
                {
                    float lv = Convert.ToSingle(p_ctr.p_sta.cLvFunc());
                    float value_9 = 1 + mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value4[slTemp]) * 0.01f;
                    float value_10 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value5[slTemp]);
                    float value_11 = lv * mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value6[slTemp]);
                    // The gap between tValue_0 and tValue_0_r is clamped at 0, so a negative
                    // difference adds nothing.
                    float ghp = p_ctr.p_sta.tValue_0 - p_ctr.p_sta.tValue_0_r;
                    if (ghp < 0)
                    {
                        ghp = 0;
                    }
                    float value_12 = ghp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value7[slTemp]) * 0.01f;
                    float value_13 = apTemp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value8[slTemp]);
                    float value_18 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[1].value9[slTemp]) * 0.01f;

                    float rs_9 = value_10 + value_11 + value_12 + value_13;

                    // Against Mo-type objects that are not on the Mob team, the empowered bonus is
                    // multiplied by value9 %.
                    if (pTemp.objectType == objectType.Mo && pTemp.team != teamType.Mob)
                    {
                        rs_9 *= value_18;
                    }

                    rs *= value_9;
                    rs2 += rs_9;
                }

                pTemp.p_sta.func_Hit(rs, p_ctr.view.viewID, 95, reason_type.na, true, 1);
                p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(rs2));

                // After the increment, one hit sets bar 2 to half and two hits fill it, reset the
                // counter and schedule the marker.
                s0Stack += 1;
                if (s0Stack == 0)
                {
                    p_ctr.mg_bar.bar[2].value = 0;
                }
                else if (s0Stack == 1)
                {
                    p_ctr.mg_bar.bar[2].value = 0.5f;
                }
                else if (s0Stack == 2)
                {
                    p_ctr.mg_bar.bar[2].value = 1;
                }
                if (s0Stack >= 2)
                {
                    s0Stack = 0;
                    // The delay is the remaining second-skill cooldown minus 2 s. For example,
                    // with btnTime[1] = now + 8 the marker appears 6 s later, 2 s before the skill
                    // is ready.
                    double stTemp = p_ctr.p_sta.btnTime[1] - (PhotonNetwork.time + 2);
                    photonView.RPC("Sends_0_1", PhotonTargets.All, stTemp);
                }
            }
        }
    }

    [PunRPC]void Sends_0_1(double value)
    {
        // Every client starts its own timed sequence for the marker from the delay computed on the
        // owner.
        StartCoroutine(Delays_0(value));
    }

    IEnumerator Delays_0(double value)
    {
        yield return new WaitForSeconds(Convert.ToSingle(value));

        mg_g.GetInst.cpAudioPlay(p_ctr, 104);

        // From here the marker stays on for 4 s, 1.5 s then 2.5 s, unless Sends_0 uses it up
        // first.
        qObj[p_ctr.skinCode].obj[0].SetActive(true);
        StartCoroutine(Delays_0_1());
    }

    IEnumerator Delays_0_1()
    {
        yield return new WaitForSeconds(1.5f);

        mg_g.GetInst.cpAudioPlay(p_ctr, 105);

        StartCoroutine(Delays_0_1_off());
    }

    IEnumerator Delays_0_1_off()
    {
        // Sends Send_bf 1 with the arguments 0.5 and 20 at the moment the marker's second sound
        // plays.
        p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 1, 0.5f, 20.0f, PhotonNetwork.time, 9);

        yield return new WaitForSeconds(2.5f);

        // The marker is switched off only if no empowered cast has already cleared it.
        if (qObj[p_ctr.skinCode].obj[0].GetActive())
        {
            qObj[p_ctr.skinCode].obj[0].SetActive(false);
            p_ctr.mg_bar.bar[2].value = 0;
        }
    }

    public void btn_2()
    {
        if (p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled))
        {
            return;
        }
        // spValue[1] is the third button's level; -1 means unlearned and the press does nothing.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (slTemp >= 0)
        {
            float btTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[2].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + btTemp;
            StartCoroutine(p_ctr.p_sta.coolView(2, btTemp));

            photonView.RPC("Sends_1", PhotonTargets.All);
            // Buffs 11 and 18 are sent at cast time, alongside the 2 s channel that Sends_1
            // starts.
            p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 11, 2f, 100f, PhotonNetwork.time, 18);
            p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 18, 2f, 100f, PhotonNetwork.time, 19);

            // Self-damage of 20 % of the number shown in pvLabel[0]; Convert.ToSingle throws if
            // that text is not a number.
            p_ctr.p_sta.func_Hit(Convert.ToSingle(mg_g.GetInst.pvLabel[0].text) * 0.2f, p_ctr.view.viewID, -1, reason_type.na, false, 1);
        }
    }

    /// <summary>
    /// Plays the channel on every client: it sets imsw[0] for 2 s and marks sub_0 and sub_1 with
    /// 0.1, and the owner alone also runs the damage pulses.
    /// </summary>
    [PunRPC]void Sends_1()
    {
        p_ctr.animLock = false;
        p_ctr.imsw[0] = true;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_1");
        p_ctr.anim.SetInteger("state", 11);
        StartCoroutine(animResets_3(p_ctr, 11, 0.1f));
        // The 0.1 value in sub_0 is what Sends_2_hit checks to skip its own animation while this
        // channel runs.
        p_ctr.anim.SetFloat("sub_0", 0.1f);
        p_ctr.anim.SetFloat("sub_1", 0.1f);
        sObjList[1].SetActive(true);

        mg_g.GetInst.cpAudioPlay(p_ctr, 96);
        mg_g.GetInst.cpAudioPlay(p_ctr, 97);

        StartCoroutine(Delays_1());
        if (p_ctr.control)
        {
            StartCoroutine(Delays_1_hit());
        }
    }

    /// <summary>
    /// Ends the channel after 2 s and locks animation until animResets_2 releases it 0.4 s later.
    /// </summary>
    IEnumerator Delays_1()
    {
        yield return new WaitForSeconds(2);
        p_ctr.imsw[0] = false;
        p_ctr.animLock = true;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_1_1");
        p_ctr.anim.SetInteger("state", 21);
        StartCoroutine(animResets_2(p_ctr, 21, 0.4f));
        p_ctr.anim.SetFloat("sub_0", 0);
        p_ctr.anim.SetFloat("sub_1", 0);
    }

    /// <summary>
    /// Runs 8 pulses 0.25 s apart, which spans the same 2 s as Delays_1. Each pulse hits enemies
    /// within 3 units on the XZ plane, and the damage total is summed into dsTemp.
    /// </summary>
    IEnumerator Delays_1_hit()
    {
        int hCount = 0;
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (slTemp >= 0)
        {
            float value_2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[2].value2[slTemp]);
            // This term scales with cur_stat_add(0), the same stat psFunc tracks, read once at the
            // start of the channel.
            float value_3 = p_ctr.p_sta.cur_stat_add(0) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[2].value3[slTemp]);
            float tpTemp = p_ctr.p_sta.cur_stat(11);
            float dsTemp = 0;
            while (hCount < 8)
            {
                // The candidate list is rebuilt on each pulse, so enemies that leave the 3-unit
                // radius stop being hit.
                List<p_ctr> p_ctrTemp = new List<p_ctr>();
                for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        // Candidates must be Cp or Mo, with bodySprite alpha exactly 1, an active
                        // GameObject, a non-zero team and a team other than the caster's.
                        if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1)
                            {
                                if (mg_g.GetInst.pList[i].gameObject.GetActive())
                                {
                                    if ((int)mg_g.GetInst.pList[i].team != 0)
                                    {
                                        if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                        {
                                            float targetDis = Vector3.Distance(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z));
                                            if (targetDis <= 3)
                                            {
                                                p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                for (int i = 0; i < p_ctrTemp.Count; ++i)
                {
                    float value_6 = p_ctrTemp[i].p_sta.cur_stat(4);
                    float dstTemp = p_ctrTemp[i].p_sta.cur_stat(18);
                    // The factor 0.125 splits the amount over the 8 pulses; a target that stays in
                    // range for all of them takes the full amount, reduced by its stat 4 and stat
                    // 18.
                    float rs = (value_2 + value_3) * 0.125f * (100 / (value_6 - tpTemp + 100)) * ((100 - dstTemp) * 0.01f);
                    dsTemp += rs;
                    p_ctrTemp[i].p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1);
                }

                hCount += 1;
                yield return new WaitForSeconds(0.25f);
            }
            // Sendpu receives 10 % of all damage dealt, rounded; for example, a total of 437 sends
            // 44.
            p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(dsTemp * 0.1f));
        }
        else
        {
            yield return new WaitForSeconds(0);
        }
    }

    public void btn_3()
    {
        if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
        {
            return;
        }
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (slTemp >= 0)
        {
            float btTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[3].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + btTemp;
            StartCoroutine(p_ctr.p_sta.coolView(3, btTemp));

            // The counter and loop flag are reset on the owner before the broadcast, so
            // Delays_2_stack starts from zero.
            s2Stack = 0;
            s2Roop = true;
            photonView.RPC("Sends_2", PhotonTargets.All);
        }
    }

    /// <summary>
    /// Plays the charge on every client: it locks animation for 1.5 s, marks sub_0 and sub_1 with
    /// 0.2, and shows sObjList[2] and obj[1] until Sends_2_hit hides them.
    /// </summary>
    [PunRPC]void Sends_2()
    {
        p_ctr.animLock = true;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animResets_2(p_ctr, 12, 1.5f));
        sObjList[2].SetActive(true);

        mg_g.GetInst.cpAudioPlay(p_ctr, 98);

        p_ctr.anim.SetFloat("sub_0", 0.2f);
        p_ctr.anim.SetFloat("sub_1", 0.2f);
        qObj[p_ctr.skinCode].obj[1].SetActive(true);

        StartCoroutine(Delays_2());
        if (p_ctr.control)
        {
            StartCoroutine(Delays_2_stack());
        }
    }

    /// <summary>
    /// Every 0.2 s, while s2Roop holds and pvLabel[0] is above hTemp, it pays hTemp as self-damage
    /// and adds a stack, up to 5. For example, pvLabel[1] = 1000 gives hTemp = 16, and five ticks
    /// cost 80 by 1.0 s.
    /// </summary>
    IEnumerator Delays_2_stack()
    {
        float hTemp = Convert.ToSingle(mg_g.GetInst.pvLabel[1].text) * 0.016f;
        while (s2Stack < 5 && s2Roop)
        {
            yield return new WaitForSeconds(0.2f);
            // s2Roop is checked again after the wait, so a tick that lands after Delays_2 has
            // cleared it adds no stack.
            if (s2Roop && Convert.ToSingle(mg_g.GetInst.pvLabel[0].text) > hTemp)
            {
                p_ctr.p_sta.func_Hit(hTemp, p_ctr.view.viewID, -1, reason_type.na, false, 1);
                s2Stack += 1;
            }
        }
    }

    /// <summary>
    /// After 1 s a sound plays; 0.5 s later the owner freezes the stack count and broadcasts the
    /// blast 0.5 units above the caster.
    /// </summary>
    IEnumerator Delays_2()
    {
        yield return new WaitForSeconds(1);

        mg_g.GetInst.cpAudioPlay(p_ctr, 100);

        yield return new WaitForSeconds(0.5f);
        if (p_ctr.control)
        {
            s2Roop = false;
            photonView.RPC("Sends_2_hit", PhotonTargets.All, tf.position + new Vector3(0, 0.5f, 0), s2Stack);
        }
    }

    [PunRPC]void Sends_2_hit(Vector3 value, float value2)
    {
        // While the second skill's channel has sub_0 at 0.1, the blast animation is skipped and
        // only the effects and damage run.
        if (p_ctr.anim.GetFloat("sub_0") != 0.1f)
        {
            p_ctr.animLock = true;
            p_ctr.anim.SetTime(0);
            p_ctr.anim.Play("skill_2_1");
            p_ctr.anim.SetInteger("state", 22);
            StartCoroutine(animResets_2(p_ctr, 22, 1.3f));
            // The sub floats are cleared only if they still hold the 0.2 set by Sends_2.
            if (p_ctr.anim.GetFloat("sub_0") == 0.2f)
            {
                p_ctr.anim.SetFloat("sub_0", 0);
                p_ctr.anim.SetFloat("sub_1", 0);
            }
        }
        sObjList[2].SetActive(false);

        mg_g.GetInst.cpAudioPlay(p_ctr, 99);
        qObj[p_ctr.skinCode].obj[1].SetActive(false);

        GameObject obj = mg_g.GetInst.sObjPool[49].poolTemp.NewItem(mg_g.GetInst.sObjList[49]);
        obj.transform.position = value;
        StartCoroutine(mg_g.GetInst.poolOff(obj, 1, 49));

        if (p_ctr.control)
        {
            // Damage is computed only on the owning client, even though every client runs this
            // RPC.
            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
            if (slTemp >= 0)
            {
                float mhp = p_ctr.p_sta.cur_stat(0);
                float apValue = p_ctr.p_sta.cur_stat(3);
                float value_1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[3].value1[slTemp]);
                // Each stack adds 0.007 to the stat 0 ratio and 0.013 to the stat 3 ratio; for
                // example, 5 stacks add 0.035 and 0.065.
                float value_2 = mhp * (mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[3].value2[slTemp]) + 0.007f * value2);
                float value_3 = apValue * (mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[3].value3[slTemp]) + 0.013f * value2);
                float tpTemp = p_ctr.p_sta.cur_stat(11);

                List<p_ctr> p_ctrTemp = new List<p_ctr>();
                for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1)
                            {
                                if (mg_g.GetInst.pList[i].gameObject.GetActive())
                                {
                                    if ((int)mg_g.GetInst.pList[i].team != 0)
                                    {
                                        if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                        {
                                            Vector3 p = new Vector3(tf.position.x, 0, tf.position.z);
                                            Vector3 p2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                            float targetDis = Vector3.Distance(p, p2);
                                            // Within 5.5 units, a candidate is dropped if the ray
                                            // toward it hits anything tagged s_10_1, or a player
                                            // or minion of another team that is not the candidate
                                            // itself.
                                            if (targetDis <= 5.5f)
                                            {
                                                Ray r = new Ray(p, p2 - p);
                                                RaycastHit[] r2 = Physics.RaycastAll(r, targetDis);
                                                bool bTemp = false;
                                                for (int i2 = 0; i2 < r2.GetLength(0); ++i2)
                                                {
                                                    if (r2[i2].transform.CompareTag("s_10_1"))
                                                    {
                                                        bTemp = true;
                                                        // Setting i2 to the array length ends the ray-hit
                                                        // loop at the first blocker.
                                                        i2 = r2.GetLength(0);
                                                    }
                                                    else if (r2[i2].transform.CompareTag("player") || r2[i2].transform.CompareTag("minion"))
                                                    {
                                                        // Any collider tagged player or minion is expected
                                                        // to carry a p_ctr component here.
                                                        if (r2[i2].transform != mg_g.GetInst.pList[i].tf && r2[i2].transform.GetComponent<p_ctr>().team != p_ctr.team)
                                                        {
                                                            bTemp = true;
                                                            i2 = r2.GetLength(0);
                                                        }
                                                    }
                                                }
                                                if (!bTemp)
                                                {
                                                    p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The bonus equals pvLabel[1] × 0.016 × stacks, which matches the self-damage paid
                // when pvLabel[1] is unchanged; it is added after the target-stat reduction, so it
                // is not reduced.
                float rs_0 = Convert.ToSingle(mg_g.GetInst.pvLabel[1].text) * 0.016f * value2;
                float rs_1 = 1.5f;
                float rs_2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[3].value7[slTemp]);
                for (int i = 0; i < p_ctrTemp.Count; ++i)
                {
                    float dph = p_ctrTemp[i].p_sta.cur_stat(5);
                    float adtTemp = p_ctrTemp[i].p_sta.cur_stat(19);
                    // This uses the same reduction formula as the second skill, applied to flat,
                    // stat 0 and stat 3 terms.
                    float rs = (value_1 + value_2 + value_3) * (100 / (dph - tpTemp + 100)) * ((100 - adtTemp) * 0.01f);
                    p_ctrTemp[i].p_sta.func_Hit(rs + rs_0, p_ctr.view.viewID, -1, reason_type.na, true, 1);
                    // Each hit target also gets ccFunc type 5 with 1.5 and the value7 table entry.
                    p_ctrTemp[i].p_cc.ccFunc(5, new float[2] { rs_1, rs_2 }, p_ctrTemp[i], p_ctr);
                }
            }
        }
    }

    /// <summary>
    /// After the wait, if the state is unchanged it unlocks and returns to run when the controlling
    /// player holds the joystick, otherwise to idle. If the state is already 0 or 1 it only
    /// unlocks, and any other state keeps the lock. Every call here passes p_ctr itself as value.
    /// </summary>
    public IEnumerator animResets_2(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            p_ctr.animLock = false;
            p_ctr.anim.SetTime(0);
            if (value.control && UIJoystick.GetInst().mPressed)
            {
                value.anim.SetInteger("state", 1);
                p_ctr.anim.Play("run");
            }
            else
            {
                value.anim.SetInteger("state", 0);
                p_ctr.anim.Play("idle");
            }
        }
        else if (value.anim.GetInteger("state") == 0 || value.anim.GetInteger("state") == 1)
        {
            p_ctr.animLock = false;
        }
    }

    public void btn_4()
    {
        if (p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled))
        {
            return;
        }
        // The cast is refused while r3Obj[1] is at its local origin; otherwise its world position
        // becomes the target point.
        if (mg_range.GetInst.r3Obj[1].transform.localPosition == Vector3.zero)
        {
            return;
        }
        // spValue[3] is the fourth button's level; -1 means unlearned.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (slTemp >= 0)
        {
            float btTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[4].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + btTemp;
            StartCoroutine(p_ctr.p_sta.coolView(4, btTemp));

            // Cleared before the broadcast, so Delays_3 reads only entries added for this cast.
            rList.Clear();
            photonView.RPC("Sends_3", PhotonTargets.All, mg_range.GetInst.r3Obj[1].transform.position);
        }
    }

    /// <summary>
    /// Plays the cast on every client and places zone 50 at value with this caster's team and
    /// owner; the owner then waits for the damage step.
    /// </summary>
    [PunRPC]void Sends_3(Vector3 value)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 101);

        p_ctr.LooAtPosition(new Vector3(value.x, p_ctr.tf.position.y, value.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        StartCoroutine(animResets_3(p_ctr, 13, 0.4f));

        GameObject obj = mg_g.GetInst.sObjPool[50].poolTemp.NewItem(mg_g.GetInst.sObjList[50]);
        obj.transform.position = value;
        pb_6_3 scriptTemp = obj.GetComponent<pb_6_3>();
        scriptTemp.team = p_ctr.team;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_6 = this;
        StartCoroutine(mg_g.GetInst.poolOff(obj, 2, 50));
        if (p_ctr.control)
        {
            StartCoroutine(Delays_3());
        }
    }

    [PunRPC]void Sends_3_1(string value)
    {
        // Splits a slash-separated list of view IDs and skips the last piece, so "12/34/" marks
        // ids 12 and 34 with effect 51 attached to each target.
        string[] r = System.Text.RegularExpressions.Regex.Split(value, "/");
        for (int i = 0; i < r.GetLength(0) - 1; ++i)
        {
            p_ctr pTemp = mg_g.GetInst.searchTarget(Convert.ToInt32(r[i]));
            if (pTemp != null)
            {
                GameObject obj = mg_g.GetInst.sObjPool[51].poolTemp.NewItem(mg_g.GetInst.sObjList[51]);
                obj.transform.parent = pTemp.tf;
                obj.transform.localPosition = Vector3.zero;
            }
        }
    }

    /// <summary>
    /// After 4.2 s, damages every entry of rList, then sends Sendpu with the base amount increased
    /// by the number of champions hit.
    /// </summary>
    IEnumerator Delays_3()
    {
        yield return new WaitForSeconds(4.2f);

        // The level is read again after the wait, so the damage uses the current level.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (slTemp >= 0)
        {
            float value_2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[4].value3[slTemp]);
            float value_3 = p_ctr.p_sta.cur_stat(3) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[6].sList[4].value4[slTemp]);
            float tpTemp = p_ctr.p_sta.cur_stat(11);

            float chCheck = -1;
            for (int i = 0; i < rList.Count; ++i)
            {
                float value_6 = rList[i].p_sta.cur_stat(5);
                float adtTemp = rList[i].p_sta.cur_stat(19);
                float rs = (value_2 + value_3) * (100 / (value_6 - tpTemp + 100)) * ((100 - adtTemp) * 0.01f);
                rList[i].p_sta.func_Hit(rs, p_ctr.view.viewID, 103, reason_type.na, true, 1);
                // The first champion sets chCheck to 0 and each further one adds 0.5. For example,
                // 3 champions give 1.0, doubling buStack, while 1 champion adds nothing.
                if (rList[i].objectType == objectType.Cp)
                {
                    if (chCheck < 0)
                    {
                        chCheck = 0;
                    }
                    else
                    {
                        chCheck += 0.5f;
                    }
                }
            }
            float buStack = value_2 + value_3;
            if (chCheck > 0)
            {
                buStack += buStack * chCheck;
            }
            p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(buStack));
        }
    }

    /// <summary>
    /// Behaves like animReseta: it resets to 0 only if the state is still the one given.
    /// </summary>
    public IEnumerator animResets_3(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    [PunRPC]void Sendinfo(Vector3 value)
    {
        // Snaps the position directly, with no interpolation or nav agent.
        tf.position = value;
    }

    /// <summary>
    /// Picks the nearest enemy of any type within value on the XZ plane. A candidate counts only if
    /// a raycast toward it hits something whose first collider is not tagged Wall, so a target with
    /// no collider on the ray is never chosen.
    /// </summary>
    void searchTargetFunc_near(float value)
    {
        // When stTemp is 0 it returns before assigning, leaving the previous target in place.
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control)
        {
            p_ctr targetTemp = null;
            float disTemp = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1)
                    {
                        if (mg_g.GetInst.pList[i].gameObject.GetActive())
                        {
                            if ((int)mg_g.GetInst.pList[i].team != 0)
                            {
                                if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                {
                                    Vector3 p = new Vector3(tf.position.x, 0, tf.position.z);
                                    Vector3 p2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                    float distanceTemp = Vector3.Distance(p, p2);
                                    if (distanceTemp <= value && distanceTemp < disTemp)
                                    {
                                        RaycastHit r;
                                        if (Physics.Raycast(p, p2 - p, out r, value))
                                        {
                                            if (!r.collider.CompareTag("Wall"))
                                            {
                                                disTemp = distanceTemp;
                                                targetTemp = mg_g.GetInst.pList[i];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            target = targetTemp;
        }
    }

    /// <summary>
    /// Makes a first pass over champions only; a second pass over Mo-type objects runs only when no
    /// champion qualified, with disTemp still at infinity.
    /// </summary>
    void searchTargetFunc_cp_mo(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control)
        {
            p_ctr targetTemp = null;
            float disTemp = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1)
                        {
                            if (mg_g.GetInst.pList[i].gameObject.GetActive())
                            {
                                if ((int)mg_g.GetInst.pList[i].team != 0)
                                {
                                    if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                    {
                                        Vector3 p = new Vector3(tf.position.x, 0, tf.position.z);
                                        Vector3 p2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                        float distanceTemp = Vector3.Distance(p, p2);
                                        if (distanceTemp <= value && distanceTemp < disTemp)
                                        {
                                            RaycastHit r;
                                            if (Physics.Raycast(p, p2 - p, out r, value))
                                            {
                                                if (!r.collider.CompareTag("Wall"))
                                                {
                                                    disTemp = distanceTemp;
                                                    targetTemp = mg_g.GetInst.pList[i];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if(targetTemp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1)
                            {
                                if (mg_g.GetInst.pList[i].gameObject.GetActive())
                                {
                                    if ((int)mg_g.GetInst.pList[i].team != 0)
                                    {
                                        if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                        {
                                            Vector3 p = new Vector3(tf.position.x, 0, tf.position.z);
                                            Vector3 p2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                            float distanceTemp = Vector3.Distance(p, p2);
                                            if (distanceTemp <= value && distanceTemp < disTemp)
                                            {
                                                RaycastHit r;
                                                if (Physics.Raycast(p, p2 - p, out r, value))
                                                {
                                                    if (!r.collider.CompareTag("Wall"))
                                                    {
                                                        disTemp = distanceTemp;
                                                        targetTemp = mg_g.GetInst.pList[i];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            target = targetTemp;
        }
    }

    /// <summary>
    /// Prefers champions; if none qualified, it takes the nearest enemy of any other type, using
    /// the same range, wall and team tests.
    /// </summary>
    void searchTargetFunc_seq_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control)
        {
            p_ctr targetTemp = null;
            float disTemp = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1)
                        {
                            if (mg_g.GetInst.pList[i].gameObject.GetActive())
                            {
                                if ((int)mg_g.GetInst.pList[i].team != 0)
                                {
                                    if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                    {
                                        Vector3 p = new Vector3(tf.position.x, 0, tf.position.z);
                                        Vector3 p2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                        float distanceTemp = Vector3.Distance(p, p2);
                                        if (distanceTemp <= value && distanceTemp < disTemp)
                                        {
                                            RaycastHit r;
                                            if (Physics.Raycast(p, p2 - p, out r, value))
                                            {
                                                if (!r.collider.CompareTag("Wall"))
                                                {
                                                    disTemp = distanceTemp;
                                                    targetTemp = mg_g.GetInst.pList[i];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (targetTemp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType != objectType.Cp)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1)
                            {
                                if (mg_g.GetInst.pList[i].gameObject.GetActive())
                                {
                                    if ((int)mg_g.GetInst.pList[i].team != 0)
                                    {
                                        if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                        {
                                            Vector3 p = new Vector3(tf.position.x, 0, tf.position.z);
                                            Vector3 p2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                            float distanceTemp = Vector3.Distance(p, p2);
                                            if (distanceTemp <= value && distanceTemp < disTemp)
                                            {
                                                RaycastHit r;
                                                if (Physics.Raycast(p, p2 - p, out r, value))
                                                {
                                                    if (!r.collider.CompareTag("Wall"))
                                                    {
                                                        disTemp = distanceTemp;
                                                        targetTemp = mg_g.GetInst.pList[i];
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            target = targetTemp;
        }
    }

    /// <summary>
    /// Considers only champions; when stTemp is 0 or this client lacks control, target is left as
    /// it was.
    /// </summary>
    void searchTargetFuncs_cp(float value)
    {
        p_ctr targetTemp = null;
        float disTemp = Mathf.Infinity;

        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }

        if (p_ctr.control)
        {
            for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1)
                    {
                        if (mg_g.GetInst.pList[i].gameObject.GetActive())
                        {
                            if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                            {
                                if ((int)mg_g.GetInst.pList[i].team != 0)
                                {
                                    if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                    {
                                        Vector3 p = new Vector3(tf.position.x, 0, tf.position.z);
                                        Vector3 p2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                        float distanceTemp = Vector3.Distance(p, p2);
                                        if (distanceTemp <= value && distanceTemp < disTemp)
                                        {
                                            RaycastHit r;
                                            if (Physics.Raycast(p, p2 - p, out r, value))
                                            {
                                                if (!r.collider.CompareTag("Wall"))
                                                {
                                                    disTemp = distanceTemp;
                                                    targetTemp = mg_g.GetInst.pList[i];
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            target = targetTemp;
        }
    }

    /// <summary>
    /// Serializable so the nested object arrays can be filled in the inspector, one qClass per
    /// skin.
    /// </summary>
    [System.Serializable]
    public class qClass
    {
        public GameObject[] obj;
    }
}
