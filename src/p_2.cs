/*
 * Runs one character's attack, its four skills and a passive stack effect in a Photon match, where
 * every action is split between the controlling client and all clients. On the controlling client
 * (p_ctr.control) each btn_ method checks the button, picks a target, sets the cooldown and
 * broadcasts an RPC. Every client's RPC then plays audio and animation, but only the controlling
 * client starts the delayed coroutine that computes damage and calls func_Hit. Hits on Cp or Mo
 * targets add stacks to a ps_2_p marker kept in psList and found by a shared UID. Reaching five or
 * more stacks on a Cp applies a timed entry to stat 2 through Sends_p and removes it through
 * Sendoffs_p, turning the psObj visuals on and off. setBtn polls until the controlling client has
 * wired the shared mg_key buttons, then marks btnCheck on all clients.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class p_2 : Photon.MonoBehaviour
{
    /// <summary>
    /// Character this component acts for; its control flag decides which client wires buttons, runs
    /// target searches, computes damage and runs expiry timers.
    /// </summary>
    public p_ctr p_ctr;
    /// <summary>
    /// Cached in Awake and used for every position, facing and distance check in this class.
    /// </summary>
    public Transform tf;
    /// <summary>
    /// Handlers are copied by index onto mg_key's buttons, so this array needs at least as many
    /// entries as mg_key.GetInst.btnScript.
    /// </summary>
    public UIEventTrigger[] btnScript;
    /// <summary>
    /// Written only by the searchTarget functions on the controlling client and read by btn_0,
    /// btn_2 and btn_4 straight after the search; null means nothing qualified.
    /// </summary>
    public p_ctr target;
    public bool buttonMoving;
    /// <summary>
    /// Becomes true once the shared buttons are wired; it ends the setBtn loop, and Sendstop_sb
    /// sets it on every other client too.
    /// </summary>
    public bool btnCheck;
    /// <summary>
    /// Element 0 is switched on by Sends_0 each time skill 0 starts.
    /// </summary>
    public GameObject[] sObjList;
    /// <summary>
    /// Indexed by p_ctr.skinCode in psFunc; both objects of every entry are toggled together, and
    /// obj[0] being active is read as "the stat 2 entry is running".
    /// </summary>
    public psClass[] psObj;
    /// <summary>
    /// Handle of the pending offs_p timer, kept so that a refreshed entry stops the old timer
    /// instead of leaving two running.
    /// </summary>
    System.Collections.IEnumerator crt_offs_p;

    /// <summary>
    /// Serializable so the arrays can be filled in the Inspector; each obj array needs at least two
    /// elements because indices 0 and 1 are used directly.
    /// </summary>
    [System.Serializable]
    public class psClass
    {
        public GameObject[] obj;
    }

    /// <summary>
    /// Markers this character has created; entries stay in the list after being pooled off, so
    /// every lookup skips null and inactive ones.
    /// </summary>
    public List<ps_2_p> psList = new List<ps_2_p>();

    /// <summary>
    /// Hides both visuals of every skin entry so they start off until Sends_p switches them on.
    /// </summary>
    void Awake()
    {
        tf = transform;
        for(int i = 0; i < psObj.GetLength(0); i++)
        {
            psObj[i].obj[0].SetActive(false);
            psObj[i].obj[1].SetActive(false);
        }
    }

    /// <summary>
    /// Restarts polling on each enable; when btnCheck is already true the coroutine exits without
    /// waiting.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(setBtn());
    }
    /// <summary>
    /// Waits before each attempt, so the earliest wiring happens one second after enable. On
    /// clients that don't control the character the loop keeps running until Sendstop_sb arrives.
    /// </summary>
    System.Collections.IEnumerator setBtn()
    {
        while(!btnCheck)
        {
            yield return new WaitForSeconds(1f);
            setBtnFunc();
        }
    }
    /// <summary>
    /// Does nothing unless this client controls the character, so the shared mg_key bar is only
    /// bound to the local player's skills.
    /// </summary>
    void setBtnFunc()
    {
        if(p_ctr.control)
        {
            // Loops over mg_key's own button count and copies each onClick from the matching index
            // of btnScript.
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++)
            {
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }
            // Gives the five bar slots this character's skill sprite names, replacing whatever
            // another character left there.
            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_2_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_2_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_2_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_2_3";
            btnCheck = true;
            // Broadcasts so the copies of this character on other clients also stop polling.
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }
    /// <summary>
    /// Receiver of the broadcast from setBtnFunc.
    /// </summary>
    [PunRPC]
    void Sendstop_sb()
    {
        btnCheck = true;
    }
    //Stat_skill_passive
    public void psFunc(p_ctr value)
    {
        // Called on the controlling client after a hit lands. It returns early if mg_g has no
        // p_ctr or the target is neither Cp nor Mo. If an active marker already tracks the target
        // it broadcasts an update with one more stack, otherwise a new marker with one stack and a
        // fresh UID. The expiry sent is network time plus 5 seconds, so every client gets the same
        // deadline.
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }
        if (value.objectType != objectType.Cp && value.objectType != objectType.Mo)
        {
            return;
        }
        bool check = false;
        for (int i = 0; i < psList.Count; i++)
        {
            // Markers that have been pooled off stay in psList, so only active ones count as
            // tracking the target.
            if (psList[i] != null && psList[i].gameObject.GetActive())
            {
                if (psList[i].target == value)
                {
                    check = true;
                    // A marker at 4 stacks goes to 5 here, which on a Cp makes Sendps_update spawn
                    // the effect and apply the stat 2 entry.
                    int stackTemp = psList[i].stackValue + 1;
                    // While the skin's obj[0] is active, hits on a Cp send 6 instead. That value
                    // is still at least 5, so the entry is refreshed, but it is not exactly 5, so
                    // the burst effect isn't spawned again.
                    if (value.objectType == objectType.Cp && psObj[p_ctr.skinCode].obj[0].GetActive())
                    {
                        stackTemp = 6;
                    }
                    photonView.RPC("Sendps_update", PhotonTargets.All, value.view.viewID, stackTemp, PhotonNetwork.time + 5, psList[i].UID);
                    // Setting i to Count ends the loop, so only the first matching marker is
                    // updated.
                    i = psList.Count;
                }
            }
        }
        if (!check)
        {
            int stackTemp = 1;
            if (value.objectType == objectType.Cp && psObj[p_ctr.skinCode].obj[0].GetActive())
            {
                stackTemp = 6;
            }
            // Random.Range with int bounds excludes the upper bound, giving a UID from 1 to
            // 999998. The UID is chosen once here and sent, so all clients tag the same marker.
            photonView.RPC("Sendps_new", PhotonTargets.All, value.view.viewID, stackTemp, PhotonNetwork.time + 5, Random.Range(1, 999999));
        }
    }
    /// <summary>
    /// Runs on every client. It resolves the target from its view ID, takes a marker from pool 20,
    /// parents it to the target so it follows, and records UID, stacks, expiry, target and owner.
    /// If the target can't be found on a client, no marker exists there, and later updates with
    /// that UID find nothing.
    /// </summary>
    [PunRPC]
    public void Sendps_new(int value, int value2, double value3, int value4)
    {
        p_ctr target = mg_g.GetInst.searchTarget(value);
        if (target != null)
        {
            GameObject objc = mg_g.GetInst.sObjPool[20].poolTemp.NewItem(mg_g.GetInst.sObjList[20]);
            objc.transform.parent = target.transform;
            // The height is the world y of the target's first hitPosition plus 0.5, applied as a
            // local offset under the target.
            objc.transform.localPosition = new Vector3(0, target.hitPosition[0].position.y + 0.5f, 0);
            ps_2_p object_0 = objc.GetComponent<ps_2_p>();
            object_0.UID = value4;
            object_0.setStack(value2, value3, 0.8f);
            object_0.target = target;
            object_0.owner = p_ctr;
            object_0.owner_p_2 = this;
            object_0.hitFunc_on();
            psList.Add(object_0);
        }
    }
    /// <summary>
    /// Finds markers by UID rather than by target, so every client updates the same marker even if
    /// targets resolve differently. The loop keeps going after a match.
    /// </summary>
    [PunRPC]
    public void Sendps_update(int value, int value2, double value3, int value4)
    {
        for (int i = 0; i < psList.Count; i++)
        {
            if (psList[i] != null && psList[i].UID == value4)
            {
                psList[i].setStack(value2, value3, 0.8f);
                // Only Cp targets at 5 or more stacks trigger the stat 2 entry; Mo targets just
                // accumulate stacks.
                if (psList[i].target.objectType == objectType.Cp && value2 >= 5)
                {
                    if (value2 == 5)
                    {
                        // Pooled effect 21 appears at this character's position and goes back to
                        // the pool after 0.5 seconds.
                        GameObject objT = mg_g.GetInst.sObjPool[21].poolTemp.NewItem(mg_g.GetInst.sObjList[21]);
                        objT.transform.position = tf.position;
                        StartCoroutine(mg_g.GetInst.poolOff(objT, 0.5f, 21));
                    }
                    // Only the controlling client computes the entry values and sends Sends_p; the
                    // others already receive it through that RPC.
                    if (p_ctr.control)
                    {
                        // The duration is temp_a and the value is temp_b plus temp_c scaled by
                        // cLvFunc. For example, value4 4, value5 10, value6 2 and cLvFunc 3 send
                        // an entry of 16 lasting 4 seconds.
                        float temp_a = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[0].value4[0]);
                        float temp_b = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[0].value5[0]);
                        float temp_c = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[0].value6[0]) * System.Convert.ToSingle(p_ctr.p_sta.cLvFunc());
                        photonView.RPC("Sends_p", PhotonTargets.All, 7, temp_a, temp_b + temp_c, PhotonNetwork.time);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Sends every active marker with the given UID back to pool 20 at once. The entry stays in
    /// psList but is inactive, so psFunc and Delaya_s_3 no longer see it.
    /// </summary>
    [PunRPC]
    public void Sendps_off(int value)
    {
        for (int i = 0; i < psList.Count; i++)
        {
            if (psList[i] != null && psList[i].gameObject.GetActive() && psList[i].UID == value)
            {
                StartCoroutine(mg_g.GetInst.poolOff(psList[i].gameObject, 0f, 20));
            }
        }
    }
    //Skill
    [PunRPC]
    void Sends_p(int value, float value2, float value3, double value4)
    {
        // statInfo[2] keeps three parallel lists, incCode, incValue and incTime, that share one
        // index per entry. An unexpired entry with the same code is overwritten in place;
        // otherwise a new one is appended. cur_stat(2) is called after each change. The expiry is
        // the sender's network time plus the duration, so all clients agree on it.
        bool check = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[2].incCode.Count; i++)
        {
            // Entries with the same code that have already expired don't count as a match, so a
            // new one is appended next to them; Sendoffs_p later removes every entry with that
            // code.
            if (p_ctr.p_sta.statInfo[2].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[2].incTime[i])
            {
                check = true;
                // The value is stored through mg_b.GetInst.e rather than as the raw float.
                p_ctr.p_sta.statInfo[2].incValue[i] = mg_b.GetInst.e(value3);
                p_ctr.p_sta.statInfo[2].incTime[i] = value4 + value2;
                p_ctr.p_sta.cur_stat(2);
                if (p_ctr.control)
                {
                    if (crt_offs_p != null)
                    {
                        StopCoroutine(crt_offs_p);
                    }
                    // Restarting the timer on refresh makes the removal happen one full duration
                    // after the latest application rather than the first.
                    crt_offs_p = offs_p(value, value2);
                    StartCoroutine(crt_offs_p);
                }
            }
        }
        if (!check)
        {
            p_ctr.p_sta.statInfo[2].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[2].incCode.Add(value);
            p_ctr.p_sta.statInfo[2].incTime.Add(value4 + value2);
            p_ctr.p_sta.cur_stat(2);
            if (p_ctr.control)
            {
                if (crt_offs_p != null)
                {
                    StopCoroutine(crt_offs_p);
                }
                crt_offs_p = offs_p(value, value2);
                StartCoroutine(crt_offs_p);
            }
            // The sound plays only on a fresh application, not on a refresh.
            mg_g.GetInst.cpAudioPlay(p_ctr, 42);
        }
        // Turning these on is what makes psFunc send 6 stacks for later hits on a Cp.
        for (int i = 0; i < psObj.GetLength(0); i++)
        {
            psObj[i].obj[0].SetActive(true);
            psObj[i].obj[1].SetActive(true);
        }
    }
    /// <summary>
    /// Waits on the local clock, then broadcasts removal of every entry with this code to all
    /// clients.
    /// </summary>
    public System.Collections.IEnumerator offs_p(int value, float time)
    {
        yield return new WaitForSeconds(time);
        photonView.RPC("Sendoffs_p", PhotonTargets.All, value);
    }
    /// <summary>
    /// Removes all entries with the given code.
    /// </summary>
    [PunRPC]
    void Sendoffs_p(int value)
    {
        // Iterating backwards keeps indices valid while RemoveAt shifts later elements, and
        // removing from all three lists at one index keeps them aligned.
        for (int i = p_ctr.p_sta.statInfo[2].incCode.Count - 1; i >= 0; i--)
        {
            if (p_ctr.p_sta.statInfo[2].incCode[i] == value)
            {
                p_ctr.p_sta.statInfo[2].incCode.RemoveAt(i);
                p_ctr.p_sta.statInfo[2].incValue.RemoveAt(i);
                p_ctr.p_sta.statInfo[2].incTime.RemoveAt(i);
            }
        }
        p_ctr.p_sta.cur_stat(2);
        // Hiding the visuals also ends the 6-stack shortcut in psFunc.
        for (int i = 0; i < psObj.GetLength(0); i++)
        {
            psObj[i].obj[0].SetActive(false);
            psObj[i].obj[1].SetActive(false);
        }
    }
    //a
    public void btn_0()
    {
        // Basic attack. btnEnableCheck returning true blocks the press. The target search uses
        // range 2.3 and prefers Cp. With no target, no cooldown is spent. The cooldown is 1
        // divided by cur_stat(8): a stat of 1.25 gives 0.8 seconds, stored as a network time in
        // btnTime[0].
        if (p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
        {
            return;
        }

        searchTargetFunc_seq_cp(2.3f);
        if (target != null)
        {
            float delayTemp = 1f / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + delayTemp;
            StartCoroutine(p_ctr.p_sta.coolView(0, delayTemp));
            float tempAnimValue = 0f;
            // Alternates the animator float between 0.1 and 0, so consecutive attacks use
            // different values of sub_2.
            if(p_ctr.anim.GetFloat("sub_2") == 0)
            {
                tempAnimValue = 0.1f;
            }
            else
            {
                tempAnimValue = 0f;
            }
            // Sends the attacker's position as well, so every client moves the agent to the same
            // spot.
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, tempAnimValue, tf.position, target.tf.position);
        }
    }
    /// <summary>
    /// Runs on every client. It sets the nav destination to the attacker's sent position, faces the
    /// target on the horizontal plane, and plays the attack with animLock off, so movement may
    /// interrupt it. animReseta returns the state to 0 after 0.35 seconds if nothing replaced it.
    /// </summary>
    [PunRPC]
    void Senda(int value, float value2, Vector3 value3, Vector3 value4)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 3);

        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value3);
        }
        p_ctr.LooAtPosition(new Vector3(value4.x, p_ctr.tf.position.y, value4.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));
        if (p_ctr.control)
        {
            StartCoroutine(Delaya(value));
        }
    }
    /// <summary>
    /// The hit lands 0.25 seconds after the animation starts. The target is resolved again from its
    /// view ID, so one that disappeared in between is skipped, as is the attacker itself.
    /// </summary>
    System.Collections.IEnumerator Delaya(int value)
    {
        yield return new WaitForSeconds(0.25f);

        p_ctr temp = mg_g.GetInst.searchTarget(value);
        if(temp != null && temp != p_ctr)
        {
            float criDmgTemp = p_ctr.criCheck(p_ctr, temp);
            float temp2 = p_ctr.p_sta.cur_stat(2) * criDmgTemp;
            float temp5 = p_ctr.p_sta.cur_stat(10);
            float temp6 = temp.p_sta.cur_stat(4);
            float temp7 = temp.p_sta.cur_stat(18);
            // The damage is stat 2 times the crit multiplier, times 100/(target stat 4 minus own
            // stat 10 plus 100), times (100 minus target stat 18)/100. For example, 100 × 1 ×
            // 100/150 × 0.8 ≈ 53.3.
            float rs = temp2 * (100f / (temp6 - temp5 + 100f)) * ((100f - temp7) * 0.01f);
            temp.p_sta.func_Hit(rs, p_ctr.view.viewID, 34, reason_type.na, true, criDmgTemp);
            // Tw and Nx targets never produce a Sendha. For others the amount is the damage times
            // own stat 12 percent: 53.3 with stat 12 at 10 gives about 5.3, and nothing is sent if
            // that is zero or below.
            if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
            {
                float haTemp = rs * p_ctr.p_sta.cur_stat(12) * 0.01f;
                if (haTemp > 0)
                {
                    p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, haTemp);
                }
            }
            // Adds or refreshes the passive marker on the struck target.
            psFunc(temp);
        }
    }
    /// <summary>
    /// Resets the animator state to 0 only if it still holds the given state, so a newer action
    /// that already changed it isn't overwritten.
    /// </summary>
    public System.Collections.IEnumerator animReseta(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }
    //s0
    public void btn_1()
    {
        // Skill 0. The level comes from spValue[0] minus 1 and is used as an index, so level 0
        // gives -1 and the press does nothing, with no cooldown. The cooldown is cValue[level] ×
        // (1 − stat 7 / 100): 10 seconds with stat 7 at 20 becomes 8. No target is needed.
        if (p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled))
        {
            return;
        }

        int sl_temp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
        if (sl_temp >= 0)
        {
            float delayTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[1].cValue[sl_temp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + delayTemp;
            StartCoroutine(p_ctr.p_sta.coolView(1, delayTemp));
            photonView.RPC("Sends_0", PhotonTargets.All, tf.position);
        }
    }
    [PunRPC]
    void Sends_0(Vector3 value)
    {
        // The object is only switched on here; nothing in this class switches it off.
        sObjList[0].SetActive(true);
        // animLock stays on until animResets_2 runs 1.05 seconds later.
        p_ctr.animLock = true;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        StartCoroutine(animResets_2(p_ctr, 10, 1.05f));
        // Started on every client so all of them play the sound; the damage part inside is limited
        // to the controlling client.
        StartCoroutine(Delay_s_0());
    }
    /// <summary>
    /// After 0.8 seconds this hits a ring around the character. Enemies farther than half of rValue
    /// and within rValue take full damage and gain a passive stack. Enemies within the inner half
    /// take damage scaled by value4 percent and gain no stack. With rValue 6, a target at 4 is in
    /// the ring and one at 2 is inside.
    /// </summary>
    System.Collections.IEnumerator Delay_s_0()
    {
        yield return new WaitForSeconds(0.8f);
        mg_g.GetInst.cpAudioPlay(p_ctr, 35);
        if (p_ctr.control)
        {
            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
            if (slTemp >= 0)
            {
                float temp_m = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[1].rValue[slTemp]);
                float temp_s = temp_m * 0.5f;
                float temp2 = p_ctr.p_sta.cur_stat(2);
                float temp3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[1].value0[slTemp]);
                float temp4 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[1].value1[slTemp]);
                float temp5 = p_ctr.p_sta.cur_stat(10);
                float haTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[1].value2[slTemp]) * 0.01f;
                float ccTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[1].value3[slTemp]);
                float shTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[1].value4[slTemp]) * 0.01f;
                List<p_ctr> p_ctrTemp = new List<p_ctr>();
                List<p_ctr> p_ctrTemp2 = new List<p_ctr>();
                float cpCheck = 0;
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            // A target qualifies when its health bar body alpha is exactly 1, its
                            // object is active, and its team is nonzero and not ours; the same
                            // filter is used by every search below.
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                // The distance is measured on the XZ plane, so height differences
                                // are ignored.
                                float targetDis = Vector3.Distance(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z));
                                if (targetDis <= temp_m && targetDis > temp_s)
                                {
                                    // Only Cp targets in the outer ring are counted for the Sendha
                                    // amount below.
                                    if(mg_g.GetInst.pList[i].objectType == objectType.Cp)
                                        cpCheck++;
                                    p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                }else if (targetDis <= temp_s)
                                {
                                    p_ctrTemp2.Add(mg_g.GetInst.pList[i]);
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < p_ctrTemp.Count; i++)
                {
                    float temp6 = p_ctrTemp[i].p_sta.cur_stat(4);
                    float temp7 = p_ctrTemp[i].p_sta.cur_stat(18);
                    // The base is value0 plus stat 2 times value1: 80 + 100 × 0.5 = 130, before
                    // the same defence and reduction factors as the basic attack.
                    float rs = (temp3 + temp2 * temp4) * (100f / (temp6 - temp5 + 100f)) * ((100f - temp7) * 0.01f);
                    p_ctrTemp[i].p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1f);
                    psFunc(p_ctrTemp[i]);
                }
                for (int i = 0; i < p_ctrTemp2.Count; i++)
                {
                    float temp6 = p_ctrTemp2[i].p_sta.cur_stat(4);
                    float temp7 = p_ctrTemp2[i].p_sta.cur_stat(18);
                    // Inner targets take the same formula times value4 percent; at 50, a hit of
                    // 130 becomes 65.
                    float rs = (temp3 + temp2 * temp4) * (100f / (temp6 - temp5 + 100f)) * ((100f - temp7) * 0.01f) * shTemp;
                    p_ctrTemp2[i].p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1);
                }
                if(cpCheck >0)
                {
                    // The count is capped at value3.
                    if (cpCheck > ccTemp)
                    {
                        cpCheck = ccTemp;
                    }
                    // The amount is (tValue_0 − tValue_0_r) × value2 percent × the capped count:
                    // (1000 − 600) × 0.02 × 2 = 16. Nothing is sent when the difference is not
                    // positive.
                    float lhTemp = p_ctr.p_sta.tValue_0 - p_ctr.p_sta.tValue_0_r;
                    if (lhTemp > 0)
                    {
                        float rs = lhTemp * haTemp * cpCheck;
                        p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, rs);
                    }
                }
            }
        }
    }

    //s1
    public void btn_2()
    {
        // Skill 1. It searches for a target within rValue[level], preferring Cp, and spends the
        // cooldown only if one is found, using the same formula as skill 0. The level is read from
        // spValue[1].
        if (p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled))
        {
            return;
        }

        int sl_temp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (sl_temp >= 0)
        {
            searchTargetFunc_seq_cp(mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[2].rValue[sl_temp]));
            if (target != null)
            {
                float delayTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[2].cValue[sl_temp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + delayTemp;
                StartCoroutine(p_ctr.p_sta.coolView(2, delayTemp));
                photonView.RPC("Sends_1", PhotonTargets.All, tf.position, target.view.viewID);
            }
        }
    }
    /// <summary>
    /// Runs on every client. The target may be missing on some clients, in which case only the turn
    /// is skipped. animLock stays on until animResets_2 runs at 0.4 seconds.
    /// </summary>
    [PunRPC]
    void Sends_1(Vector3 value, int value2)
    {
        p_ctr target_2 = mg_g.GetInst.searchTarget(value2);
        mg_g.GetInst.cpAudioPlay(p_ctr, 36);
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value);
        }
        if(target_2 != null)
        {
            p_ctr.LooAtPosition(new Vector3(target_2.tf.position.x, p_ctr.tf.position.y, target_2.tf.position.z));
        }
        p_ctr.animLock = true;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_1");
        p_ctr.anim.SetInteger("state", 11);
        StartCoroutine(animResets_2(p_ctr, 11, 0.4f));
        if (p_ctr.control)
        {
            StartCoroutine(Delay_s_1(target_2));
        }
    }
    /// <summary>
    /// After 0.35 seconds the level is read again, and the hit is skipped if the level dropped to 0
    /// or the target is gone or is the attacker. The damage is stat 2 times value0 percent, so 100
    /// at 150 gives 150 before mitigation. The target then gets ccFunc code 5 with value1 and
    /// value2, and a passive stack.
    /// </summary>
    System.Collections.IEnumerator Delay_s_1(p_ctr value)
    {
        yield return new WaitForSeconds(0.35f);
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (slTemp >= 0 && value != null && value != p_ctr)
        {
            float temp2 = p_ctr.p_sta.cur_stat(2);
            float temp4 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[2].value0[slTemp]);
            float temp5 = p_ctr.p_sta.cur_stat(10);
            float mrtTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[2].value1[slTemp]);
            float mrvTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[2].value2[slTemp]);
            float temp6 = value.p_sta.cur_stat(4);
            float temp7 = value.p_sta.cur_stat(18);
            float rs = temp2 * temp4 * 0.01f * (100f / (temp6 - temp5 + 100f)) * ((100f - temp7) * 0.01f);
            value.p_sta.func_Hit(rs, p_ctr.view.viewID, 37, reason_type.na, true, 1f);
            float[] cTemp = new float[2];
            cTemp[0] = mrtTemp;
            cTemp[1] = mrvTemp;
            value.p_cc.ccFunc(5, cTemp, value, p_ctr);
            psFunc(value);
        }
    }

    //s2
    public void btn_3()
    {
        // Skill 2. No target is needed. The yaw is sent along with the position so every client
        // faces the same direction.
        if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
        {
            return;
        }

        int sl_temp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (sl_temp >= 0)
        {
            float delayTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[3].cValue[sl_temp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + delayTemp;
            StartCoroutine(p_ctr.p_sta.coolView(3, delayTemp));
            photonView.RPC("Sends_2", PhotonTargets.All, tf.position, tf.eulerAngles.y);
        }
    }
    /// <summary>
    /// Sets the rotation directly from the sent yaw instead of turning toward a point. animLock
    /// stays off, and animResets_3 clears state 12 after 0.35 seconds.
    /// </summary>
    [PunRPC]
    void Sends_2(Vector3 value, float value2)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 38);
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value);
        }
        p_ctr.tf.rotation = Quaternion.Euler(0, value2, 0);
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animResets_3(p_ctr, 12, 0.35f));
        if (p_ctr.control)
        {
            StartCoroutine(Delay_s_2());
        }
    }
    /// <summary>
    /// After 0.2 seconds this collects enemies within rValue inside a cone of 30 degrees either
    /// side of forward, with a clear line. Each one gets ccFunc code 6, then code 5, and a
    /// zero-damage func_Hit. No passive stack is added here.
    /// </summary>
    System.Collections.IEnumerator Delay_s_2()
    {
        yield return new WaitForSeconds(0.2f);
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (slTemp >= 0)
        {
            float temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[3].rValue[slTemp]);
            float mrtTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[3].value1[slTemp]);
            float mrvTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[3].value2[slTemp]);
            List<p_ctr> p_ctrTemp = new List<p_ctr>();
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                        {
                            Vector3 pos0 = new Vector3(tf.position.x, 0, tf.position.z);
                            Vector3 pos1 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                            float targetDis = Vector3.Distance(pos0, pos1);
                            RaycastHit hit;
                            // The ray runs from the flattened own position toward the target for
                            // exactly the target distance. Its first hit must exist and not be
                            // tagged Wall, so a target is skipped when the ray hits nothing.
                            if (targetDis <= temp && Physics.Raycast(pos0, pos1 - pos0, out hit, targetDis) && !hit.collider.CompareTag("Wall"))
                            {
                                float angle = Vector3.Angle(tf.forward, new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z) - new Vector3(tf.position.x, 0, tf.position.z));
                                if (angle <= 30)
                                {
                                    p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                }
                            }
                        }
                    }
                }
            }
            for(int i = 0; i < p_ctrTemp.Count; i++)
            {
                float fTemp = Vector3.Distance(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(p_ctrTemp[i].tf.position.x, 0, p_ctrTemp[i].tf.position.z));
                // The vector points from the target toward this character and is scaled by
                // distance × 1.45. A target 4 units straight ahead along +z gives (0, 0, −4) × 4 ×
                // 1.45 = (0, 0, −23.2).
                Vector3 dTemp = (new Vector3(tf.position.x, 0, tf.position.z) - new Vector3(p_ctrTemp[i].tf.position.x, 0, p_ctrTemp[i].tf.position.z)) * fTemp * 1.45f;
                float[] cTemp = new float[3];
                cTemp[0] = 0.1f;
                cTemp[1] = dTemp.x;
                cTemp[2] = dTemp.z;
                p_ctrTemp[i].p_cc.ccFunc(6, cTemp, p_ctrTemp[i], p_ctr);
                cTemp = new float[2];
                cTemp[0] = mrtTemp;
                cTemp[1] = mrvTemp;
                p_ctrTemp[i].p_cc.ccFunc(5, cTemp, p_ctrTemp[i], p_ctr);
                p_ctrTemp[i].p_sta.func_Hit(0, p_ctr.view.viewID, -1, reason_type.na, true, 1f);
            }
        }
    }
    /// <summary>
    /// Ends a locking skill animation. If the state is unchanged it unlocks and plays run when the
    /// local player still holds the joystick, or idle otherwise. If the state has already dropped
    /// to 0 or 1 it only unlocks. Any other state leaves the lock to whatever set it.
    /// </summary>
    public System.Collections.IEnumerator animResets_2(p_ctr value, int state, float time)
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

    //s3
    public void btn_4()
    {
        // Skill 3. It considers only Cp targets within rValue[level], with no fallback, so without
        // a Cp in range nothing happens and no cooldown is spent.
        if (p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled))
        {
            return;
        }

        int sl_temp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (sl_temp >= 0)
        {
            searchTargetFuncs_cp(mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[4].rValue[sl_temp]));
            if (target != null)
            {
                float delayTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[4].cValue[sl_temp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + delayTemp;
                StartCoroutine(p_ctr.p_sta.coolView(4, delayTemp));
                photonView.RPC("Sends_3", PhotonTargets.All, target.view.viewID, tf.position, target.tf.position);
            }
        }
    }
    /// <summary>
    /// Runs on every client. It faces the target, plays skill_3 with animLock off, and places
    /// pooled effect 19 at the target's ground position, returning it after 2 seconds.
    /// </summary>
    [PunRPC]
    void Sends_3(int value, Vector3 value2, Vector3 value3)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 39);
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value2);
        }
        p_ctr.LooAtPosition(new Vector3(value3.x, p_ctr.tf.position.y, value3.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        StartCoroutine(animResets_3(p_ctr, 13, 0.5f));
        GameObject objc = mg_g.GetInst.sObjPool[19].poolTemp.NewItem(mg_g.GetInst.sObjList[19]);
        objc.transform.position = new Vector3(value3.x , 0, value3.z);
        StartCoroutine(mg_g.GetInst.poolOff(objc, 2, 19));
        if (p_ctr.control)
        {
            StartCoroutine(Delaya_s_3(value));
        }
    }
    /// <summary>
    /// After 0.25 seconds the damage is value0 + cur_stat_add(2) × value1, multiplied by 1 + 0.2 ×
    /// stacks of the first active marker on the target. With 3 stacks the multiplier is 1.6; with
    /// no marker it stays 1.
    /// </summary>
    System.Collections.IEnumerator Delaya_s_3(int value)
    {
        yield return new WaitForSeconds(0.25f);
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (slTemp >= 0)
        {
            p_ctr temp = mg_g.GetInst.searchTarget(value);
            if (temp != null && temp != p_ctr)
            {
                float temp2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[4].value0[slTemp]);
                float temp3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[4].value1[slTemp]);
                float temp4 = p_ctr.p_sta.cur_stat_add(2);
                float temp5 = 1;
                for (int i = 0; i < psList.Count; i++)
                {
                    if (psList[i] != null && psList[i].gameObject.GetActive())
                    {
                        if (psList[i].target == temp)
                        {
                            temp5 = 1 + System.Convert.ToSingle(psList[i].stackValue) * 0.2f;
                            i = psList.Count;
                        }
                    }
                }
                float rs = (temp2 + temp4 * temp3) * temp5;
                temp.p_sta.func_Hit(rs, p_ctr.view.viewID, 40, reason_type.s_2_3, true, 1f);
            }
        }
    }
    /// <summary>
    /// Clears the given state back to 0 only if it is still current. It leaves animLock alone
    /// because Sends_2 and Sends_3 never set it.
    /// </summary>
    public System.Collections.IEnumerator animResets_3(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }
    /// <summary>
    /// Snaps this transform to the received position.
    /// </summary>
    [PunRPC]
    void Sendinfo(Vector3 value)
    {
        tf.position = value;
    }
    // 타겟 찾기 (거리)
    void searchTargetFunc_near(float value)
    {
        // Picks the nearest qualifying enemy of any type within range that has a clear line. When
        // stTemp is 0, or on a client that doesn't control the character, it returns without
        // touching target, so the previous value stays.
        if (mg_g.GetInst.stTemp == 0)
            return;
        if (p_ctr.control)
        {
            p_ctr temp = null;
            float temp_dis = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 pos0 = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 pos1 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float targetDis = Vector3.Distance(pos0, pos1);
                    RaycastHit hit;
                    // The ray length is the full search range, not the target distance, so the
                    // first collider anywhere along that line up to the range decides whether the
                    // Wall test passes.
                    if (targetDis <= value && targetDis < temp_dis && Physics.Raycast(pos0, pos1 - pos0, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        temp_dis = targetDis;
                        temp = mg_g.GetInst.pList[i];
                    }
                }
            }
            target = temp;
        }
    }
    /// <summary>
    /// Same selection as above, but it takes the nearest Cp first and looks for the nearest Mo only
    /// when no Cp qualified.
    /// </summary>
    void searchTargetFunc_cp_mo(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
            return;
        if (p_ctr.control)
        {
            p_ctr temp = null;
            float temp_dis = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 pos0 = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 pos1 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float targetDis = Vector3.Distance(pos0, pos1);
                    RaycastHit hit;
                    if (targetDis <= value && targetDis < temp_dis && Physics.Raycast(pos0, pos1 - pos0, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        temp_dis = targetDis;
                        temp = mg_g.GetInst.pList[i];
                    }
                }
            }
            if (temp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Mo && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 pos0 = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 pos1 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                        float targetDis = Vector3.Distance(pos0, pos1);
                        RaycastHit hit;
                        if (targetDis <= value && targetDis < temp_dis && Physics.Raycast(pos0, pos1 - pos0, out hit, value) && !hit.collider.CompareTag("Wall"))
                        {
                            temp_dis = targetDis;
                            temp = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }
            target = temp;
        }
    }
    /// <summary>
    /// Prefers the nearest Cp. Only when none qualifies does the second pass take the nearest enemy
    /// of any type other than Cp. Used by the basic attack and skill 1.
    /// </summary>
    void searchTargetFunc_seq_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
            return;
        if (p_ctr.control)
        {
            p_ctr temp = null;
            float temp_dis = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 pos0 = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 pos1 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float targetDis = Vector3.Distance(pos0, pos1);
                    RaycastHit hit;
                    if (targetDis <= value && targetDis < temp_dis && Physics.Raycast(pos0, pos1 - pos0, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        temp_dis = targetDis;
                        temp = mg_g.GetInst.pList[i];
                    }
                }
            }
            if (temp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType != objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 pos0 = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 pos1 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                        float targetDis = Vector3.Distance(pos0, pos1);
                        RaycastHit hit;
                        if (targetDis <= value && targetDis < temp_dis && Physics.Raycast(pos0, pos1 - pos0, out hit, value) && !hit.collider.CompareTag("Wall"))
                        {
                            temp_dis = targetDis;
                            temp = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }
            target = temp;
        }
    }
    /// <summary>
    /// Accepts only Cp targets. Used by skill 3, so a search with no Cp in range leaves target
    /// null.
    /// </summary>
    void searchTargetFuncs_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
            return;
        if (p_ctr.control)
        {
            p_ctr temp = null;
            float temp_dis = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 pos0 = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 pos1 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float targetDis = Vector3.Distance(pos0, pos1);
                    RaycastHit hit;
                    if (targetDis <= value && targetDis < temp_dis && Physics.Raycast(pos0, pos1 - pos0, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        temp_dis = targetDis;
                        temp = mg_g.GetInst.pList[i];
                    }
                }
            }
            target = temp;
        }
    }
}
