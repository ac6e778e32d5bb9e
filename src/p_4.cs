/*
 * Runs one character's basic attack and four skills over Photon. Button handlers run on the
 * controlling client: they pick a target, start the cooldown and broadcast an RPC to all clients.
 * The RPCs replay animations, movement and pooled effects everywhere, while damage, buffs and
 * follow-up unlocks happen only where p_ctr.control is true, usually after a short delay
 * coroutine. Skills 1–3 have a second stage, chosen when that bar's sub-skill sprite is enabled.
 * Projectiles and marks are tracked in lists by a random UID shared through the RPCs, and s2List
 * carries skill 2's hit enemies into its follow-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Globalization;
using System.Text.RegularExpressions;

public class p_4 : Photon.MonoBehaviour {
    /// <summary>
    /// Controller of the character this component acts for: the RPC view, animator, NavMeshAgent,
    /// rigidbody, stats, cooldown times and the control flag all come from it.
    /// </summary>
    public p_ctr p_ctr;

    /// <summary>
    /// Serializable so the nested GameObject arrays can be filled in the Unity inspector; each
    /// entry is indexed by p_ctr.skinCode.
    /// </summary>
    [System.Serializable]
    public class pClass {
        /// <summary>
        /// Awake, Sends_p and pFunc touch elements 0 and 1, so every entry needs at least two
        /// objects.
        /// </summary>
        public GameObject[] obj;
    }
    public Transform tf;
    /// <summary>
    /// Click handlers copied by index onto mg_key's buttons in setBtnFunc, so this array must be at
    /// least as long as mg_key.GetInst.btnScript.
    /// </summary>
    public UIEventTrigger[] btnScript;
    /// <summary>
    /// Result of the last searchTarget* call; btn_0 and btn_4 read it right after the search.
    /// </summary>
    public p_ctr target;
    public bool buttonMoving;

    /// <summary>
    /// Ends the setBtn polling loop; it is set locally in setBtnFunc and on every client through
    /// Sendstop_sb.
    /// </summary>
    public bool btnCheck;
    /// <summary>
    /// Element 1 is turned on by Sends_1_1 and element 2 by Sends_2.
    /// </summary>
    public GameObject[] sObjList;
    
    /// <summary>
    /// Skill 0 projectiles spawned by bulletFunc_s_0; Sends_0_off finds them by UID and returns
    /// them to pool slot 40, without removing them from this list.
    /// </summary>
    public List<pb_4_0> qList = new List<pb_4_0>();
    /// <summary>
    /// Marks placed by Sends_0_hit; btn_1 uses the first active one as the dash target, and
    /// Sends_0_1_off removes entries from this list by UID.
    /// </summary>
    public List<pb_4_0_1> qpList = new List<pb_4_0_1>();
    /// <summary>
    /// Second list of the same skill 0 projectiles; Sendremove_s_0 searches and prunes it by UID.
    /// </summary>
    public List<pb_4_0> bulletList_s_0 = new List<pb_4_0>();
    public pClass[] pObj;
    /// <summary>
    /// Holds the running pFunc so Sends_p can stop it before starting a new one.
    /// </summary>
    IEnumerator pCoroutine;

    /// <summary>
    /// Enemies hit by skill 2's first stage, rebuilt by Delay_s_0 on the controlling client and
    /// read by btn_3's follow-up branch.
    /// </summary>
    public List<p_ctr> s2List = new List<p_ctr>();


    private void Awake()
    {
        // Cached once, because the search and button code read tf.position many times.
        tf = transform;

        // Both skin objects start hidden for every skin; Sends_p shows them only for the current
        // skinCode.
        for (int i = 0; i < pObj.GetLength(0); i++)
        {
            pObj[i].obj[0].SetActive(false);
            pObj[i].obj[1].SetActive(false);
        }
    }

    private void OnEnable()
    {
        // Unity stops coroutines when the object is disabled, so this restarts the polling on
        // every enable.
        StartCoroutine(setBtn());
    }

    /// <summary>
    /// Polls once a second, starting after the first wait, until btnCheck is true. Clients that
    /// lack control keep polling until the Sendstop_sb RPC arrives and sets the flag.
    /// </summary>
    IEnumerator setBtn()
    {
        while(!btnCheck)
        {
            yield return new WaitForSeconds(1f);


            setBtnFunc();
        }
    }

    void setBtnFunc()
    {
        // Only the controlling client binds its handlers to the shared key manager; other copies
        // of this character must not take over the local buttons.
        if (p_ctr.control)
        {
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++)
            {
                // Assigns the handler lists themselves, so the shared buttons then invoke this
                // component's btn_* methods.
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }

            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_4_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_4_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_4_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_4_3";

            mg_key.GetInst.barList[1].subSkillSprite.spriteName = "s_4_0_1";
            mg_key.GetInst.barList[2].subSkillSprite.spriteName = "s_4_1_1";
            mg_key.GetInst.barList[3].subSkillSprite.spriteName = "s_4_2_1";
            btnCheck = true;
            // Broadcast so every copy of this character sets btnCheck and stops polling, including
            // those that never pass the control check.
            photonView.RPC(nameof(Sendstop_sb), PhotonTargets.All);
        }
    }

    [PunRPC]void Sendstop_sb()
    {
        btnCheck = true;
    }

    /// <summary>
    /// Runs on the controlling client after each skill cast. It sends Send_bf through p_ctr's view
    /// with a value read from skill table 4's first entry, then broadcasts Sends_p to show the skin
    /// effect.
    /// </summary>
    public void psFunc()
    {
        float percent = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[0].value1[0]);
        p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 10, 2f, percent, PhotonNetwork.time, 8);
        photonView.RPC(nameof(Sends_p), PhotonTargets.All);
    }
    /// <summary>
    /// Shows both skin objects for 2 s. Stopping the previous pFunc first means a recast inside the
    /// window restarts the timer instead of letting an older timer hide the objects early.
    /// </summary>
    [PunRPC]void Sends_p()
    {
        pObj[p_ctr.skinCode].obj[0].SetActive(true);
        pObj[p_ctr.skinCode].obj[1].SetActive(true);

        if (pCoroutine != null)
        {
            StopCoroutine(pCoroutine);
        }
        pCoroutine = pFunc();
        StartCoroutine(pCoroutine);
    }
    
    /// <summary>
    /// Reads skinCode again after the wait, so a skin change in those 2 s would hide the new skin's
    /// objects, not the ones shown.
    /// </summary>
    IEnumerator pFunc()
    {
        yield return new WaitForSeconds(2f);

        pObj[p_ctr.skinCode].obj[0].SetActive(false);
        pObj[p_ctr.skinCode].obj[1].SetActive(false);
    }
    
    public void btn_0()
    {
        // When btnEnableCheck returns true the attack is refused outright, with no target search
        // and no cooldown.
        if(p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
        {
            return;
        }

        // A range of 2.3 that prefers Cp targets and falls back to other types. If stTemp is 0 or
        // this client lacks control, target keeps its previous value.
        searchTargetFunc_seq_cp(2.3f);
        if (target != null)
        {
            // The cooldown is the reciprocal of stat 8, for example a stat of 2.0 gives 0.5 s
            // until btnTime[0].
            float cool = 1f / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + cool;
            StartCoroutine(p_ctr.p_sta.coolView(0, cool));

            // Random.Range with ints excludes the upper bound, so this yields 0, 0.1, 0.2 or 0.3.
            // It travels in the RPC so all clients blend the same attack variant.
            float value2 = UnityEngine.Random.Range(0, 4) * 0.1f;

            photonView.RPC(nameof(Senda), PhotonTargets.All, target.view.viewID, value2, tf.position, target.tf.position);
        }
    }


    /// <summary>
    /// value is the target's view ID, value2 the animation blend, value3 the caster's position when
    /// it cast and value4 the target's position.
    /// </summary>
    [PunRPC]void Senda(int value, float value2, Vector3 value3, Vector3 value4)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 77);

        // Setting the destination to the cast position holds the caster in place while it attacks.
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value3);
        }

        // Uses the caster's own height so it turns only around the vertical axis.
        p_ctr.LooAtPosition(new Vector3(value4.x, p_ctr.tf.position.y, value4.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);

        p_ctr.anim.SetFloat("sub_2", value2);
        // Returns the animator to state 0 after 0.35 s, unless another action has changed the
        // state by then.
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));

        // Damage is applied by the controlling client only, so the hit is not applied once per
        // client.
        if (p_ctr.control)
        {
            StartCoroutine(Delaya(value));
        }
    }

    /// <summary>
    /// Waits 0.25 s to line the hit up with the swing, then looks the target up again by view ID,
    /// which gives null if it has gone in the meantime.
    /// </summary>
    IEnumerator Delaya(int value)
    {
        yield return new WaitForSeconds(0.25f);

        p_ctr temp = mg_g.GetInst.searchTarget(value);

        if (temp != null && temp != p_ctr)
        {
            // criCheck returns a multiplier that scales the damage and is also passed on to
            // func_Hit.
            float criDmgTemp = p_ctr.criCheck(p_ctr, temp);
            float temp2 = p_ctr.p_sta.cur_stat(2) * criDmgTemp;
            float temp5 = p_ctr.p_sta.cur_stat(10);
            float temp6 = temp.p_sta.cur_stat(4);
            float temp7 = temp.p_sta.cur_stat(18);

            // Example: stat 2 of 200 times crit 1, target stat 4 of 50, own stat 10 of 0, target
            // stat 18 of 20, gives 200 * 100/150 * 0.8 = 106.7. If own stat 10 equals the target's
            // stat 4 plus 100, the divisor is zero.
            float rs = temp2 * (100f / (temp6 - temp5 + 100f)) * ((100f - temp7) * 0.01f);

            int hitSound = 78;
            temp.p_sta.func_Hit(rs, p_ctr.view.viewID, hitSound, reason_type.na, true, criDmgTemp);

            // Tw and Nx objects still take the hit but give no return to the caster.
            if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
            {
                // rs times stat 12 percent: rs 100 with stat 12 at 10 sends 10 through Sendha.
                float haTemp = rs * p_ctr.p_sta.cur_stat(12) * 0.01f;

                //Sucking
                if (haTemp > 0)
                {
                    p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, haTemp);
                }
            }
        }
    }

    /// <summary>
    /// Resets to state 0 only if the animator still holds the state this action set, so a newer
    /// action's state is not overwritten.
    /// </summary>
    public IEnumerator animReseta(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);

        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    public void btn_1()
    {
        // The enabled sprite marks the follow-up stage: the first press disables it at once, so a
        // second press falls through to a normal cast.
        if(mg_key.GetInst.barList[1].subSkillSprite.enabled)
        {
            mg_key.GetInst.barList[1].subSkillSprite.enabled = false;

            p_ctr temp = null;
            // Takes the first active mark and broadcasts its removal; setting i to Count ends the
            // loop after that one.
            for (int i = 0; i < qpList.Count; i++)
            {
                if (temp == null)
                {
                    if (qpList[i] != null)
                    {
                        if (qpList[i].gameObject.GetActive())
                        {
                            temp = qpList[i].target;

                            photonView.RPC("Sends_0_1_off", PhotonTargets.All, qpList[i].UID);

                            i = qpList.Count;
                        }
                    }
                }
            }

            // Inactive or missing marks leave temp null, and then the follow-up sprite has been
            // used up with no dash.
            if (temp != null)
            {
                photonView.RPC("Sends_0_1", PhotonTargets.All, tf.position, temp.view.viewID);
            }
        }
        else
        {
            if (p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled))
            {
                return;
            }

            // The stored level is 1-based; level 0 gives -1, which means the skill is not learned,
            // so nothing is cast and no cooldown starts.
            int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;

            if(spLevelTemp >= 0)
            {
                // Table cooldown reduced by stat 7 percent: 10 s with stat 7 at 20 gives 10 * 0.8
                // = 8 s.
                float cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[1].cValue[spLevelTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + cool;
                StartCoroutine(p_ctr.p_sta.coolView(1, cool));

                // The random UID, from 1 to 999998, is created once here and sent to every client,
                // so all copies of the projectile share an ID for later hit and removal RPCs.
                photonView.RPC("Sends_0", PhotonTargets.All, tf.position, tf.forward, p_ctr.bulletPosition[0].position, UnityEngine.Random.Range(1, 999999));
            }
        }
    }

    /// <summary>
    /// value is the cast position, value2 the facing, value3 the muzzle position seen on the
    /// sender, and value4 the projectile UID.
    /// </summary>
    [PunRPC]void Sends_0(Vector3 value, Vector3 value2, Vector3 value3, int value4)
    {
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value);
        }

        p_ctr.LooAtPosition(value + value2);
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        StartCoroutine(animReseta(p_ctr, 10, 0.35f));

        // The projectile is spawned by a coroutine on every client, so each one has its own copy
        // keyed by value4.
        StartCoroutine(bulletFunc_s_0(value, value2, value3, value4));

        if (p_ctr.control)
        {
            psFunc();
        }
    }

    /// <summary>
    /// Plays the sound after 0.07 s and spawns after a further 0.15 s, so the projectile appears
    /// 0.22 s after the cast.
    /// </summary>
    IEnumerator bulletFunc_s_0(Vector3 value, Vector3 value2, Vector3 value3, int value4)
    {
        yield return new WaitForSeconds(0.07f);

        mg_g.GetInst.cpAudioPlay(p_ctr, 80);

        yield return new WaitForSeconds(0.15f);

        GameObject temp = mg_g.GetInst.sObjPool[40].poolTemp.NewItem(mg_g.GetInst.sObjList[40]);
        // Uses the muzzle position sent by the caster, not the local bullet transform, so all
        // clients start from the same point.
        temp.transform.position = value3;
        pb_4_0 scriptTemp = temp.GetComponent<pb_4_0>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_4 = this;
        scriptTemp.team = p_ctr.team;
        // The movement direction is the caster's forward vector at cast time.
        scriptTemp.dirPos = value2;
        qList.Add(scriptTemp);
        bulletList_s_0.Add(scriptTemp);
    }

    /// <summary>
    /// value is the view ID of the enemy hit and value2 the UID for the new mark; an unknown ID
    /// ends the call without spawning a mark.
    /// </summary>
    [PunRPC]public void Sends_0_hit(int value, int value2)
    {
        p_ctr temp = mg_g.GetInst.searchTarget(value);

        if (temp == null)
        {
            return;
        }

        GameObject temp2 = mg_g.GetInst.sObjPool[41].poolTemp.NewItem(mg_g.GetInst.sObjList[41]);
        temp2.transform.position = temp.tf.position;
        pb_4_0_1 scriptTemp = temp2.GetComponent<pb_4_0_1>();
        scriptTemp.UID = value2;
        scriptTemp.target = temp;
        // Adding to qpList makes this mark available to btn_1's follow-up dash.
        qpList.Add(scriptTemp);

        if (p_ctr.control)
        {
            // Only the owner's client gets the follow-up window, with a value of 3f passed to
            // subSkillOn.
            mg_g.GetInst.subSkillOn(1, 3f);
        }
    }

    /// <summary>
    /// Returns every active projectile whose UID matches to pool slot 40 at once; inactive entries
    /// are skipped.
    /// </summary>
    [PunRPC]public void Sends_0_off(int value)
    {
        for (int i = 0; i < qList.Count; i++)
        {
            if (qList[i] != null)
            {
                if (qList[i].gameObject.GetActive() && qList[i].UID == value)
                {
                    StartCoroutine(mg_g.GetInst.poolOff(qList[i].gameObject, 0f, 40));
                }
            }
        }
    }

    /// <summary>
    /// Returns the active marks with this UID to pool slot 41 and removes them from qpList.
    /// </summary>
    [PunRPC]public void Sends_0_1_off(int value)
    {
        for (int i = 0; i < qpList.Count; i++)
        {
            if (qpList[i] != null)
            {
                if (qpList[i].gameObject.GetActive() && qpList[i].UID == value)
                {
                    StartCoroutine(mg_g.GetInst.poolOff(qpList[i].gameObject, 0f, 41));
                    qpList.RemoveAt(i);
                }
            }
        }
    }

    /// <summary>
    /// Follow-up dash to a marked enemy. value is the caster's position on the sender and value2
    /// the target's view ID; if no target is found the call ends before any movement.
    /// </summary>
    [PunRPC]void Sends_0_1(Vector3 value, int value2)
    {
        p_ctr temp = mg_g.GetInst.searchTarget(value2);

        if (temp == null)
        {
            return;
        }

        mg_g.GetInst.cpAudioPlay(p_ctr, 82);

        // The NavMeshAgent is turned off before the position is set and before the physics
        // impulse, so it neither snaps the caster back nor fights the rigidbody.
        p_ctr.Navi.enabled = false;
        // Snapping to the sender's position makes each client start the dash from the same place.
        p_ctr.tf.position = value;

        GameObject go = mg_g.GetInst.sObjPool[42].poolTemp.NewItem(mg_g.GetInst.sObjList[42]);
        go.transform.position = value;
        StartCoroutine(mg_g.GetInst.poolOff(go, 1f, 42));

        p_ctr.LooAtPosition(new Vector3(temp.tf.position.x, p_ctr.tf.position.y, temp.tf.position.z));
        p_ctr.Navi.enabled = false;
        p_ctr.rigid.isKinematic = false;
        p_ctr.rigid.useGravity = true;
        p_ctr.rigid.velocity = Vector3.zero;
        // Both points are flattened to y = 0, so height differences do not add to the dash
        // distance.
        Vector3 V3Temp = new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z);
        Vector3 V3Temp2 = new Vector3(temp.tf.position.x, 0, temp.tf.position.z);
        // forward is a unit vector, so the impulse grows with distance: a 5-unit gap gives a
        // magnitude of 5 * 2.7 = 13.5.
        Vector3 V3Temp3 = p_ctr.tf.forward * (Vector3.Distance(V3Temp, V3Temp2) * 2.7f);
        p_ctr.rigid.AddForce(V3Temp3, ForceMode.Impulse);

        // Any pending ccEnd is stopped so an earlier timer cannot end this dash early; the new one
        // runs 0.4 s.
        if (p_ctr.p_cc.ccEndCoroutine != null)
        {
            StopCoroutine(p_ctr.p_cc.ccEndCoroutine);
        }
        p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd(1, 0.4f);
        StartCoroutine(p_ctr.p_cc.ccEndCoroutine);

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0_1");
        p_ctr.anim.SetInteger("state", 20);
        StartCoroutine(animResets_3(p_ctr, 20, 0.4f));
        // The hit check runs 0.38 s later, close to when the 0.4 s dash ends.
        StartCoroutine(Delay_s_0_1(temp));

        if (p_ctr.control)
        {
            psFunc();
        }
    }

    /// <summary>
    /// Only the controlling client applies the hit, and only if the target is still within 2.5
    /// units once the dash is over.
    /// </summary>
    IEnumerator Delay_s_0_1(p_ctr value)
    {
        yield return new WaitForSeconds(0.38f);

        if(p_ctr.control)
        {
                if (value != null && Vector3.Distance(p_ctr.tf.position, value.tf.position) < 2.5f)
                {
                    int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
                    if (spLevelTemp >= 0)
                    {
                        if (value != null)
                        {
                            if (value != p_ctr)
                            {
                                // Uses cur_stat_add(2) for the scaled part, unlike the cur_stat(2)
                                // of the basic attack.
                                float temp2 = p_ctr.p_sta.cur_stat_add(2);
                                float temp5 = p_ctr.p_sta.cur_stat(10);
                                float temp6 = value.p_sta.cur_stat(4);
                                float temp7 = value.p_sta.cur_stat(18);
                                // Gap between the target's tValue_0 and tValue_0_r, clamped so a
                                // negative gap adds nothing.
                                float clTemp = value.p_sta.tValue_0 - value.p_sta.tValue_0_r;

                                if (clTemp < 0)
                                {
                                    clTemp = 0;
                                }

                                float bsTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[5].value0[spLevelTemp]);
                                float asTemp = temp2 * mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[5].value1[spLevelTemp]);
                                // Percent of the gap, capped by value3: a gap of 300 at 10 percent
                                // gives 30, which a cap of 25 cuts to 25.
                                float csTemp = clTemp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[5].value2[spLevelTemp]) * 0.01f;
                                float maxTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[5].value3[spLevelTemp]);
                                if (csTemp > maxTemp)
                                {
                                    csTemp = maxTemp;
                                }

                                // Flat, scaled and gap parts are summed and then run through the
                                // same stat 4, stat 10 and stat 18 mitigation as the basic attack.
                                float rs = (bsTemp + asTemp + csTemp) * (100f / (temp6 - temp5 + 100f)) * ((100f - temp7) * 0.01f);

                                int hitSound = 83;
                                // The critical multiplier is fixed at 1, so this hit never crits.
                                value.p_sta.func_Hit(rs, p_ctr.view.viewID, hitSound, reason_type.na, true, 1f);
                            }
                        }
                    }
                }
        }
    }

    /// <summary>
    /// uid selects projectiles in bulletList_s_0, index is the pool slot they are returned to, and
    /// pos is where the pool 64 effect plays for 1 s.
    /// </summary>
    [PunRPC]void Sendremove_s_0(int uid, int index, Vector3 pos)
    {
        for (int i = 0; i < bulletList_s_0.Count; i++)
        {
            if (bulletList_s_0[i].UID == uid)
            {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_0[i].gameObject, 0f, index));
                bulletList_s_0.RemoveAt(i);
            }
        }

        GameObject go = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        go.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(go, 1f, 64));
    }

    public void btn_2()
    {
        // Follow-up stage of skill 1: it spends the sprite, then sends two Send_bf calls on the
        // caster with a duration from table entry 6 for the current level.
        if (mg_key.GetInst.barList[2].subSkillSprite.enabled)
        {
            mg_key.GetInst.barList[2].subSkillSprite.enabled = false;

            // If the skill is unlearned, the sprite is still disabled but nothing else happens.
            int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;

            if (spLevelTemp >= 0)
            {
                float timeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[6].value1[spLevelTemp]);
                p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 2, 4f, timeTemp, PhotonNetwork.time, 12);
                p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 3, 4f, timeTemp, PhotonNetwork.time, 13);

                photonView.RPC(nameof(Sends_1_1), PhotonTargets.All);
            }
        }
        else
        {
            // The press is refused only when btnEnableCheck returns true and the animator is not
            // in state 20, so it stays usable during skill 0's dash, which sets state 20.
            if (p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled) && p_ctr.anim.GetInteger("state") != 20)
            {
                return;
            }

            // Looks for the nearest ally Cp or Mo within 6 horizontal units, other than the
            // caster. The team must be non-zero, equal to the caster's, fully visible (alpha 1)
            // and active. No line-of-sight check is made.
            p_ctr target3 = null;
            float distanceTemp2 = float.PositiveInfinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i] != p_ctr)
                {
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive())
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team == p_ctr.team)
                            {
                                Vector3 tf_Temp = new Vector3(tf.position.x, 0, tf.position.z);
                                Vector3 target_Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                float distanceTemp = Vector3.Distance(tf_Temp, target_Temp);

                                if (distanceTemp <= 6f)
                                {
                                    if (distanceTemp < distanceTemp2)
                                    {
                                        distanceTemp2 = distanceTemp;
                                        target3 = mg_g.GetInst.pList[i];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;

            if (spLevelTemp >= 0)
            {
                if (target3 != null)
                {
                    // With an ally the cooldown is halved: 12 s with stat 7 at 0 gives 6 s;
                    // without one, Sends_1 gets view ID 0 and the full 12 s applies.
                    float cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[2].cValue[spLevelTemp]) * 0.5f * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
                    p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + cool;
                    StartCoroutine(p_ctr.p_sta.coolView(2, cool));

                    photonView.RPC("Sends_1", PhotonTargets.All, tf.position, target3.view.viewID);
                }
                else
                {
                    float cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[2].cValue[spLevelTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
                    p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + cool;
                    StartCoroutine(p_ctr.p_sta.coolView(2, cool));

                    photonView.RPC("Sends_1", PhotonTargets.All, tf.position, 0);
                }
            }
        }
    }

    /// <summary>
    /// value2 above 0 is an ally's view ID and triggers a dash to that ally; 0 takes the self-cast
    /// branch. An ally ID that cannot be found ends the call, and psFunc is skipped.
    /// </summary>
    [PunRPC]void Sends_1(Vector3 value, int value2)
    {
        if(value2 > 0)
        {
            p_ctr temp = mg_g.GetInst.searchTarget(value2);

            if (temp == null)
            {
                return;
            }

            mg_g.GetInst.cpAudioPlay(p_ctr, 84);

            p_ctr.Navi.enabled = false;
            p_ctr.tf.position = value;

            GameObject go = mg_g.GetInst.sObjPool[44].poolTemp.NewItem(mg_g.GetInst.sObjList[44]);
            go.transform.position = value;
            StartCoroutine(mg_g.GetInst.poolOff(go, 1f, 44));

            p_ctr.LooAtPosition(new Vector3(temp.tf.position.x, p_ctr.tf.position.y, temp.tf.position.z));
            p_ctr.Navi.enabled = false;
            p_ctr.rigid.isKinematic = false;
            p_ctr.rigid.useGravity = true;
            p_ctr.rigid.velocity = Vector3.zero;
            Vector3 V3Temp = new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z);
            Vector3 V3Temp2 = new Vector3(temp.tf.position.x, 0, temp.tf.position.z);
            // Same flattened impulse as skill 0's dash but with a factor of 4: a 3-unit gap gives
            // 12.
            Vector3 V3Temp3 = p_ctr.tf.forward * (Vector3.Distance(V3Temp, V3Temp2) * 4f);

            p_ctr.rigid.AddForce(V3Temp3, ForceMode.Impulse);

            if (p_ctr.p_cc.ccEndCoroutine != null)
            {
                StopCoroutine(p_ctr.p_cc.ccEndCoroutine);
            }
            // Restarted with 0.3 s, to match the 0.3 s animation reset.
            p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd(1, 0.3f);
            StartCoroutine(p_ctr.p_cc.ccEndCoroutine);

            p_ctr.animLock = false;
            p_ctr.anim.SetTime(0);
            p_ctr.anim.Play("skill_1");
            p_ctr.anim.SetInteger("state", 11);
            StartCoroutine(animResets_3(p_ctr, 11, 0.3f));
            StartCoroutine(Delay_s_1(temp));
        }
        else
        {
            mg_g.GetInst.cpAudioPlay(p_ctr, 90);

            // Self-cast: the pool 43 effect follows the caster's first hit position, and the
            // controlling client applies sd_onFunc right away.
            GameObject go = mg_g.GetInst.sObjPool[43].poolTemp.NewItem(mg_g.GetInst.sObjList[43]);
            go.transform.position = p_ctr.hitPosition[0].position;
            go.GetComponent<pb_4_1>().target = p_ctr.hitPosition[0];
            
            if(p_ctr.control)
            {
                int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
                if (spLevelTemp >= 0)
                {
                    float atk = p_ctr.p_sta.cur_stat(2);
                    float value0 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[2].value0[spLevelTemp]);
                    float value1 = atk * mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[2].value1[spLevelTemp]);


                    // Amount is value0 plus stat 2 times value1: 50 + 100 * 0.5 = 100, with a
                    // fresh random id and 2f.
                    p_ctr.sd_onFunc(UnityEngine.Random.Range(1, 999999), value0 + value1, 2f);
                }

                // The follow-up window opens even when the skill level is not positive.
                mg_g.GetInst.subSkillOn(2, 3f);
            }
        }
        if (p_ctr.control)
        {
            psFunc();
        }
    }

    /// <summary>
    /// After 0.28 s, near the end of the dash, it spawns effects on both the ally and the caster,
    /// and the controlling client gives both the same sd_onFunc amount.
    /// </summary>
    IEnumerator Delay_s_1(p_ctr value)
    {
        yield return new WaitForSeconds(0.28f);

        GameObject go = mg_g.GetInst.sObjPool[43].poolTemp.NewItem(mg_g.GetInst.sObjList[43]);
        go.transform.position = value.hitPosition[0].position;
        go.GetComponent<pb_4_1>().target = value.hitPosition[0];

        mg_g.GetInst.cpAudioPlay(p_ctr, 90);

        GameObject go2 = mg_g.GetInst.sObjPool[43].poolTemp.NewItem(mg_g.GetInst.sObjList[43]);
        go2.transform.position = p_ctr.hitPosition[0].position;
        go2.GetComponent<pb_4_1>().target = p_ctr.hitPosition[0];

        if (p_ctr.control)
        {
            int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
            if (spLevelTemp >= 0)
            {
                float atk = p_ctr.p_sta.cur_stat(2);
                float value0 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[2].value0[spLevelTemp]);
                float value1 = atk * mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[2].value1[spLevelTemp]);


                p_ctr.sd_onFunc(UnityEngine.Random.Range(1, 999999), value0 + value1, 2f);
                value.sd_onFunc(UnityEngine.Random.Range(1, 999999), value0 + value1, 2f);
                mg_g.GetInst.subSkillOn(2, 3f);
            }
        }
    }

    /// <summary>
    /// Remote half of skill 1's follow-up: it activates sObjList[1] on every client; the buffs were
    /// already sent from btn_2.
    /// </summary>
    [PunRPC]void Sends_1_1()
    {
        sObjList[1].SetActive(true);
        mg_g.GetInst.cpAudioPlay(p_ctr, 85);

        if (p_ctr.control)
        {
            psFunc();
        }
    }

    public void btn_3()
    {
        // Follow-up stage of skill 2: it acts on the enemies that Delay_s_0 stored in s2List.
        if (mg_key.GetInst.barList[3].subSkillSprite.enabled)
        {
            mg_key.GetInst.barList[3].subSkillSprite.enabled = false;

            int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;

            if (spLevelTemp >= 0)
            {
                float timeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[7].value1[spLevelTemp]);
                string value2 = string.Empty;
                for (int i = 0; i < s2List.Count; i++)
                {
                    if (s2List[i] != null)
                    {
                        // Send_dbf runs on each enemy's own view with the duration from table
                        // entry 7.
                        s2List[i].photonView.RPC("Send_dbf", PhotonTargets.All, 2, 4f, timeTemp, PhotonNetwork.time, 9);

                        string temp = value2;
                        // Adds "x,y,z/" for each enemy using the invariant culture, so the decimal
                        // point is always '.', and Sends_2_1 can split on ',' and parse it the
                        // same way on every client.
                        value2 = temp + s2List[i].hitPosition[0].position.x.ToString(CultureInfo.InvariantCulture) + "," + s2List[i].hitPosition[0].position.y.ToString(CultureInfo.InvariantCulture) + "," + s2List[i].hitPosition[0].position.z.ToString(CultureInfo.InvariantCulture) + "/";
                    }
                }

                photonView.RPC("Sends_2_1", PhotonTargets.All, tf.position, value2);
            }
        }
        else
        {
            if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
            {
                return;
            }

            int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;

            if(spLevelTemp >= 0)
            {
                float cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[3].cValue[spLevelTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + cool;
                StartCoroutine(p_ctr.p_sta.coolView(3, cool));

                photonView.RPC("Sends_2", PhotonTargets.All, tf.position);
            }
        }
    }

    /// <summary>
    /// Activates sObjList[2] and halts the caster at the sent position while skill_2 plays.
    /// </summary>
    [PunRPC]void Sends_2(Vector3 value)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 86);

        sObjList[2].SetActive(true);

        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value);
        }

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animReseta(p_ctr, 12, 0.35f));


        if (p_ctr.control)
        {
            // The area hit is computed only on the controlling client, 0.1 s into the cast.
            StartCoroutine(Delay_s_0());
        }

        if(p_ctr.control)
        {
            psFunc();
        }
    }

    /// <summary>
    /// Rebuilds s2List with every enemy Cp or Mo inside radius rValue, measured on the horizontal
    /// plane, that is visible, active and on a different non-zero team. Each one takes (value0 +
    /// scaled stat) through the usual mitigation, and any hit opens the follow-up window 0.4 s
    /// later.
    /// </summary>
    IEnumerator Delay_s_0()
    {
        yield return new WaitForSeconds(0.1f);

        int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;

        if (spLevelTemp >= 0)
        {
            // Cleared first, so the follow-up only reaches enemies from this cast.
            s2List.Clear();
            float temp_m = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[3].rValue[spLevelTemp]);
            float temp3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[3].value0[spLevelTemp]);
            float temp4 = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[3].value1[spLevelTemp]);
            float temp5 = p_ctr.p_sta.cur_stat(10);


            // Candidates are collected before any damage, so func_Hit side effects cannot change
            // pList while it is being iterated.
            List<p_ctr> p_ctrTemp = new List<p_ctr>();
            for (int i = 0; i < mg_g.GetInst.pList.Count;i++)
            {
                if(mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive())
                        {
                            if (mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                float targetDis = Vector3.Distance(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z));
                                if (targetDis <= temp_m)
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
                float temp6 = p_ctrTemp[i].p_sta.cur_stat(4);
                float temp7 = p_ctrTemp[i].p_sta.cur_stat(18);

                float rs = (temp3 + temp4) * (100f / (temp6 - temp5 + 100f)) * ((100f - temp7) * 0.01f);

                // A hit sound of -1 is passed for this area hit, in place of the sound ids the
                // other hits use.
                int hitSound = -1;
                p_ctrTemp[i].p_sta.func_Hit(rs, p_ctr.view.viewID, hitSound, reason_type.na, true, 1f);
                s2List.Add(p_ctrTemp[i]);
            }

            yield return new WaitForSeconds(0.4f);
            if (s2List.Count > 0)
            {
                mg_g.GetInst.subSkillOn(3, 4f);
            }
        }
    }

    /// <summary>
    /// value2 holds "x,y,z/" groups from btn_3; each group gets a pool 45 effect that lasts 0.5 s.
    /// </summary>
    [PunRPC]void Sends_2_1(Vector3 value, string value2)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 87);

        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value);
        }

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_2_1");
        p_ctr.anim.SetInteger("state", 22);
        StartCoroutine(animReseta(p_ctr, 22, 0.25f));

        // The trailing '/' leaves an empty last element, which the loop bound of Length - 1 skips:
        // "1,2,3/4,5,6/" gives three parts and two effects, and an empty string gives none.
        string[] sT = Regex.Split(value2, @"/");
        for (int i = 0; i < sT.GetLength(0) - 1; i++)
        {
            string[] sT2 = Regex.Split(sT[i], ",");
            {
                Vector3 posTemp = new Vector3(System.Convert.ToSingle(sT2[0], CultureInfo.InvariantCulture), System.Convert.ToSingle(sT2[1], CultureInfo.InvariantCulture), System.Convert.ToSingle(sT2[2], CultureInfo.InvariantCulture));

                GameObject go = mg_g.GetInst.sObjPool[45].poolTemp.NewItem(mg_g.GetInst.sObjList[45]);
                go.transform.position = posTemp;
                StartCoroutine(mg_g.GetInst.poolOff(go, 0.5f, 45));
            }
        }

        if (p_ctr.control)
        {
            psFunc();
        }
    }

    /// <summary>
    /// After the wait, if value's animator still holds state, it unlocks and restarts p_ctr's
    /// animator, choosing run (state 1) when value is controlled and the joystick is pressed and
    /// idle (state 0) otherwise. If the state is already 0 or 1, it only clears animLock.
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

        int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;

        if(spLevelTemp >= 0)
        {
            // Searches for Cp enemies only, within the skill's range for the current level; if
            // none is found, nothing is cast and no cooldown starts.
            searchTargetFuncs_cp(mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[4].rValue[spLevelTemp]));

            if (target != null)
            {
                float cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[4].cValue[spLevelTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + cool;
                StartCoroutine(p_ctr.p_sta.coolView(4, cool));

                // Sends the cast position, the target's view ID, the network time plus 10 and a
                // random id.
                photonView.RPC("Sends_3", PhotonTargets.All, tf.position, target.view.viewID, PhotonNetwork.time + 10, UnityEngine.Random.Range(1, 999999));
            }
        }
    }

    [PunRPC]void Sends_3(Vector3 pos, int value, double value2, int value3)
    {
        p_ctr temp = mg_g.GetInst.searchTarget(value);

        if (temp == null)
        {
            return;
        }

        // The sound is played at the target rather than at the caster.
        mg_g.GetInst.cpAudioPlay(temp, 88);

        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(pos);
        }

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        StartCoroutine(animReseta(p_ctr, 13, 0.4f));

        p_ctr.LooAtPosition(new Vector3(temp.tf.position.x, p_ctr.tf.position.y, temp.tf.position.z));

        // The pb_4_3 effect is placed on the target's first hit position and given the caster's
        // team, the caster and this component as owners, and the target.
        GameObject go = mg_g.GetInst.sObjPool[46].poolTemp.NewItem(mg_g.GetInst.sObjList[46]);
        go.transform.position = temp.hitPosition[0].position;
        pb_4_3 scriptTemp = go.GetComponent<pb_4_3>();
        scriptTemp.team = p_ctr.team;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_4 = this;
        scriptTemp.target = temp;

        // Probes forward from the target's flattened position in 0.1 steps, at most 60 times (6
        // units), with a 0.6 radius sphere. At the first Wall it backs off one step and stops.
        // Example: a wall found at the 21st probe (2.0 units) leaves 1.9, giving a push of 1.9 *
        // 1.45 = 2.755; no wall at all gives 6.0 * 1.45 = 8.7.
        if (p_ctr.control)
        {
            float dashTemp = 0;
            for (int i = 0; i < 60; i++)
            {
                Vector3 posTemp = new Vector3(temp.tf.position.x, 0, temp.tf.position.z) + p_ctr.tf.forward * dashTemp;
                Collider[] cols = Physics.OverlapSphere(posTemp, 0.6f);
                bool boolTemp = false;

                for (int j = 0; j < cols.GetLength(0); j++)
                {
                    if (cols[j] != null)
                    {
                        if (cols[j].CompareTag("Wall"))
                        {
                            boolTemp = true;
                            j = cols.GetLength(0);
                        }
                    }
                }

                if (!boolTemp)
                {
                    dashTemp += 0.1f;
                }
                else
                {
                    dashTemp -= 0.1f;
                    i = 60;
                }
            }

            StartCoroutine(Delay_s_3(temp, p_ctr.tf.forward * dashTemp * 1.45f));
        }

        if (p_ctr.control)
        {
            psFunc();
        }
    }

    /// <summary>
    /// After 0.3 s it damages the target with the usual mitigation and then calls ccFunc with type
    /// 3 and an array of 1 followed by the push vector's x and z.
    /// </summary>
    IEnumerator Delay_s_3(p_ctr value, Vector3 value2)
    {
        yield return new WaitForSeconds(0.3f);

        int spLevelTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;

        if (spLevelTemp >= 0)
        {
            float temp3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[4].value0[spLevelTemp]);
            float temp4 = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[4].value1[spLevelTemp]);
            float temp5 = p_ctr.p_sta.cur_stat(10);
            float temp6 = value.p_sta.cur_stat(4);
            float temp7 = value.p_sta.cur_stat(18);

            float rs = (temp3 + temp4) * (100f / (temp6 - temp5 + 100f)) * ((100f - temp7) * 0.01f);

            int hitSound = 30;
            value.p_sta.func_Hit(rs, p_ctr.view.viewID, hitSound, reason_type.na, true, 1f);

            float[] cTemp = new float[3];

            cTemp[0] = 1f;
            cTemp[1] = value2.x;
            cTemp[2] = value2.z;

            value.p_cc.ccFunc(3, cTemp, value, p_ctr);
        }
    }

    /// <summary>
    /// Behaves like animReseta; used by the dash skills with their own timings.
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
    /// Moves this transform to the sent position on every client that receives it.
    /// </summary>
    [PunRPC]void Sendinfo(Vector3 value)
    {
        tf.position = value;
    }

    /// <summary>
    /// Picks the nearest visible, active enemy of any object type within range on the horizontal
    /// plane. The ray starts at height 0, and a candidate counts only if the ray hits something
    /// first that is not tagged Wall; a ray that hits nothing rejects it. If stTemp is 0 or this
    /// client lacks control, target keeps its old value.
    /// </summary>
    void searchTargetFunc_near(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }

        if (p_ctr.control)
        {
            p_ctr target2 = null;
            float distanceTemp2 = float.PositiveInfinity;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive())
                    {
                        if (mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                        {
                            Vector3 tf_Temp = new Vector3(tf.position.x, 0, tf.position.z);
                            Vector3 target_Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                            float distanceTemp = Vector3.Distance(tf_Temp, target_Temp);

                            if (distanceTemp <= value)
                            {
                                if (distanceTemp < distanceTemp2)
                                {
                                    RaycastHit checkHit;
                                    if (Physics.Raycast(tf_Temp, target_Temp - tf_Temp, out checkHit, value))
                                    {
                                        if (!checkHit.collider.CompareTag("Wall"))
                                        {
                                            distanceTemp2 = distanceTemp;
                                            target2 = mg_g.GetInst.pList[i];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            target = target2;
        }
    }

    /// <summary>
    /// Same search as searchTargetFunc_near but limited to Cp; Mo objects are searched only when no
    /// Cp qualifies, so a far Cp wins over a near Mo.
    /// </summary>
    void searchTargetFunc_cp_mo(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }

        if (p_ctr.control)
        {
            p_ctr target2 = null;
            float distanceTemp2 = float.PositiveInfinity;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive())
                        {
                            if (mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                Vector3 tf_Temp = new Vector3(tf.position.x, 0, tf.position.z);
                                Vector3 target_Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                float distanceTemp = Vector3.Distance(tf_Temp, target_Temp);

                                if (distanceTemp <= value)
                                {
                                    if (distanceTemp < distanceTemp2)
                                    {
                                        RaycastHit checkHit;
                                        if (Physics.Raycast(tf_Temp, target_Temp - tf_Temp, out checkHit, value))
                                        {
                                            if (!checkHit.collider.CompareTag("Wall"))
                                            {
                                                distanceTemp2 = distanceTemp;
                                                target2 = mg_g.GetInst.pList[i];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // distanceTemp2 is still infinity here, so the nearest Mo that qualifies is chosen.
            if (target2 == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive())
                            {
                                if (mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                                {
                                    Vector3 tf_Temp = new Vector3(tf.position.x, 0, tf.position.z);
                                    Vector3 target_Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                    float distanceTemp = Vector3.Distance(tf_Temp, target_Temp);

                                    if (distanceTemp <= value)
                                    {
                                        if (distanceTemp < distanceTemp2)
                                        {
                                            RaycastHit checkHit;
                                            if (Physics.Raycast(tf_Temp, target_Temp - tf_Temp, out checkHit, value))
                                            {
                                                if (!checkHit.collider.CompareTag("Wall"))
                                                {
                                                    distanceTemp2 = distanceTemp;
                                                    target2 = mg_g.GetInst.pList[i];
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
            target = target2;
        }
    }

    /// <summary>
    /// Cp first, and if none qualifies, the nearest target of any other type; btn_0 uses this with
    /// a range of 2.3.
    /// </summary>
    void searchTargetFunc_seq_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }

        if (p_ctr.control)
        {
            p_ctr target2 = null;
            float distanceTemp2 = float.PositiveInfinity;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive())
                        {
                            if (mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                Vector3 tf_Temp = new Vector3(tf.position.x, 0, tf.position.z);
                                Vector3 target_Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                float distanceTemp = Vector3.Distance(tf_Temp, target_Temp);

                                if (distanceTemp <= value)
                                {
                                    if (distanceTemp < distanceTemp2)
                                    {
                                        RaycastHit checkHit;
                                        if (Physics.Raycast(tf_Temp, target_Temp - tf_Temp, out checkHit, value))
                                        {
                                            if (!checkHit.collider.CompareTag("Wall"))
                                            {
                                                distanceTemp2 = distanceTemp;
                                                target2 = mg_g.GetInst.pList[i];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // The fallback takes every type except Cp, with the same visibility, team and
            // line-of-sight rules.
            if (target2 == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType != objectType.Cp)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive())
                            {
                                if (mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                                {
                                    Vector3 tf_Temp = new Vector3(tf.position.x, 0, tf.position.z);
                                    Vector3 target_Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                    float distanceTemp = Vector3.Distance(tf_Temp, target_Temp);

                                    if (distanceTemp <= value)
                                    {
                                        if (distanceTemp < distanceTemp2)
                                        {
                                            RaycastHit checkHit;
                                            if (Physics.Raycast(tf_Temp, target_Temp - tf_Temp, out checkHit, value))
                                            {
                                                if (!checkHit.collider.CompareTag("Wall"))
                                                {
                                                    distanceTemp2 = distanceTemp;
                                                    target2 = mg_g.GetInst.pList[i];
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
            target = target2;
        }
    }

    /// <summary>
    /// Cp-only search with no fallback, used by btn_4; when nothing qualifies target becomes null,
    /// which cancels the cast.
    /// </summary>
    void searchTargetFuncs_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }

        if (p_ctr.control)
        {
            p_ctr target2 = null;
            float distanceTemp2 = float.PositiveInfinity;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive())
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                        {
                            if (mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                Vector3 tf_Temp = new Vector3(tf.position.x, 0, tf.position.z);
                                Vector3 target_Temp = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                float distanceTemp = Vector3.Distance(tf_Temp, target_Temp);

                                if (distanceTemp <= value)
                                {
                                    if (distanceTemp < distanceTemp2)
                                    {
                                        RaycastHit checkHit;
                                        if (Physics.Raycast(tf_Temp, target_Temp - tf_Temp, out checkHit, value))
                                        {
                                            if (!checkHit.collider.CompareTag("Wall"))
                                            {
                                                distanceTemp2 = distanceTemp;
                                                target2 = mg_g.GetInst.pList[i];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            target = target2;
        }
    }
}
