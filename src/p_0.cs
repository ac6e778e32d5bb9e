/*
 * Runs one character's skill kit over Photon. Each btn_N method runs on the owning client: it
 * checks availability with p_ctr.btnEnableCheck, reads skill data from mg_ps for the skill level,
 * sets a cooldown, picks a target, then sends an RPC to every client. Each RPC plays sound,
 * animation and effects on every copy, and starts the delayed damage coroutine only where
 * p_ctr.control is true. Timed buffs live in p_sta.statInfo[n] as three parallel lists (code,
 * value, expiry). They are added or refreshed by code, and later removed by matching "off" RPCs
 * that owner-side timers send. OnEnable starts once-a-second polls that bind the shared UI buttons
 * and apply the passive.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Expects p_ctr, btnScript, sObjList and WT to be assigned on the object; none of them is
/// null-checked before use.
/// </summary>
public class p_0 : Photon.MonoBehaviour {

    /// <summary>
    /// Character driven by this component; supplies stats (p_sta), animator, nav agent, team and
    /// the control flag that marks the owning client.
    /// </summary>
    public p_ctr p_ctr;

    /// <summary>
    /// Cached transform, set in Awake; its x and z are the origin for range checks, raycasts and
    /// the positions sent in RPCs.
    /// </summary>
    public Transform tf;

    /// <summary>
    /// Click handlers copied index by index onto mg_key's shared buttons, so it needs at least as
    /// many entries as mg_key.GetInst.btnScript.
    /// </summary>
    public UIEventTrigger[] btnScript;

    /// <summary>
    /// Result of the last search; set only on the owning client, and null when nothing qualified in
    /// the last search that ran.
    /// </summary>
    public p_ctr target;
    public bool buttonMoving;

    /// <summary>
    /// Ends the setBtn poll; set by the owner in setBtnFunc and on every copy by Sendstop_sb.
    /// </summary>
    public bool btnCheck;

    /// <summary>
    /// Effect objects switched by skills: 0 while the empowered basic attack is armed, 1 during the
    /// Sends_1 buff, 2 during the skill_2 channel.
    /// </summary>
    public GameObject[] sObjList;

    /// <summary>
    /// One trail per skin, indexed by p_ctr.skinCode; an alpha of 0 hides a trail without disabling
    /// it.
    /// </summary>
    public Xft.XWeaponTrail[] WT;
    /// <summary>
    /// Pending openWT and closeWT runs, kept so a newer viewWT call can cancel them.
    /// </summary>
    IEnumerator WTcoroutine;
    IEnumerator WTcoroutine2;

    /// <summary>
    /// Ends the setPs poll; non-owners set it after one wait, and the owner sets it once psFunc
    /// gets past its null check.
    /// </summary>
    private bool psCheck;
    /// <summary>
    /// Pending passive reapply started by Sendps_off; a later Sendps_off replaces it.
    /// </summary>
    private IEnumerator hitCoroutine;

    /// <summary>
    /// Owner-side expiry timers: crt_offs_0 removes the statInfo[9] buff, and crt_offs_0_2 disarms
    /// the empowered attack.
    /// </summary>
    private IEnumerator crt_offs_0;
    private IEnumerator crt_offs_0_2;

    /// <summary>
    /// Owner-side expiry timers for the statInfo[18] and statInfo[19] entries added by Sends_1.
    /// </summary>
    private IEnumerator crt_offs_1;
    private IEnumerator crt_offs_1_2;

    /// <summary>
    /// True on the owning client from Sends_2 until Sends_2_1.
    /// </summary>
    public bool sws_2;

    void Awake()
    {
        // Cached here so other code can use tf without repeated transform lookups.
        tf = transform;
    }

    void Start()
    {
        // Hides every trail at start by giving it zero alpha; viewWT later raises the alpha only
        // on the current skin's trail.
        for (int i = 0; i < WT.GetLength(0); i++)
        {
            WT[i].MyColor = new Color(1, 1, 1, 0);
        }
    }

    /// <summary>
    /// Shows the current skin's trail in the given color from `start` seconds after the call until
    /// `time` seconds after that. Example: Senda_s_0 passes 0.2 and 0.35, so the trail is visible
    /// from 0.2 s to 0.55 s.
    /// </summary>
    public void viewWT(Color color, float start, float time)
    {
        // Clears the color straight away so an earlier color does not show during the new start
        // delay.
        WT[p_ctr.skinCode].MyColor = new Color(1, 1, 1, 0);
        WT[p_ctr.skinCode].enabled = true;
        // Cancels an earlier call's pending open, so the timing of the latest call wins.
        if (WTcoroutine != null)
        {
            StopCoroutine(WTcoroutine);
        }
        WTcoroutine = openWT(color, start, time);
        StartCoroutine(WTcoroutine);
    }

    IEnumerator openWT(Color color, float start, float time)
    {
        yield return new WaitForSeconds(start);
        WT[p_ctr.skinCode].MyColor = color;
        // Replaces an earlier close timer so it cannot hide this trail before its own `time` runs
        // out.
        if (WTcoroutine2 != null)
        {
            StopCoroutine(WTcoroutine2);
        }
        WTcoroutine2 = closeWT(time);
        StartCoroutine(WTcoroutine2);
    }

    IEnumerator closeWT(float time)
    {
        yield return new WaitForSeconds(time);
        WT[p_ctr.skinCode].MyColor = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// Both polls restart every time the object is enabled, and each retries once per second until
    /// its flag is set.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(setBtn());
        StartCoroutine(setPs());
    }

    /// <summary>
    /// Waits one second before each attempt. On non-owning copies setBtnFunc does nothing, so their
    /// loop ends only when the owner's Sendstop_sb arrives.
    /// </summary>
    IEnumerator setBtn()
    {
        while (!btnCheck)
        {
            yield return new WaitForSeconds(1.0f);
            setBtnFunc();
        }
    }

    /// <summary>
    /// Owner only: binds the shared skill buttons to this character's handlers, sets the sprite
    /// names of bars 0 to 4, then marks the binding done on every client.
    /// </summary>
    void setBtnFunc()
    {
        if (p_ctr.control)
        {
            // The loop bound comes from mg_key's array; a btnScript shorter than that throws here.
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++)
            {
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }
            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_0_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_0_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_0_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_0_3";
            btnCheck = true;
            // Sent to all so every copy of this character also sets btnCheck and stops polling.
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }

    [PunRPC]
    void Sendstop_sb()
    {
        btnCheck = true;
    }

    /// <summary>
    /// The owner calls psFunc every second until it succeeds; any other copy sets psCheck after the
    /// first wait and stops.
    /// </summary>
    IEnumerator setPs()
    {
        while (!psCheck)
        {
            yield return new WaitForSeconds(1.0f);
            if (p_ctr.control)
            {
                psFunc();
            }
            else
            {
                psCheck = true;
            }
        }
    }

    /// <summary>
    /// Applies the passive bonus. It marks bar[2] full and picks a tier from the level (0 below 11,
    /// 1 for 11 to 15, 2 from 16). It then stores stat 0 of mg_g.GetInst.p_ctr times value2[tier]
    /// percent under code 4 in statInfo[14]. Example: stat 0 of 400 with a table value of 15 gives
    /// 60.
    /// </summary>
    public void psFunc()
    {
        // Returning before psCheck is set leaves setPs polling, so the passive is applied once the
        // manager's p_ctr exists.
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }

        psCheck = true;
        p_ctr.mg_bar.bar[2].value = 1;
        int temp = 0;

        // The 16 check comes first so level 16 and higher get tier 2 rather than tier 1; level 12
        // gives tier 1.
        if (p_ctr.p_sta.cLvFunc() >= 16)
        {
            temp = 2;
        }
        else if (p_ctr.p_sta.cLvFunc() >= 11)
        {
            temp = 1;
        }

        if (temp >= 0)
        {
            int incCode = 4;
            // The per-tier percentage comes from sList[0].value2 through mg_b.GetInst.d_float.
            float tempTa = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[0].value2[temp]);
            float incValue = mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * tempTa * 0.01f;
            Sendps(incCode, incValue);
        }
    }

    /// <summary>
    /// Local update of statInfo[14], not an RPC. It overwrites an unexpired entry with the same
    /// code, otherwise appends one. The expiry is set to positive infinity so the entry never
    /// lapses by time and leaves only through Sendps_off.
    /// </summary>
    public void Sendps(int value, float value2)
    {
        bool sw = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[14].incCode.Count; i++)
        {
            // Only unexpired entries are refreshed; an expired entry with the same code stays and
            // a new one is appended beside it.
            if (p_ctr.p_sta.statInfo[14].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[14].incTime[i])
            {
                sw = true;
                // The value is stored through mg_b.GetInst.e, in the same form Sends_0 and Sends_1
                // store theirs.
                p_ctr.p_sta.statInfo[14].incValue[i] = mg_b.GetInst.e(value2);
                p_ctr.p_sta.statInfo[14].incTime[i] = double.PositiveInfinity;
            }
        }
        // All three lists are appended together so one index refers to the same entry in each.
        if (!sw)
        {
            p_ctr.p_sta.statInfo[14].incValue.Add(mg_b.GetInst.e(value2));
            p_ctr.p_sta.statInfo[14].incCode.Add(value);
            p_ctr.p_sta.statInfo[14].incTime.Add(double.PositiveInfinity);
        }
    }

    /// <summary>
    /// Removes every code entry from statInfo[14] and empties bar[2]. It then schedules psFunc to
    /// reapply the passive after value0[tier] seconds, with the tier chosen the same way as in
    /// psFunc.
    /// </summary>
    public void Sendps_off(int value)
    {
        // Walks backward so RemoveAt does not shift entries that have not been checked yet.
        for (int i = p_ctr.p_sta.statInfo[14].incCode.Count - 1; i >= 0; i--)
        {
            if (p_ctr.p_sta.statInfo[14].incCode[i] == value)
            {
                p_ctr.p_sta.statInfo[14].incCode.RemoveAt(i);
                p_ctr.p_sta.statInfo[14].incValue.RemoveAt(i);
                p_ctr.p_sta.statInfo[14].incTime.RemoveAt(i);
            }
        }
        // Stops an earlier pending reapply so only one timer is ever running.
        if (hitCoroutine != null)
        {
            StopCoroutine(hitCoroutine);
        }
        int temp = 0;
        if (p_ctr.p_sta.cLvFunc() >= 16)
        {
            temp = 2;
        }
        else if (p_ctr.p_sta.cLvFunc() >= 11)
        {
            temp = 1;
        }
        hitCoroutine = hitCoroutineFunc(mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[0].value0[temp]));
        StartCoroutine(hitCoroutine);
        p_ctr.mg_bar.bar[2].value = 0;
    }

    /// <summary>
    /// Reapplies the passive once the delay ends; psFunc also refills bar[2].
    /// </summary>
    IEnumerator hitCoroutineFunc(float time)
    {
        yield return new WaitForSeconds(time);
        psFunc();
    }

    /// <summary>
    /// Basic attack. It targets a Cp within 2.3 units, or any other enemy if no Cp is found, and
    /// sets a cooldown of 1 / stat 8 (stat 8 of 1.25 gives 0.8 s). Animator float sub_1 chooses the
    /// kind: 0 plays the normal attack and 0.1 plays the empowered one armed by Sends_0. With any
    /// other sub_1 value, only the cooldown is charged.
    /// </summary>
    public void btn_0()
    {
        if(p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled)){
            return;
        }

        searchTargetFunc_seq_cp(2.3f);

        if (target != null)
        {
            float temp = 1.0f / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + temp;
            StartCoroutine(p_ctr.p_sta.coolView(0, temp));

            // sub_2 alternates between 0.1 and 0 on each normal attack, because the value sent is
            // the opposite of the current one.
            if (p_ctr.anim.GetFloat("sub_1") == 0.0f)
            {
                float tempFloat = 0;
                if (p_ctr.anim.GetFloat("sub_2") == 0.0f)
                {
                    tempFloat = 0.1f;
                }
                else
                {
                    tempFloat = 0;
                }
                // The sender's and target's positions are sent so every copy moves and turns the
                // attacker the same way.
                photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, tempFloat, tf.position, target.tf.position);
            }
            else if (p_ctr.anim.GetFloat("sub_1") == 0.1f)
            {
                photonView.RPC("Senda_s_0", PhotonTargets.All, target.view.viewID, tf.position, target.tf.position);
            }
        }
    }

    /// <summary>
    /// Runs on every client: plays the attack in animator state 2 and sets sub_2. The owner also
    /// schedules the damage.
    /// </summary>
    [PunRPC]
    void Senda(int value, float value2, Vector3 value3, Vector3 value4)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 3);
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value3);
        }
        // Uses the attacker's own y so it turns only around the vertical axis.
        p_ctr.LooAtPosition(new Vector3(value4.x, p_ctr.tf.position.y, value4.z));
        p_ctr.animLock = false;
        p_ctr.rotLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        // Returns state 2 to 0 after 0.35 s, unless another action has changed the state first.
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));

        if (p_ctr.control)
        {
            StartCoroutine(Delaya(value));
        }
    }

    /// <summary>
    /// After 0.25 s it resolves the target by view ID; a target that has gone or resolves to the
    /// attacker takes no hit. Damage is stat2 × crit × 100 / (target stat4 − own stat10 + 100) ×
    /// (100 − target stat18) %. Example: 100, crit 1, 50 and 10, stat18 20 gives 100 × 100/140 ×
    /// 0.8 ≈ 57.1.
    /// </summary>
    IEnumerator Delaya(int value)
    {
        yield return new WaitForSeconds(0.25f);
        p_ctr temp = mg_g.GetInst.searchTarget(value);

        if (temp != null && temp != p_ctr)
        {
            float criDmgTemp = p_ctr.criCheck(p_ctr, temp);
            float temp2 = p_ctr.p_sta.cur_stat(2) * criDmgTemp;
            float temp5 = p_ctr.p_sta.cur_stat(10);
            float temp6 = temp.p_sta.cur_stat(4);
            float temp7 = temp.p_sta.cur_stat(18);
            float rs = ((temp2)) * (100 / (temp6 - temp5 + 100)) * ((100 - temp7) * 0.01f);
            temp.p_sta.func_Hit(rs, p_ctr.view.viewID, 4, reason_type.na, true, criDmgTemp);

            // For targets other than Tw and Nx, broadcasts Sendha with the damage times own stat
            // 12 percent; 57.1 with stat 12 of 10 gives about 5.71, and zero or less sends
            // nothing.
            if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
            {
                float haTemp = rs * p_ctr.p_sta.cur_stat(12) * 0.01f;
                if (haTemp > 0)
                {
                    p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, haTemp);
                }
            }

        }
    }

    /// <summary>
    /// Empowered attack on every client. It hides the armed effect and plays animator state 10 with
    /// a yellow trail. It also sets sub_1 back to 0, so the next btn_0 is a normal attack.
    /// </summary>
    [PunRPC]
    void Senda_s_0(int value, Vector3 value2, Vector3 value3)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 1);
        sObjList[0].SetActive(false);
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value2);
        }
        p_ctr.LooAtPosition(new Vector3(value3.x, p_ctr.tf.position.y, value3.z));
        p_ctr.animLock = false;
        p_ctr.rotLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("idle");
        p_ctr.anim.SetInteger("state", 10);
        p_ctr.anim.SetFloat("sub_1", 0);
        StartCoroutine(animReseta(p_ctr, 10, 0.5f));
        viewWT(new Color(0.8f, 0.8f, 0, 1), 0.2f, 0.35f);

        if (p_ctr.control)
        {
            StartCoroutine(Delaya_s_0(value));
        }
    }

    /// <summary>
    /// After 0.25 s, the owner hits only if skill 1 is learned: spValue[0] of 0 gives level index
    /// −1 and nothing happens. The crit roll is stat6 &gt; Random.Range(0, 100), an integer from 0
    /// to 99, so stat6 of 30 crits 30% of the time. Damage is (value3 + stat2 × crit × value4) ×
    /// the same armor and stat18 factors as Delaya.
    /// </summary>
    IEnumerator Delaya_s_0(int value)
    {
        yield return new WaitForSeconds(0.25f);
        p_ctr temp = mg_g.GetInst.searchTarget(value);

        if (temp != null && temp != p_ctr)
        {
            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
            if (slTemp >= 0)
            {
                float criDmgTemp = 1.0f;
                if (p_ctr.p_sta.cur_stat(6) > Random.Range(0, 100))
                {
                    criDmgTemp = 2.0f;
                    // Adds 0.5 to the crit multiplier when the manager player's ivList holds the
                    // code mg_b.GetInst.en[66].
                    for (int i = 0; i < mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0); i++)
                    {
                        if (mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[66]))
                        {
                            criDmgTemp += 0.5f;
                            // Setting i to the length ends the loop, so the bonus is added at most
                            // once.
                            i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
                        }
                    }
                }
                float temp2 = p_ctr.p_sta.cur_stat(2) * criDmgTemp;
                float temp3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[1].value3[slTemp]);
                float temp4 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[1].value4[slTemp]);
                float temp5 = p_ctr.p_sta.cur_stat(10);
                float temp6 = temp.p_sta.cur_stat(4);
                float temp7 = temp.p_sta.cur_stat(18);
                float rs = ((temp3 + temp2 * temp4)) * (100 / (temp6 - temp5 + 100)) * ((100 - temp7) * 0.01f);
                temp.p_sta.func_Hit(rs, p_ctr.view.viewID, 2, reason_type.na, true, criDmgTemp);

                // Only Cp targets get ccFunc type 0, passed value4, the same table value used as
                // the damage ratio.
                if (temp.objectType == objectType.Cp) {
                    float[] cTemp = new float[1];
                    cTemp[0] = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[1].value4[slTemp]);
                    p_ctr.p_cc.ccFunc(0, cTemp, temp, p_ctr);
                }

                if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
                {
                    float haTemp = rs * p_ctr.p_sta.cur_stat(12) * 0.01f;
                    if (haTemp > 0)
                    {
                        p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, haTemp);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Resets state to 0 only if it still equals the given state, so a newer action is not cut off.
    /// </summary>
    public IEnumerator animReseta(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    /// <summary>
    /// Buff skill whose level comes from spValue[0]. Cooldown is cValue × (1 − stat7 %); 10 s with
    /// stat7 20 gives 8 s. It sends code 1, the buff duration (value0), the amount (value1), the
    /// armed-attack duration (value2) and the sender's network time, so every copy computes the
    /// same expiry.
    /// </summary>
    public void btn_1()
    {
        if(p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled)){
            return;
        }

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
        if (slTemp >= 0)
        {
            float tempFloat = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[1].cValue[slTemp]) * (1.0f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + tempFloat;
            StartCoroutine(p_ctr.p_sta.coolView(1, tempFloat));
            int value = 1;
            float value2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[1].value0[slTemp]);
            float value3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[1].value1[slTemp]);
            float value4 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[1].value2[slTemp]);
            double value5 = PhotonNetwork.time;
            photonView.RPC("Sends_0", PhotonTargets.All, value, value2, value3, value4, value5);
        }
    }

    /// <summary>
    /// Runs on every client. It shows the armed effect and ends the basic attack cooldown now. It
    /// clears every decrease entry in statInfo[9], then adds or refreshes a code 1 increase there
    /// and updates nav speed from stat 9. Setting sub_1 to 0.1 arms the empowered attack for the
    /// next btn_0.
    /// </summary>
    [PunRPC]
    void Sends_0(int value, float value2, float value3, float value4, double value5)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 0);
        sObjList[0].SetActive(true);

        p_ctr.p_sta.btnTime[0] = PhotonNetwork.time;
        // Walks backward and removes every decrease entry, whatever its code.
        for (int i = p_ctr.p_sta.statInfo[9].decCode.Count - 1; i >= 0; i--)
        {
            p_ctr.p_sta.statInfo[9].decCode.RemoveAt(i);
            p_ctr.p_sta.statInfo[9].decValue.RemoveAt(i);
            p_ctr.p_sta.statInfo[9].decTime.RemoveAt(i);
        }
        bool sw = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[9].incCode.Count; i++)
        {
            // An unexpired code 1 entry is refreshed in place; otherwise a new entry is appended
            // below.
            if (p_ctr.p_sta.statInfo[9].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[9].incTime[i])
            {
                sw = true;
                p_ctr.p_sta.statInfo[9].incValue[i] = mg_b.GetInst.e(value3);
                // Expiry is the sender's start time plus the duration, not this client's receive
                // time.
                p_ctr.p_sta.statInfo[9].incTime[i] = value5 + value2;
                p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
                // Only the owner runs expiry timers; their RPCs then remove the buff on every
                // copy. Restarting them means a recast pushes the expiry back.
                if(p_ctr.control){
                    if(crt_offs_0!=null){
                        StopCoroutine(crt_offs_0);
                    }
                    crt_offs_0 = offs_0(value, value2);
                    StartCoroutine(crt_offs_0);

                    if(crt_offs_0_2!=null){
                        StopCoroutine(crt_offs_0_2);
                    }
                    crt_offs_0_2 = offs_0_2(value4);
                    StartCoroutine(crt_offs_0_2);
                }
            }
        }
        if (!sw)
        {
            p_ctr.p_sta.statInfo[9].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[9].incCode.Add(value);
            p_ctr.p_sta.statInfo[9].incTime.Add(value5 + value2);
            p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
            if (p_ctr.control)
            {
                if (crt_offs_0 != null)
                {
                    StopCoroutine(crt_offs_0);
                }
                crt_offs_0 = offs_0(value, value2);
                StartCoroutine(crt_offs_0);

                if (crt_offs_0_2 != null)
                {
                    StopCoroutine(crt_offs_0_2);
                }
                crt_offs_0_2 = offs_0_2(value4);
                StartCoroutine(crt_offs_0_2);
            }
        }
        p_ctr.anim.SetFloat("sub_1", 0.1f);
    }

    /// <summary>
    /// Owner-side timer that ends the statInfo[9] buff on all clients after `time` seconds.
    /// </summary>
    public IEnumerator offs_0(int value, float time)
    {
        yield return new WaitForSeconds(time);
        photonView.RPC("Sendoffs_0", PhotonTargets.All, value);
    }

    [PunRPC]
    void Sendoffs_0(int value)
    {
        for (int i = p_ctr.p_sta.statInfo[9].incCode.Count - 1; i >= 0; i--)
        {
            if (p_ctr.p_sta.statInfo[9].incCode[i] == value)
            {
                p_ctr.p_sta.statInfo[9].incCode.RemoveAt(i);
                p_ctr.p_sta.statInfo[9].incValue.RemoveAt(i);
                p_ctr.p_sta.statInfo[9].incTime.RemoveAt(i);
            }
        }
        p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
    }

    /// <summary>
    /// Owner-side timer that disarms the empowered attack on all clients.
    /// </summary>
    public IEnumerator offs_0_2(float time)
    {
        yield return new WaitForSeconds(time);
        photonView.RPC("Sendoffs_0_2", PhotonTargets.All);
    }

    [PunRPC]
    void Sendoffs_0_2()
    {
        sObjList[0].SetActive(false);
        p_ctr.anim.SetFloat("sub_1", 0);
    }

    /// <summary>
    /// Buff skill whose level comes from spValue[1], with the same cooldown rule as btn_1. It sends
    /// code 3, a duration (value3), an amount (value4) and the sender's network time.
    /// </summary>
    public void btn_2()
    {
        if(p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled)){
            return;
        }

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (slTemp >= 0)
        {
            float tempFloat = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[2].cValue[slTemp]) * (1.0f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + tempFloat;
            StartCoroutine(p_ctr.p_sta.coolView(2, tempFloat));
            int value = 3;
            float value2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[2].value3[slTemp]);
            float value3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[2].value4[slTemp]);
            double value4 = PhotonNetwork.time;
            photonView.RPC("Sends_1", PhotonTargets.All, value, value2, value3, value4);
        }
    }

    [PunRPC]
    void Sends_1(int value, float value2, float value3, double value4)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 5);
        sObjList[1].SetActive(true);
        int temp = 18;
        bool sw = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[temp].incCode.Count; i++)
        {
            if (p_ctr.p_sta.statInfo[temp].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[temp].incTime[i])
            {
                sw = true;
                p_ctr.p_sta.statInfo[temp].incValue[i] = mg_b.GetInst.e(value3);
                p_ctr.p_sta.statInfo[temp].incTime[i] = value4 + value2;
                float temp1 = p_ctr.p_sta.cur_stat(18);
                if (p_ctr.control)
                {
                    StopCoroutine(crt_offs_1);
                    crt_offs_1 = offs_1(value, value2);
                    StartCoroutine(crt_offs_1);
                }
            }
        }
        if (!sw)
        {
            p_ctr.p_sta.statInfo[temp].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[temp].incCode.Add(value);
            p_ctr.p_sta.statInfo[temp].incTime.Add(value4 + value2);
            float temp1 = p_ctr.p_sta.cur_stat(18);
            if (p_ctr.control)
            {
                crt_offs_1 = offs_1(value, value2);
                StartCoroutine(crt_offs_1);
            }
        }

        // The second pass repeats the same add-or-refresh for stat 19.
        temp = 19;
        sw = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[temp].incCode.Count; i++)
        {
            if (p_ctr.p_sta.statInfo[temp].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[temp].incTime[i])
            {
                sw = true;
                p_ctr.p_sta.statInfo[temp].incValue[i] = mg_b.GetInst.e(value3);
                p_ctr.p_sta.statInfo[temp].incTime[i] = value4 + value2;
                float temp1 = p_ctr.p_sta.cur_stat(19);
                if (p_ctr.control)
                {
                    StopCoroutine(crt_offs_1_2);
                    crt_offs_1_2 = offs_1_2(value, value2);
                    StartCoroutine(crt_offs_1_2);
                }
            }
        }
        if (!sw)
        {
            p_ctr.p_sta.statInfo[temp].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[temp].incCode.Add(value);
            p_ctr.p_sta.statInfo[temp].incTime.Add(value4 + value2);
            float temp1 = p_ctr.p_sta.cur_stat(19);
            if (p_ctr.control)
            {
                crt_offs_1_2 = offs_1_2(value, value2);
                StartCoroutine(crt_offs_1_2);
            }
        }
    }

    /// <summary>
    /// offs_1 and offs_1_2 wait the same duration and then end the stat 18 and stat 19 entries on
    /// all clients.
    /// </summary>
    public IEnumerator offs_1(int value, float time)
    {
        yield return new WaitForSeconds(time);
        photonView.RPC("Sendoffs_1", PhotonTargets.All, value);
    }

    public IEnumerator offs_1_2(int value, float time)
    {
        yield return new WaitForSeconds(time);
        photonView.RPC("Sendoffs_1_2", PhotonTargets.All, value);
    }

    [PunRPC]
    void Sendoffs_1(int value)
    {
        sObjList[1].SetActive(false);
        int temp = 18;
        for (int i = p_ctr.p_sta.statInfo[temp].incCode.Count - 1; i >= 0; i--)
        {
            if (p_ctr.p_sta.statInfo[temp].incCode[i] == value)
            {
                p_ctr.p_sta.statInfo[temp].incCode.RemoveAt(i);
                p_ctr.p_sta.statInfo[temp].incValue.RemoveAt(i);
                p_ctr.p_sta.statInfo[temp].incTime.RemoveAt(i);
            }
        }
        float temp1 = p_ctr.p_sta.cur_stat(18);
    }

    [PunRPC]
    void Sendoffs_1_2(int value)
    {
        sObjList[1].SetActive(false);
        int temp = 19;
        for (int i = p_ctr.p_sta.statInfo[temp].incCode.Count - 1; i >= 0; i--)
        {
            if (p_ctr.p_sta.statInfo[temp].incCode[i] == value)
            {
                p_ctr.p_sta.statInfo[temp].incCode.RemoveAt(i);
                p_ctr.p_sta.statInfo[temp].incValue.RemoveAt(i);
                p_ctr.p_sta.statInfo[temp].incTime.RemoveAt(i);
            }
        }
        float temp1 = p_ctr.p_sta.cur_stat(19);
    }

    /// <summary>
    /// Channeled area skill whose level comes from spValue[2], with the same cooldown rule as
    /// btn_1. The RPC carries the channel duration value0. It is sent only when animator state is
    /// not already 12, but the cooldown is charged either way.
    /// </summary>
    public void btn_3()
    {
        if(p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled)){
            return;
        }

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (slTemp >= 0)
        {
            float tempFloat = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[3].cValue[slTemp]) * (1.0f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + tempFloat;
            StartCoroutine(p_ctr.p_sta.coolView(3, tempFloat));
            if (p_ctr.anim.GetInteger("state") != 12)
            {
                photonView.RPC("Sends_2", PhotonTargets.All, mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[3].value0[slTemp]));
            }
        }
    }

    [PunRPC]
    void Sends_2(float value)
    {
        sObjList[2].SetActive(true);
        p_ctr.animLock = true;
        p_ctr.rotLock = true;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);

        StartCoroutine(animResets_2(p_ctr, 12, value));
        if (p_ctr.control)
        {
            sws_2 = true;
            StartCoroutine(hits_2());
        }
    }

    [PunRPC]
    void Sends_2_1()
    {
        sObjList[2].SetActive(false);
        p_ctr.animLock = false;
        p_ctr.rotLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("idle");
        p_ctr.anim.SetInteger("state", 0);
        if (p_ctr.control)
        {
            sws_2 = false;
        }
    }

    /// <summary>
    /// After 0.1 s it ticks while the state is 12 or the animator is still in skill_2. On each tick
    /// it hits every visible, active enemy Cp or Mo within rValue on the ground plane. Damage is
    /// (value1 + stat2 × value2) × armor factor × stat18 factor, plus value5 % bonus when exactly
    /// one enemy is hit.
    /// </summary>
    public IEnumerator hits_2()
    {
        yield return new WaitForSeconds(0.1f);
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (slTemp >= 0)
        {
            float temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[3].rValue[slTemp]);
            float temp2 = p_ctr.p_sta.cur_stat(2);
            float temp3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[3].value1[slTemp]);
            float temp4 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[3].value2[slTemp]);
            float temp5 = p_ctr.p_sta.cur_stat(10);
            float temp8 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[3].value4[slTemp]);
            float temp9 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[3].value5[slTemp]);
            float temp13 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[3].value0[slTemp]);
            // Tick interval is duration divided by value4; a duration of 3 with value4 of 6 gives
            // 0.5 s, about six ticks.
            float temp14 = temp13 / temp8;
            while (p_ctr.anim.GetInteger("state") == 12 || p_ctr.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_2"))
            {
                List<p_ctr> p_ctrTemp = new List<p_ctr>();
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                // Distance ignores height and compares only x and z.
                                float targetDis = Vector3.Distance(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z));
                                if (targetDis <= temp)
                                {
                                    p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                }
                            }
                        }
                    }
                }
                float bonusTemp = temp9;
                // Hitting two or more enemies removes the single-target bonus.
                if (p_ctrTemp.Count > 1)
                {
                    bonusTemp = 0;
                }
                bool onceHitSound = false;
                for (int i = 0; i < p_ctrTemp.Count; i++)
                {
                    float temp6 = p_ctrTemp[i].p_sta.cur_stat(4);
                    float temp7 = p_ctrTemp[i].p_sta.cur_stat(18);
                    float rs = (temp3 + temp2 * temp4) * (100 / (temp6 - temp5 + 100)) * ((100 - temp7) * 0.01f) * (1.0f + bonusTemp * 0.01f);
                    // Only the first hit in a tick plays sound 6; the rest pass −1.
                    int soundTemp = 6;
                    if(onceHitSound){
                        soundTemp = -1;
                    }
                    p_ctrTemp[i].p_sta.func_Hit(rs, p_ctr.view.viewID, soundTemp, reason_type.na, true, 1.0f);
                    onceHitSound = true;
                }
                yield return new WaitForSeconds(temp14);
            }
        }
        else
        {
            yield return new WaitForSeconds(0.0f);
        }
    }

    /// <summary>
    /// At the end of the channel, if state 12 is still set, it unlocks and plays run (state 1) when
    /// the owner's joystick is held, otherwise idle. If the state has already returned to 0 or 1,
    /// it only unlocks; for any other state it leaves the locks alone.
    /// </summary>
    public IEnumerator animResets_2(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            p_ctr.animLock = false;
            p_ctr.rotLock = false;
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
        else
        {
            if (value.anim.GetInteger("state") == 0 || value.anim.GetInteger("state") == 1)
            {
                p_ctr.animLock = false;
                p_ctr.rotLock = false;
            }
        }
    }

    /// <summary>
    /// Targeted skill whose level comes from spValue[3]. It searches for enemy Cp only, within
    /// rValue. The cooldown is set and the RPC sent only when a target is found.
    /// </summary>
    public void btn_4()
    {
        if(p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled)){
            return;
        }

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (slTemp >= 0)
        {
            searchTargetFuncs_cp(mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[4].rValue[slTemp]));
            if (target != null)
            {
                float tempFloat = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[4].cValue[slTemp]) * (1.0f - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + tempFloat;
                StartCoroutine(p_ctr.p_sta.coolView(4, tempFloat));
                photonView.RPC("Sends_3", PhotonTargets.All, target.view.viewID, tf.position, target.tf.position);
            }
        }
    }

    [PunRPC]
    void Sends_3(int value, Vector3 value2, Vector3 value3)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 7);
        mg_g.GetInst.cpAudioPlay(p_ctr, 8);
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value2);
        }
        p_ctr.tf.position = value2;
        p_ctr.tf.LookAt(new Vector3(value3.x, p_ctr.tf.position.y, value3.z));
        p_ctr.animLock = false;
        p_ctr.rotLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        StartCoroutine(animResets_3(p_ctr, 13, 0.5f));

        GameObject temp = mg_g.GetInst.sObjPool[10].poolTemp.NewItem(mg_g.GetInst.sObjList[10]);
        temp.transform.position = new Vector3(value3.x, 0, value3.z);
        StartCoroutine(mg_g.GetInst.poolOff(temp, 2, 10));

        if (p_ctr.control)
        {
            StartCoroutine(Delaya_s_3(value));
        }
    }

    /// <summary>
    /// After 0.25 s the damage is (value1 + max(0, tValue_0 − tValue_0_r) × value2 %) × 100 /
    /// (target stat5 − own stat11 + 100) × (100 − target stat19) %. Example: 50 + 200 × 10% = 70,
    /// with stats 30 and 10 and stat19 0, gives 70 × 100/120 ≈ 58.3.
    /// </summary>
    IEnumerator Delaya_s_3(int value)
    {
        yield return new WaitForSeconds(0.25f);
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (slTemp >= 0)
        {
            p_ctr temp = mg_g.GetInst.searchTarget(value);

            if (temp != null && temp != p_ctr)
            {
                float temp2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[4].value1[slTemp]);
                float temp3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[4].value2[slTemp]);
                float temp4 = p_ctr.p_sta.cur_stat(11);
                float temp5 = temp.p_sta.cur_stat(5);
                float temp6 = temp.p_sta.cur_stat(19);
                float temp7 = temp.p_sta.tValue_0 - temp.p_sta.tValue_0_r;
                if (temp7 < 0)
                {
                    temp7 = 0;
                }
                float rs = (temp2 + temp7 * temp3 * 0.01f) * (100 / (temp5 - temp4 + 100)) * ((100 - temp6) * 0.01f);
                temp.p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1.0f);
            }
        }
    }

    /// <summary>
    /// Same guarded reset as animReseta, used with state 13.
    /// </summary>
    public IEnumerator animResets_3(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    /// <summary>
    /// Sets this copy's position directly to the sent value.
    /// </summary>
    [PunRPC]
    void Sendinfo(Vector3 value)
    {
        tf.position = value;
    }

    /// <summary>
    /// Picks the nearest enemy of any type within `value` on the ground plane. When stTemp is 0 or
    /// this copy is not the owner, target keeps its old value.
    /// </summary>
    void searchTargetFunc_near(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control)
        {
            p_ctr temp = null;
            float dis = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 diff = new Vector3(tf.position.x, 0, tf.position.z) - new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float dis2 = diff.magnitude;
                    // A closer candidate is kept only if a ray of length `value` toward it hits a
                    // collider not tagged Wall; a ray that hits nothing rejects the candidate.
                    if (dis2 <= value && dis2 < dis)
                    {
                        RaycastHit hit;
                        if (Physics.Raycast(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z) - new Vector3(tf.position.x, 0, tf.position.z), out hit, value))
                        {
                            if (!hit.collider.CompareTag("Wall"))
                            {
                                dis = dis2;
                                temp = mg_g.GetInst.pList[i];
                            }
                        }
                    }
                }
            }
            target = temp;
        }
    }

    /// <summary>
    /// Two-pass search: the nearest enemy Cp within range first, and only if none qualifies, the
    /// nearest enemy of any other type. Both passes use the same visibility, team and wall rules as
    /// searchTargetFunc_near.
    /// </summary>
    void searchTargetFunc_seq_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {                
            return;
        }
        if (p_ctr.control)
        {
            p_ctr temp = null;
            float dis = Mathf.Infinity;
            RaycastHit hit;
            for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp)
                {
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 diff = new Vector3(tf.position.x, 0, tf.position.z) - new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                        float dis2 = diff.magnitude;
                        if (dis2 <= value && dis2 < dis)
                        {
                            if (Physics.Raycast(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z) - new Vector3(tf.position.x, 0, tf.position.z), out hit, value))
                            {
                                if (!hit.collider.CompareTag("Wall"))
                                {
                                    dis = dis2;
                                    temp = mg_g.GetInst.pList[i];
                                }
                            }
                        }
                    }
                }
            }
            // The second pass starts with dis still at infinity because dis changes only when a
            // candidate is taken.
            if (temp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType != objectType.Cp)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                        {
                            Vector3 diff = new Vector3(tf.position.x, 0, tf.position.z) - new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                            float dis2 = diff.magnitude;
                            if (dis2 <= value && dis2 < dis)
                            {
                                if (Physics.Raycast(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z) - new Vector3(tf.position.x, 0, tf.position.z), out hit, value))
                                {
                                    if (!hit.collider.CompareTag("Wall"))
                                    {
                                        dis = dis2;
                                        temp = mg_g.GetInst.pList[i];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            target = temp;
        }
    }

    /// <summary>
    /// Same search restricted to Cp; target becomes null when none is in range, and btn_4 then does
    /// nothing.
    /// </summary>
    void searchTargetFuncs_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control)
        {
            p_ctr temp = null;
            float dis = Mathf.Infinity;
            RaycastHit hit;
            for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 diff = new Vector3(tf.position.x, 0, tf.position.z) - new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float dis2 = diff.magnitude;
                    if (dis2 <= value && dis2 < dis)
                    {
                        if (Physics.Raycast(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z) - new Vector3(tf.position.x, 0, tf.position.z), out hit, value))
                        {
                            if (!hit.collider.CompareTag("Wall"))
                            {
                                dis = dis2;
                                temp = mg_g.GetInst.pList[i];
                            }
                        }
                    }
                }
            }
            target = temp;
        }
    }
}
