/*
 * Runs one character's button skills and a stacking passive over Photon. Each btn_ method runs on
 * the controlling client: it checks availability, sets the cooldown and mana cost, and broadcasts
 * an RPC. On every client the RPC plays the sound and animation, and only the client whose
 * p_ctr.control is set then waits a moment and applies damage, crowd control or stat entries.
 * Skill numbers come from mg_ps.GetInst.ps[1].sList, read through mg_b converters and indexed by
 * skill level minus one. The field target links the search methods to btn_0 and btn_2, and
 * s2Stack/s2Ready link btn_3's ticks to btn_0's enhanced attack.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class p_1 : Photon.MonoBehaviour
{
    //------------------------------------------------------------------------------//
    public p_ctr p_ctr;
    /// <summary>
    /// Cached in Awake so the many position reads below skip the transform property lookup.
    /// </summary>
    public Transform tf;
    /// <summary>
    /// Holds this character's button handlers; setBtnFunc copies them by index onto the shared key
    /// buttons, so it needs at least as many entries as mg_key.GetInst.btnScript.
    /// </summary>
    public UIEventTrigger[] btnScript;

    /// <summary>
    /// Written only by the searchTarget methods and read right after by btn_0 and btn_2. A search
    /// that returns early leaves the previous value in place.
    /// </summary>
    public p_ctr target;
    public bool buttonMoving;
    /// <summary>
    /// Ends the polling loop in setBtn. Sendstop_sb sets it on every client once the controlling
    /// client has bound its buttons.
    /// </summary>
    public bool btnCheck = false;

    //------------------------------------------------------------------------------//
    public GameObject[] sObjList;

    /// <summary>
    /// Absolute PhotonNetwork.time at which the passive can trigger again; psFunc ignores calls
    /// before this moment.
    /// </summary>
    public double psTime = 0f;
    /// <summary>
    /// Number of passive hits gathered toward psStackMax; psFunc resets it to 0 when it triggers.
    /// </summary>
    public int psStack;

    /// <summary>
    /// Loop flag for hits_2. It is set only on the controlling client and cleared after the tenth
    /// tick.
    /// </summary>
    public bool sws_2 = false;
    /// <summary>
    /// Counts hits_2 ticks that reached at least one Cp, capped at 5.
    /// </summary>
    public int s2Stack;
    /// <summary>
    /// 0 means no enhanced attack is queued. hits_2 moves it to 1 at five stacks, btn_0 moves it to
    /// 2 when it fires the enhanced attack, and btn_3 resets it to 0.
    /// </summary>
    public int s2Ready; //0 노 1 예약 2 예약중

    /// <summary>
    /// Handle of the running offs_1 timer, kept so a recast can stop it before starting a fresh
    /// one.
    /// </summary>
    private IEnumerator crt_offs_1;
    private IEnumerator crt_offs_1_2;

    //------------------------------------------------------------------------------//
    void Awake()
    {
        // Must run before any RPC or search, because they all read tf.
        tf = transform;
    }

    void OnEnable()
    {
        // Restarts the binding loop each time the object is enabled. If btnCheck is already true,
        // the loop exits without waiting.
        StartCoroutine(setBtn());
    }

    /// <summary>
    /// Polls once per second until btnCheck turns true. On clients without control setBtnFunc does
    /// nothing, so the loop ends only when the Sendstop_sb RPC arrives.
    /// </summary>
    IEnumerator setBtn()
    {
        while (!btnCheck)
        {
            // The first attempt comes a full second after enabling, which gives the managers time
            // to load.
            yield return new WaitForSeconds(1.0f); //로딩 딜레이
            setBtnFunc();
        }
    }

    void setBtnFunc()
    {
        // Only the client that controls this character rebinds the shared key bar to it.
        if (p_ctr.control)
        {
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++)
            {
                // Replaces the click handlers instead of appending to them, so pressing a key
                // calls this character's btn_ methods.
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }

            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_1_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_1_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_1_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_1_3";
            // The local flag is set before the RPC so this client stops polling even before its
            // own RPC comes back.
            btnCheck = true;
            // Sent to all clients so that every copy of this character stops its setBtn loop.
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }

    [PunRPC]
    void Sendstop_sb()
    {
        btnCheck = true;
    }

    /// <summary>
    /// Adds to the passive stack and fires it when full. An oType of 1 fills the stack at once; any
    /// other value adds one. For example, with psStackMax 5 and psStack 3, a normal call makes 4
    /// and sets bar[2] to 0.8, and the next call reaches 5, resets the stack to 0, starts the
    /// cooldown and broadcasts Sendps.
    /// </summary>
    public void psFunc(int oType)
    {
        // Nothing happens while the local player has no character.
        if (mg_g.GetInst.p_ctr == null) //내 캐릭터 없으면
            return;

        if (PhotonNetwork.time < psTime) //쿨타임 돌아가는 중이면
            return;

        // No stacks are gained while bar[0] of this character is at or below zero.
        if (this.p_ctr.mg_bar.bar[0].value <= 0f)
            return;

        // The stack size comes from the first level of the passive's table, so it does not change
        // with level.
        int psStackMax = mg_b.GetInst.d_int(mg_ps.GetInst.ps[1].sList[0].value0[0]);
        if (oType != 1)
        {
            psStack++;
        }
        else
        {
            psStack = psStackMax;
        }

        if (psStack >= psStackMax)
        {
            psStack = 0;
            // The cooldown is stored as network time so that the check above compares on one
            // clock.
            psTime = PhotonNetwork.time + mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[0].cValue[0]);
            photonView.RPC("Sendps", PhotonTargets.All);
        }

        // The bar shows the fill fraction. After a trigger psStack is 0, so the bar reads empty.
        this.p_ctr.mg_bar.bar[2].value = Convert.ToSingle(psStack) / Convert.ToSingle(psStackMax);
    }

    /// <summary>
    /// Plays the passive's sound and animation on every client. The controlling client then sends
    /// Sendpu to the local player's character and to nearby allies.
    /// </summary>
    [PunRPC]
    public void Sendps()
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 31);
        // Locks the animation until animResets_2 clears it after 0.5 seconds.
        this.p_ctr.animLock = true;
        this.p_ctr.anim.SetTime(0);
        this.p_ctr.anim.Play("idle");
        this.p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animResets_2(this.p_ctr, 12, 0.5f));

        if (this.p_ctr.control)
        {
            float rSizeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[0].rValue[0]);
            float levelTemp = Convert.ToSingle(this.p_ctr.p_sta.cLvFunc());
            float value1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[0].value1[0]);
            float value2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[0].value2[0]);
            float value3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[0].value3[0]);
            float value4 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[0].value4[0]);
            // The local player's own character gets value1 + level × value2. With value1 20,
            // value2 5 and level 4, it receives 40.
            mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, (value1 + levelTemp * value2));

            List<p_ctr> temp2 = new List<p_ctr>();
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                // Excludes the local player's character so it does not get the ally amount on top
                // of the amount above.
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i] != mg_g.GetInst.p_ctr)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                    {
                        // An ally counts only if its body sprite is fully opaque, its object is
                        // active and it is on this character's team.
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team == this.p_ctr.team)
                        {
                            // Distance is measured on the ground plane, with y set to 0, so a
                            // height difference does not change the range.
                            float targetDis = Vector3.Distance(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z));
                            if (targetDis <= rSizeTemp)
                            {
                                temp2.Add(mg_g.GetInst.pList[i]);
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < temp2.Count; i++)
            {
                // Allies get value3 + level × value4. Each listed ally gets the same amount.
                float sizeTemp = value3 + levelTemp * value4;
                temp2[i].p_sta.photonView.RPC("Sendpu", PhotonTargets.All, sizeTemp);
            }
        }
    }

    //------------------------------------------------------------------------------//
    public void btn_0()
    {
        // A true result from btnEnableCheck means the button cannot be used now.
        if (this.p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
            return;

        // Looks for a target within 2.3 units. Enemy Cp are preferred; other enemy types are
        // searched only if no Cp is found.
        searchTargetFunc_seq_cp(2.3f);
        if (target != null)
        {
            // The attack interval is the inverse of stat 8. A value of 1.25 gives 0.8 seconds.
            float btn0TimeTemp = 1f / this.p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + btn0TimeTemp;
            StartCoroutine(p_ctr.p_sta.coolView(0, btn0TimeTemp));

            // When hits_2 has queued the enhanced attack, it is spent here and sent with a fixed
            // sub_2 of 0.2 instead of the normal attack.
            if(s2Ready == 1)
            {
                s2Ready = 2;
                photonView.RPC("Senda_s_2", PhotonTargets.All, target.view.viewID, 0.2f, tf.position, target.tf.position);
            }
            else
            {
                float keypad2 = 0f;
                // Switches the sub_2 blend between 0.1 and 0 from one normal attack to the next.
                if(this.p_ctr.anim.GetFloat("sub_2") == 0f)
                    keypad2 = 0.1f;
                else
                    keypad2 = 0f;
                // Sends the target's view ID instead of the object, so each client resolves the
                // target itself. Both positions are also sent so every copy faces the same
                // direction.
                photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, keypad2, tf.position, target.tf.position);
            }
        }
    }

    /// <summary>
    /// Runs on every client for a normal attack. Only the controlling client deals the damage.
    /// </summary>
    [PunRPC]
    void Senda(int value, float value2, Vector3 value3, Vector3 value4)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 25);

        if (p_ctr.Navi.enabled)
            p_ctr.Navi.SetDestination(value3);

        // Uses the character's own height so that turning toward the target never tilts the model.
        p_ctr.LooAtPosition(new Vector3(value4.x, p_ctr.tf.position.y, value4.z));

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        // After 0.35 seconds the state returns to idle, unless another action has changed it in
        // the meantime.
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));
        if (p_ctr.control)
        {
            StartCoroutine(Delaya(value));
        }
    }

    /// <summary>
    /// Deals the hit 0.25 seconds after the swing. The target is looked up again by view ID, so a
    /// target that is gone by then takes no damage.
    /// </summary>
    IEnumerator Delaya(int value)
    {
        yield return new WaitForSeconds(0.25f);
        p_ctr temp = mg_g.GetInst.searchTarget(value);
        if (temp != null && temp != p_ctr)
        {
            // criCheck's result multiplies both the attack and the hit display, so the same factor
            // drives damage and the crit visual.
            float criDmgTemp = p_ctr.criCheck(p_ctr, temp);
            float atkTemp1 = p_ctr.p_sta.cur_stat(2) * criDmgTemp;
            float defTemp1 = p_ctr.p_sta.cur_stat(10);
            float defTemp2 = temp.p_sta.cur_stat(4);
            float defTemp3 = temp.p_sta.cur_stat(18);
            // The damage is attack × 100/(target stat 4 − own stat 10 + 100) × (100 − target stat
            // 19)/100. With attack 100, 50 and 10 in the first part and 20 in the last, this gives
            // 100 × 100/140 × 0.8 ≈ 57.1.
            float resultTemp = atkTemp1 * (100f / (defTemp2 - defTemp1 + 100f)) * ((100f - defTemp3) * 0.01f);

            temp.p_sta.func_Hit(resultTemp, p_ctr.view.viewID, 26, reason_type.na, true, criDmgTemp);
            // Tw and Nx targets do not feed Sendha.
            if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
            {
                // The Sendha amount is that percentage of the damage, taken from stat 12. 57.1
                // damage with a stat of 10 gives 5.71.
                float haTemp = resultTemp * p_ctr.p_sta.cur_stat(12) * 0.01f;
                if (haTemp > 0)
                    p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, haTemp);
            }
        }
    }

    /// <summary>
    /// Same flow as Senda, but it plays the idle clip with state 2 and sub_2 from btn_0. It deals
    /// the enhanced hit in Delaya_s_2.
    /// </summary>
    [PunRPC]
    void Senda_s_2(int value, float value2, Vector3 value3, Vector3 value4)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 25);

        if (p_ctr.Navi.enabled)
            p_ctr.Navi.SetDestination(value3);

        p_ctr.LooAtPosition(new Vector3(value4.x, p_ctr.tf.position.y, value4.z));

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("idle");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));
        if (p_ctr.control)
        {
            StartCoroutine(Delaya_s_2(value));
        }
    }

    /// <summary>
    /// The enhanced hit has no crit. It adds a second part computed from the btn_3 skill table and
    /// the character's level, and it applies crowd-control type 4.
    /// </summary>
    IEnumerator Delaya_s_2(int value)
    {
        yield return new WaitForSeconds(0.25f);
        p_ctr temp = mg_g.GetInst.searchTarget(value);
        if (temp != null && temp != p_ctr)
        {
            float atkTemp1 = p_ctr.p_sta.cur_stat(2);
            float defTemp1 = p_ctr.p_sta.cur_stat(10);
            float defTemp2 = temp.p_sta.cur_stat(4);
            float defTemp3 = temp.p_sta.cur_stat(18);
            float resultTemp = atkTemp1 * (100f / (defTemp2 - defTemp1 + 100f)) * ((100f - defTemp3) * 0.01f);

            float resultTemp2 = 0f;
            // Uses the level of btn_3's skill, spValue[2], because the bonus values sit in
            // sList[3].
            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1; //slTemp = 스킬 레벨
            if(slTemp >= 0)
            {
                float addTemp = Convert.ToSingle(p_ctr.p_sta.cLvFunc());
                float addTemp2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].value4[slTemp]);
                float addTemp3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].value5[slTemp]);

                float defTemp1Yr = p_ctr.p_sta.cur_stat(11);
                float defTemp2Yr = temp.p_sta.cur_stat(5);
                float defTemp3Yr = temp.p_sta.cur_stat(19);
                // The bonus is (value4 + level × value5), reduced like the base hit but with stats
                // 11, 5 and 19 in place of 10, 4 and 18.
                resultTemp2 = (addTemp2 + addTemp * addTemp3) * (100f / (defTemp2Yr - defTemp1Yr + 100f)) * ((100f - defTemp3Yr) * 0.01f);
            }

            // Both parts land as one func_Hit call with sound 27 and a fixed crit factor of 1.
            temp.p_sta.func_Hit(resultTemp + resultTemp2, p_ctr.view.viewID, 27, reason_type.na, true, 1f);
            if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
            {
                // Only the base part, without the bonus, counts toward the Sendha amount.
                float haTemp = resultTemp * p_ctr.p_sta.cur_stat(12) * 0.01f;
                if (haTemp > 0)
                    p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, haTemp);
            }

            float[] cTemp = new float[1];
            // The crowd-control strength is read at the same skill level as the bonus.
            cTemp[0] = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].value6[slTemp]);
            temp.p_cc.ccFunc(4, cTemp, temp, p_ctr);
        }
    }

    /// <summary>
    /// Resets the state to 0 after the delay only if the state is still the one this action set.
    /// This keeps a newer action's state from being overwritten.
    /// </summary>
    public IEnumerator animReseta(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    //------------------------------------------------------------------------------//
    public void btn_1()
    {
        // Checks availability with the navigation state, like btn_0 to btn_3.
        if (this.p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled))
            return;

        // A level of 0 gives -1, so nothing is spent and no RPC is sent.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
        if (slTemp >= 0)
        {
            // The cooldown is the table value reduced by stat 7 as a percentage. 10 seconds with
            // stat 7 at 20 gives 8 seconds.
            float btn1TimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[1].cValue[slTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + btn1TimeTemp;
            StartCoroutine(p_ctr.p_sta.coolView(1, btn1TimeTemp));
            p_ctr.p_sta.use_mana(mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[1].mValue[slTemp]));
            // Sends the caster's position so every client places the effect at the same point.
            photonView.RPC("Sends_0", PhotonTargets.All, tf.position);
        }
    }

    /// <summary>
    /// Plays the area skill on every client and drops a pooled effect at ground level for one
    /// second. The controlling client then deals the damage.
    /// </summary>
    [PunRPC]
    void Sends_0(Vector3 value)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 28);

        if (p_ctr.Navi.enabled)
            p_ctr.Navi.SetDestination(value);

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        StartCoroutine(animResets_3(this.p_ctr, 10, 0.4f));

        //----------------------------------//
        GameObject point = mg_g.GetInst.sObjPool[18].poolTemp.NewItem(mg_g.GetInst.sObjList[18]);
        point.transform.position = new Vector3(value.x, 0, value.z);
        StartCoroutine(mg_g.GetInst.poolOff(point, 1f, 18));

        if (p_ctr.control)
        {
            StartCoroutine(Delay_s_0());
        }
    }

    /// <summary>
    /// 0.1 seconds later, every visible enemy Cp or Mo within rTemp of the caster's current
    /// position is hit. Targets standing in a wall are skipped.
    /// </summary>
    IEnumerator Delay_s_0()
    {
        yield return new WaitForSeconds(0.1f);
        // The level is read again here, so the values apply at the level the skill has when it
        // lands.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
        if (slTemp >= 0)
        {
            float rTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[1].rValue[slTemp]);
            float atkTemp1 = p_ctr.p_sta.cur_stat(3);
            float value0 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[1].value0[slTemp]);
            float value1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[1].value1[slTemp]);
            float defTemp1 = p_ctr.p_sta.cur_stat(11);
            float ctTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[1].value2[slTemp]);

            List<p_ctr> p_ctrTemp = new List<p_ctr>();
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                    {
                        // Characters with teamType.None are never hit, and neither is any member
                        // of the caster's team.
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                        {
                            float targetDis = Vector3.Distance(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z));
                            if (targetDis <= rTemp)
                            {
                                // A 0.75-unit sphere at the target's ground point. Any Wall-tagged
                                // collider in it excludes the target.
                                Collider[] colls = Physics.OverlapSphere(new Vector3(mg_g.GetInst.pList[i].tf.position.x, 0, mg_g.GetInst.pList[i].tf.position.z), 0.75f);
                                bool wallCheck = false;
                                for (int j = 0; j < colls.GetLength(0); j++)
                                {
                                    if (colls[j] != null && colls[j].CompareTag("Wall"))
                                    {
                                        wallCheck = true;
                                        // Setting j to the length ends the inner loop at the first
                                        // wall found.
                                        j = colls.GetLength(0);
                                    }
                                }

                                if (!wallCheck)
                                {
                                    p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                }
                            }
                        }
                    }
                }
            }
            for (int i = 0; i < p_ctrTemp.Count; i++)
            {
                float defTemp2 = p_ctrTemp[i].p_sta.cur_stat(5);
                float defTemp3 = p_ctrTemp[i].p_sta.cur_stat(19);
                // The damage is (value0 + stat 3 × value1), scaled by the target's stats 5 and 19
                // against the caster's stat 11, as in Delaya.
                float resultTemp = (value0 + atkTemp1 * value1) * (100f / (defTemp2 - defTemp1 + 100f)) * ((100f - defTemp3) * 0.01f);
                p_ctrTemp[i].p_sta.func_Hit(resultTemp, p_ctr.view.viewID, -1, reason_type.na, true, 1f);

                float[] cTemp = new float[2];
                cTemp[0] = ctTemp;
                // Crowd-control type 1 gets two values, the table value and ten times it.
                cTemp[1] = 10f * ctTemp;
                p_ctrTemp[i].p_cc.ccFunc(1, cTemp, p_ctrTemp[i], p_ctr);
            }
        }
    }

    //------------------------------------------------------------------------------//
    public void btn_2()
    {
        // Needs a target within the skill's range. If the search finds none, no cooldown or mana
        // is spent.
        if (this.p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled))
            return;

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (slTemp >= 0)
        {
            float discTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[2].rValue[slTemp]);
            // Searches enemy Cp first and falls back to enemy Mo only when no Cp qualifies.
            searchTargetFunc_cp_mo(discTemp);
            if (target != null)
            {
                float btn2TimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[2].cValue[slTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + btn2TimeTemp;
                StartCoroutine(p_ctr.p_sta.coolView(2, btn2TimeTemp));
                p_ctr.p_sta.use_mana(mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[2].mValue[slTemp]));
                // This two-argument Sends_1 is the dash. btn_4 calls the four-argument Sends_1.
                photonView.RPC("Sends_1", PhotonTargets.All, tf.position, target.view.viewID);
            }
        }
    }

    /// <summary>
    /// Dashes the caster at the target on every client. Navigation is turned off and a physics
    /// impulse is used, and the controlling client later applies the hit and a push.
    /// </summary>
    [PunRPC]
    void Sends_1(Vector3 value, int value2)
    {
        p_ctr temp = mg_g.GetInst.searchTarget(value2);
        // A client that cannot resolve the view ID skips the whole dash.
        if (temp == null)
            return;

        mg_g.GetInst.cpAudioPlay(p_ctr, 29);

        p_ctr.Navi.enabled = false;

        if (temp != null)
            p_ctr.LooAtPosition(new Vector3(temp.tf.position.x, p_ctr.tf.position.y, temp.tf.position.z));

        p_ctr.Navi.enabled = false;
        p_ctr.rigid.isKinematic = false;
        p_ctr.rigid.useGravity = true;
        p_ctr.rigid.velocity = Vector3.zero;

        Vector3 v_1Temp = new Vector3(p_ctr.tf.position.x, 0f, p_ctr.tf.position.z);
        Vector3 v_2Temp = new Vector3(temp.tf.position.x, 0f, temp.tf.position.z);
        // The impulse grows with the ground distance. A target 2 units away gives forward × 7.
        Vector3 v_3Temp = p_ctr.tf.forward * (Vector3.Distance(v_1Temp, v_2Temp) * 3.5f);
        p_ctr.rigid.AddForce(v_3Temp, ForceMode.Impulse);

        // Any earlier ccEnd timer is stopped before the new one is stored and started, so only one
        // runs at a time.
        if (p_ctr.p_cc.ccEndCoroutine != null)
            StopCoroutine(p_ctr.p_cc.ccEndCoroutine);
        p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd(1, 0.28f);
        StartCoroutine(p_ctr.p_cc.ccEndCoroutine);

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_1");
        p_ctr.anim.SetInteger("state", 11);
        StartCoroutine(animResets_3(this.p_ctr, 11, 0.4f));

        if (p_ctr.control)
        {
            // Walks forward from the target along the caster's facing in steps of 0.1, for at most
            // 50 steps, until a 0.6-unit sphere touches a Wall. With no wall the result is 5.0. If
            // a wall is first found when locTemp reaches 1.2, the result is 1.1. A wall right at
            // the target gives -0.1.
            float locTemp = 0f;
            for (int i = 0; i < 50; i++)
            {
                Vector3 v_1Temp2 = new Vector3(temp.tf.position.x, 0f, temp.tf.position.z) + p_ctr.tf.forward * locTemp;
                Collider[] colls = Physics.OverlapSphere(v_1Temp2, 0.6f);
                bool wallCheck = false;
                for (int j = 0; j < colls.GetLength(0); j++)
                {
                    if (colls[j] != null && colls[j].CompareTag("Wall"))
                    {
                        wallCheck = true;
                        j = colls.GetLength(0);
                    }
                }
                if (!wallCheck)
                    locTemp += 0.1f;
                else
                {
                    locTemp -= 0.1f;
                    // Setting i to 50 ends the probe loop after the step back.
                    i = 50;
                }
            }

            // The push vector is the free distance × 1.45 along the caster's facing. A free
            // distance of 1.1 gives 1.595.
            StartCoroutine(Delay_s_1(temp, p_ctr.tf.forward * locTemp * 1.45f));
        }
    }

    /// <summary>
    /// Waits 0.33 seconds so the hit lines up with the dash. It then deals damage and sends
    /// crowd-control type 3 with the push vector's x and z.
    /// </summary>
    IEnumerator Delay_s_1(p_ctr value, Vector3 value2)
    {
        yield return new WaitForSeconds(0.33f);
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        // The target passed in is checked against null after the wait, so a target that has been
        // destroyed takes no hit.
        if (slTemp >= 0 && value != null && value != p_ctr)
        {
            float atkTemp1 = p_ctr.p_sta.cur_stat(3);
            float value0 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[2].value0[slTemp]);
            float value1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[2].value1[slTemp]);

            float cleTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[2].value2[slTemp]);

            float defTemp1 = p_ctr.p_sta.cur_stat(11);
            float defTemp2 = value.p_sta.cur_stat(5);
            float defTemp3 = value.p_sta.cur_stat(19);
            float resultTemp = (value0 + atkTemp1 * value1) * (100f / (defTemp2 - defTemp1 + 100f)) * ((100f - defTemp3) * 0.01f);
            value.p_sta.func_Hit(resultTemp, p_ctr.view.viewID, 30, reason_type.na, true, 1f);

            //cc
            float[] cTemp = new float[3];
            cTemp[0] = cleTemp;
            cTemp[1] = value2.x;
            cTemp[2] = value2.z;
            value.p_cc.ccFunc(3, cTemp, value, p_ctr);
        }
    }

    //------------------------------------------------------------------------------//
    public void btn_3()
    {
        // Starts the ten-tick aura. Casting it also clears any stacks or queued enhanced attack
        // from a previous cast.
        if (this.p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
            return;

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (slTemp >= 0)
        {
            float btn3TimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].cValue[slTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + btn3TimeTemp;
            StartCoroutine(p_ctr.p_sta.coolView(3, btn3TimeTemp));
            p_ctr.p_sta.use_mana(mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].mValue[slTemp]));
            // Only the tick interval, value0, is sent. The tick damage is read later on the
            // controlling client.
            photonView.RPC("Sends_2", PhotonTargets.All, mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].value0[slTemp]));
            s2Stack = 0;
            s2Ready = 0;
        }
    }

    /// <summary>
    /// Turns on the aura object and plays the cast on every client. Only the controlling client
    /// runs the damage loop.
    /// </summary>
    [PunRPC]
    void Sends_2(float value)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 32);
        sObjList[2].SetActive(true);
        p_ctr.animLock = true;
        this.p_ctr.anim.SetTime(0);
        this.p_ctr.anim.Play("skill_2");
        this.p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animResets_2(this.p_ctr, 12, 0.5f));

        if (p_ctr.control)
        {
            // The flag must be true before hits_2 starts, or the loop would exit at once.
            sws_2 = true;
            StartCoroutine(hits_2());
        }
    }

    /// <summary>
    /// Each tick, every visible enemy Cp or Mo within rTemp takes damage, and then the coroutine
    /// waits value0 seconds. The loop ends after ten ticks, or earlier if sws_2 is cleared.
    /// </summary>
    public IEnumerator hits_2()
    {
        // Yields once, so the first tick runs on the next frame instead of during the RPC.
        yield return new WaitForSeconds(0f);
        int hitCount = 0;

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if(slTemp >= 0)
        {
            float rTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].rValue[slTemp]);
            float atkTemp1 = p_ctr.p_sta.cur_stat(3);
            float value1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].value1[slTemp]);
            float value2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].value2[slTemp]);
            float defTemp1 = p_ctr.p_sta.cur_stat(11);

            float value0 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[3].value0[slTemp]);
            //초단위

            while (sws_2)
            {
                List<p_ctr> p_ctrTemp = new List<p_ctr>();
                bool cpCheck = false;
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                // Range is measured from the caster's position at each tick, so
                                // the area follows the caster.
                                float targetDis = Vector3.Distance(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z));
                                if (targetDis <= rTemp)
                                {
                                    if(mg_g.GetInst.pList[i].objectType == objectType.Cp)
                                        cpCheck = true;
                                    p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                }
                            }
                        }
                    }
                }

                bool onceHitSound = false;
                for (int i = 0; i < p_ctrTemp.Count; i++)
                {
                    float defTemp2 = p_ctrTemp[i].p_sta.cur_stat(5);
                    float defTemp3 = p_ctrTemp[i].p_sta.cur_stat(19);
                    float resultTemp = (value1 + atkTemp1 * value2) * (100f / (defTemp2 - defTemp1 + 100f)) * ((100f - defTemp3) * 0.01f);

                    // Only the first target each tick plays hit sound 6. The rest pass -1.
                    int soundTemp = 6;
                    if (onceHitSound)
                    {
                        soundTemp = -1;
                    }
                    onceHitSound = true;
                    p_ctrTemp[i].p_sta.func_Hit(resultTemp, p_ctr.view.viewID, soundTemp, reason_type.na, true, 1f);
                }
                hitCount++;
                if (hitCount >= 10)
                    sws_2 = false;

                //--------------------------------------//
                if (cpCheck)
                {
                    s2Stack++;
                    if (s2Stack >= 5)
                    {
                        s2Stack = 5;
                        if (s2Ready == 0)
                            s2Ready = 1;
                    }
                }

                yield return new WaitForSeconds(value0);
            }
        }
        else
        {
            yield return new WaitForSeconds(0f);
        }
    }

    /// <summary>
    /// After the delay it returns a still-current state to run or idle, choosing run if the local
    /// joystick is held. If the state has already returned to 0 or 1, it only releases the
    /// animation lock.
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

    //------------------------------------------------------------------------------//
    public void btn_4()
    {
        // Passes true instead of the navigation state, unlike the other buttons.
        if (this.p_ctr.btnEnableCheck(4, true))
            return;

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (slTemp >= 0)
        {
            float btn4TimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[4].cValue[slTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + btn4TimeTemp;
            StartCoroutine(p_ctr.p_sta.coolView(4, btn4TimeTemp));

            // Code 5 tags this skill's entries in statInfo, so a recast can find and refresh them.
            int incCode = 5;
            float value1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[4].value0[slTemp]);
            float value2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[4].value1[slTemp]);
            // The cast time is sent along, so every client computes the same expiry from one
            // clock.
            double value3 = PhotonNetwork.time;

            p_ctr.p_sta.use_mana(mg_b.GetInst.d_float(mg_ps.GetInst.ps[1].sList[4].mValue[slTemp]));

            photonView.RPC("Sends_1", PhotonTargets.All, incCode, value1, value2, value3);
        }
    }

    /// <summary>
    /// Adds or refreshes entries under code 5 in statInfo[18] and statInfo[19], and restarts one
    /// expiry timer for each. The three lists incCode, incValue and incTime are kept in step by
    /// index.
    /// </summary>
    [PunRPC]
    void Sends_1(int value, float value2, float value3, double value4)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 32);
        sObjList[3].SetActive(true);
        p_ctr.animLock = true;
        this.p_ctr.anim.SetTime(0);
        this.p_ctr.anim.Play("skill_3");
        this.p_ctr.anim.SetInteger("state", 13);
        StartCoroutine(animResets_2(this.p_ctr, 13, 0.5f));
        //------------------//
        int incType = 18;
        bool checkTemp = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[incType].incCode.Count; i++)
        {
            // Only an entry with this code whose time has not yet run out counts as a refresh. An
            // expired one is ignored, so a new entry is appended.
            if (p_ctr.p_sta.statInfo[incType].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[incType].incTime[i])
            {
                checkTemp = true;
                p_ctr.p_sta.statInfo[incType].incValue[i] = mg_b.GetInst.e(value3);
                // The expiry is the cast time plus the duration, not this client's current time.
                p_ctr.p_sta.statInfo[incType].incTime[i] = value4 + value2;
                float stopTemp = p_ctr.p_sta.cur_stat(incType);

                // The old timer is stopped first, so the earlier expiry cannot remove the
                // refreshed entry.
                StopCoroutine(crt_offs_1);
                crt_offs_1 = offs_1(value, value2);
                StartCoroutine(crt_offs_1);
            }
        }
        if (!checkTemp)
        {
            p_ctr.p_sta.statInfo[incType].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[incType].incCode.Add(value);
            p_ctr.p_sta.statInfo[incType].incTime.Add(value4 + value2);
            float stopTemp = p_ctr.p_sta.cur_stat(incType);

            crt_offs_1 = offs_1(value, value2);
            StartCoroutine(crt_offs_1);
        }
        //------------------//
        int incType2 = 19;
        bool checkTemp2 = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[incType2].incCode.Count; i++)
        {
            if (p_ctr.p_sta.statInfo[incType2].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[incType2].incTime[i])
            {
                checkTemp2 = true;
                p_ctr.p_sta.statInfo[incType2].incValue[i] = mg_b.GetInst.e(value3);
                p_ctr.p_sta.statInfo[incType2].incTime[i] = value4 + value2;
                float stopTemp = p_ctr.p_sta.cur_stat(incType2);

                StopCoroutine(crt_offs_1_2);
                crt_offs_1_2 = offs_1_2(value, value2);
                StartCoroutine(crt_offs_1_2);
            }
        }
        if (!checkTemp2)
        {
            p_ctr.p_sta.statInfo[incType2].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[incType2].incCode.Add(value);
            p_ctr.p_sta.statInfo[incType2].incTime.Add(value4 + value2);
            float stopTemp = p_ctr.p_sta.cur_stat(incType2);

            crt_offs_1_2 = offs_1_2(value, value2);
            StartCoroutine(crt_offs_1_2);
        }
    }

    /// <summary>
    /// Waits out the buff duration, then tells every client to remove the code's entries from
    /// statInfo[18].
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

    /// <summary>
    /// Removes every statInfo[18] entry with the code. It walks backward so RemoveAt does not shift
    /// entries that are still to be checked.
    /// </summary>
    [PunRPC]
    void Sendoffs_1(int value)
    {
        sObjList[1].SetActive(false);
        int incType = 18;
        for (int i = p_ctr.p_sta.statInfo[incType].incCode.Count - 1; i >= 0; i--)
        {
            if (p_ctr.p_sta.statInfo[incType].incCode[i] == value)
            {
                p_ctr.p_sta.statInfo[incType].incCode.RemoveAt(i);
                p_ctr.p_sta.statInfo[incType].incValue.RemoveAt(i);
                p_ctr.p_sta.statInfo[incType].incTime.RemoveAt(i);
            }
        }
        float stopTemp = p_ctr.p_sta.cur_stat(incType);
    }

    /// <summary>
    /// Same removal as Sendoffs_1, but for statInfo[19].
    /// </summary>
    [PunRPC]
    void Sendoffs_1_2(int value)
    {
        sObjList[1].SetActive(false);
        int incType = 19;
        for (int i = p_ctr.p_sta.statInfo[incType].incCode.Count - 1; i >= 0; i--)
        {
            if (p_ctr.p_sta.statInfo[incType].incCode[i] == value)
            {
                p_ctr.p_sta.statInfo[incType].incCode.RemoveAt(i);
                p_ctr.p_sta.statInfo[incType].incValue.RemoveAt(i);
                p_ctr.p_sta.statInfo[incType].incTime.RemoveAt(i);
            }
        }
        float stopTemp = p_ctr.p_sta.cur_stat(incType);
    }

    /// <summary>
    /// Resets the state to 0 after the delay only if it still has the given value. Unlike
    /// animResets_2, it leaves animLock untouched.
    /// </summary>
    public IEnumerator animResets_3(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    //------------------------------------------------------------------------------//
    [PunRPC]
    void Sendinfo(Vector3 value)
    {
        // Moves this copy of the character straight to the received position, with no movement in
        // between.
        tf.position = value;
    }

    //------------------------------------------------------------------------------//
    void searchTargetFunc_near(float value)
    {
        // Returns when mg_g.GetInst.stTemp is 0. The same applies on clients without control, and
        // in both cases target keeps its old value.
        if (mg_g.GetInst.stTemp == 0f)
            return;

        if (p_ctr.control)
        {
            // Picks the nearest visible enemy of any object type within value. Ties keep the
            // earlier entry in pList, because only a strictly shorter distance replaces it.
            p_ctr temp = null;
            float temp2 = float.PositiveInfinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 v_1Temp = new Vector3(tf.position.x, 0f, tf.position.z);
                    Vector3 v_2Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0f, mg_g.GetInst.pList[i].transform.position.z);
                    float targetTemp = Vector3.Distance(v_1Temp, v_2Temp);
                    if (targetTemp <= value)
                    {
                        if (targetTemp < temp2)
                        {
                            RaycastHit hit;
                            // A ground-level ray from the caster toward the candidate must hit
                            // something within range, and its first hit must not be tagged Wall.
                            // If the ray hits nothing, the candidate is not chosen.
                            if (Physics.Raycast(v_1Temp, v_2Temp - v_1Temp, out hit, value))
                            {
                                if (!hit.collider.CompareTag("Wall"))
                                {
                                    temp2 = targetTemp;
                                    temp = mg_g.GetInst.pList[i];
                                }
                            }
                        }
                    }
                }
            }
            // target is written even when nothing qualified, so a failed search sets it to null.
            target = temp;
        }
    }

    /// <summary>
    /// Picks the nearest enemy Cp in range with a clear line. Only if none qualifies does it search
    /// enemy Mo the same way.
    /// </summary>
    void searchTargetFunc_cp_mo(float value)
    {
        //우선 순위로 가야한다
        if (mg_g.GetInst.stTemp == 0f)
            return;

        if (p_ctr.control)
        {
            p_ctr temp = null;
            float temp2 = float.PositiveInfinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 v_1Temp = new Vector3(tf.position.x, 0f, tf.position.z);
                    Vector3 v_2Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0f, mg_g.GetInst.pList[i].transform.position.z);
                    float targetTemp = Vector3.Distance(v_1Temp, v_2Temp);
                    if (targetTemp <= value)
                    {
                        if (targetTemp < temp2)
                        {
                            RaycastHit hit;
                            if (Physics.Raycast(v_1Temp, v_2Temp - v_1Temp, out hit, value))
                            {
                                if (!hit.collider.CompareTag("Wall"))
                                {
                                    temp2 = targetTemp;
                                    temp = mg_g.GetInst.pList[i];
                                }
                            }
                        }
                    }
                }
            }
            // temp2 is still infinite here, because nothing was selected, so the fallback search
            // starts fresh.
            if (temp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Mo && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 v_1Temp = new Vector3(tf.position.x, 0f, tf.position.z);
                        Vector3 v_2Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0f, mg_g.GetInst.pList[i].transform.position.z);
                        float targetTemp = Vector3.Distance(v_1Temp, v_2Temp);
                        if (targetTemp <= value)
                        {
                            if (targetTemp < temp2)
                            {
                                RaycastHit hit;
                                if (Physics.Raycast(v_1Temp, v_2Temp - v_1Temp, out hit, value))
                                {
                                    if (!hit.collider.CompareTag("Wall"))
                                    {
                                        temp2 = targetTemp;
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
    /// Same as searchTargetFunc_cp_mo, but the fallback takes any enemy that is not a Cp, including
    /// Tw and Nx types.
    /// </summary>
    void searchTargetFunc_seq_cp(float value)
    {
        //우선 순위로 가야한다
        if (mg_g.GetInst.stTemp == 0f)
            return;

        if (p_ctr.control)
        {
            p_ctr temp = null;
            float temp2 = float.PositiveInfinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 v_1Temp = new Vector3(tf.position.x, 0f, tf.position.z);
                    Vector3 v_2Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0f, mg_g.GetInst.pList[i].transform.position.z);
                    float targetTemp = Vector3.Distance(v_1Temp, v_2Temp);
                    if (targetTemp <= value)
                    {
                        if (targetTemp < temp2)
                        {
                            RaycastHit hit;
                            if (Physics.Raycast(v_1Temp, v_2Temp - v_1Temp, out hit, value))
                            {
                                if (!hit.collider.CompareTag("Wall"))
                                {
                                    temp2 = targetTemp;
                                    temp = mg_g.GetInst.pList[i];
                                }
                            }
                        }
                    }
                }
            }
            if (temp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType != objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 v_1Temp = new Vector3(tf.position.x, 0f, tf.position.z);
                        Vector3 v_2Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0f, mg_g.GetInst.pList[i].transform.position.z);
                        float targetTemp = Vector3.Distance(v_1Temp, v_2Temp);
                        if (targetTemp <= value)
                        {
                            if (targetTemp < temp2)
                            {
                                RaycastHit hit;
                                if (Physics.Raycast(v_1Temp, v_2Temp - v_1Temp, out hit, value))
                                {
                                    if (!hit.collider.CompareTag("Wall"))
                                    {
                                        temp2 = targetTemp;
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
    /// Considers only enemy Cp, with the same range, visibility and line rules as the other
    /// searches, and has no fallback.
    /// </summary>
    void searchTargetFuncs_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0f)
            return;

        if (p_ctr.control)
        {
            p_ctr temp = null;
            float temp2 = float.PositiveInfinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 v_1Temp = new Vector3(tf.position.x, 0f, tf.position.z);
                    Vector3 v_2Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0f, mg_g.GetInst.pList[i].transform.position.z);
                    float targetTemp = Vector3.Distance(v_1Temp, v_2Temp);
                    if (targetTemp <= value)
                    {
                        if (targetTemp < temp2)
                        {
                            RaycastHit hit;
                            if (Physics.Raycast(v_1Temp, v_2Temp - v_1Temp, out hit, value))
                            {
                                if (!hit.collider.CompareTag("Wall"))
                                {
                                    temp2 = targetTemp;
                                    temp = mg_g.GetInst.pList[i];
                                }
                            }
                        }
                    }
                }
            }

            // Set to null when no Cp qualifies, so a stale target is not kept.
            target = temp;
        }
    }
}
