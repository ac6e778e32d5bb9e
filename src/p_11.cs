/*
 * Drives one playable character's five skill buttons and keeps their effects in step across the
 * network. Local buttons pick targets and set cooldowns, then send a Photon RPC to all clients so
 * each copy plays the same animation, audio and effects. Only the copy where p_ctr.control is true
 * computes damage and heals, and sends the closing RPCs that end timed states. Skill levels,
 * cooldowns and damage terms are read from the table at mg_ps.GetInst.ps[11], using levels stored
 * in p_ctr.p_sta.spValue. The skin object pair in s2Obj both shows the btn_3 state and acts as the
 * flag that adds bonus damage to basic attacks.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class p_11 : Photon.MonoBehaviour
{
    /// <summary>
    /// Character controller this component drives; it must be assigned before Awake, which already
    /// reads its skinCode.
    /// </summary>
    public p_ctr p_ctr;
    /// <summary>
    /// Cached transform, set in Awake; the target searches measure from it.
    /// </summary>
    public Transform tf;
    /// <summary>
    /// Source click handlers, copied by index onto the shared mg_key buttons, so their order must
    /// match mg_key's buttons.
    /// </summary>
    public UIEventTrigger[] btnScript;
    /// <summary>
    /// Last enemy chosen by a search. A search that returns early leaves the earlier value in
    /// place, so btn_0 may act on it.
    /// </summary>
    public p_ctr target;
    /// <summary>
    /// One entry per skin, indexed by p_ctr.skinCode. In each entry obj[0] is the normal look and
    /// obj[1] is the btn_3 look.
    /// </summary>
    [SerializeField] public s2Class[] s2Obj;

    [System.Serializable]
    public class s2Class
    {
        /// <summary>
        /// Index 0 is shown outside the btn_3 state and index 1 during it. Whether index 1 is
        /// active is what the damage coroutines check.
        /// </summary>
        public GameObject[] obj;
    }


    private void Awake()
    {
        tf = transform;

        // Starts in the normal state, the same state Sends_2_off restores.
        s2Obj[p_ctr.skinCode].obj[0].SetActive(true);
        s2Obj[p_ctr.skinCode].obj[1].SetActive(false);
    }

    public bool buttonMoving;
    /// <summary>
    /// Set once the button setup has run, either locally or through Sendstop_sb from the
    /// controlling client, and it ends the setBtn loop.
    /// </summary>
    public bool btnCheck;

    private void OnEnable()
    {
        // Each enable starts a new polling loop, but the loop ends at once if btnCheck is already
        // true.
        StartCoroutine(setBtn());
    }
    IEnumerator setBtn()
    {
        // The check runs before each one-second wait, so setup happens no sooner than one second
        // after enable and is retried every second until a controlling copy completes it.
        while (!btnCheck)
        {
            yield return new WaitForSeconds(1);
            setBtnFunc();

        }
    }

    /// <summary>
    /// Does nothing on copies without control, so only the local player's UI is rewired.
    /// </summary>
    private void setBtnFunc()
    {
        if (p_ctr.control)
        {
            // The loop count comes from mg_key's array, so btnScript needs at least as many
            // entries or the index goes out of range.
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++)
            {
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }

            // Slot 0 gets the basic-attack icon and slots 1 to 4 get this character's four skill
            // icons.
            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_11_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_11_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_11_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_11_3";

            btnCheck = true;

            // Tells every copy, this one included, to stop polling.
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }
    /// <summary>
    /// Received on all clients so remote copies of this character also stop their setBtn loops.
    /// </summary>
    [PunRPC]
    private void Sendstop_sb()
    {
        btnCheck = true;

    }

    /// <summary>
    /// Counts basic attacks that found a target. The fourth one becomes the finisher and resets the
    /// count to 0.
    /// </summary>
    public int pCount;

    /// <summary>
    /// Basic attack. btnEnableCheck returning true means the button is blocked, and the method then
    /// does nothing.
    /// </summary>
    public void btn_0()
    {
        if (p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled)) return;

        // Search range 2.3. Enemy champions (Cp) are preferred, and any other enemy is taken only
        // when no Cp is in range.
        searchTargetFunc_seq_cp(2.3f);
        if (target != null)
        {
            // Cooldown is the inverse of stat 8; for example, a stat of 1.25 gives 1 / 1.25 = 0.8
            // seconds.
            float btnTime = 1f / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + btnTime;
            StartCoroutine(p_ctr.p_sta.coolView(0, btnTime));

            // Combo trace, starting from sub_2 = 0: the first press sends 0.1, the second 0 and
            // the third 0.1, because Senda stores each value into sub_2. The fourth press resets
            // pCount and sends 0.2.
            pCount++;
            float value2;
            if (pCount < 4)
            {
                if (p_ctr.anim.GetFloat("sub_2") == 0)
                {
                    value2 = 0.1f;
                }
                else
                {
                    value2 = 0f;
                }
            }
            else
            {
                pCount = 0;
                value2 = 0.2f;
            }

            // Sends the target's view ID together with both positions, so every client faces the
            // same spot. The view ID is resolved again on the controlling copy when the hit lands.
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, value2, tf.position, target.tf.position);
        }
    }
    /// <summary>
    /// Plays a basic attack on every client. value2 below 0.2 is a normal alternating swing, and
    /// 0.2 is the finisher.
    /// </summary>
    [PunRPC]
    private void Senda(int value, float value2, Vector3 value3, Vector3 value4)
    {
        // Audio 116 plays for normal swings and 119 for the finisher.
        if (value2 < 0.2)
        {
            mg_g.GetInst.cpAudioPlay(p_ctr, 116);

        }
        else
        {
            mg_g.GetInst.cpAudioPlay(p_ctr, 119);

        }

        // The agent is pointed at the caster's own sent position, which holds it in place during
        // the swing.
        if (p_ctr.Navi.enabled) p_ctr.Navi.SetDestination(value3);
        p_ctr.LooAtPosition(new Vector3(value4.x, p_ctr.tf.position.y, value4.z));

        // The animator is rewound and the attack clip restarted, so rapid presses replay from the
        // start.
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0f);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);

        // After 0.35 seconds the state returns to 0, unless something else has changed it away
        // from 2 in the meantime.
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));

        // Damage is computed only on the controlling copy. Normal swings deal one hit after 0.2
        // seconds, and the finisher deals two hits after 0.15 and 0.25 seconds.
        if (p_ctr.control)
        {
            if (value2 < 0.2)
            {
                StartCoroutine(Delaya(value));

            }
            else
            {
                StartCoroutine(Delayp_0(value));
                StartCoroutine(Delayp_1(value));

            }

        }

    }
    /// <summary>
    /// Single hit of a normal swing. The target is looked up again by view ID after the delay, and
    /// nothing happens if it is gone or is this character.
    /// </summary>
    IEnumerator Delaya(int value)
    {
        yield return new WaitForSeconds(0.2f);

        p_ctr temp = mg_g.GetInst.searchTarget(value);
        if (temp != null)
        {
            if (temp != p_ctr)
            {
                // criCheck returns a damage multiplier, which scales the base (stat 2) and is also
                // passed on to func_Hit.
                float criDmgTemp = p_ctr.criCheck(p_ctr, temp);
                float spd = p_ctr.p_sta.cur_stat(2) * criDmgTemp;

                float pDef = p_ctr.p_sta.cur_stat(10);
                float pPen = temp.p_sta.cur_stat(4);
                float dDec = temp.p_sta.cur_stat(18);
                // Example: stat 2 = 100 with a multiplier of 1, target stat 4 = 50, own stat 10 =
                // 20 and target stat 18 = 10 give 100 × 100/130 × 0.9 ≈ 69.2. The operands are
                // floats, so this is not integer division.
                float rs = spd * (100 / (pPen - pDef + 100)) * ((100 - dDec) * 0.01f);

                // Bonus applies only while the btn_3 form is shown. Its level comes from
                // spValue[2], the same level btn_3 uses.
                if (s2Obj[p_ctr.skinCode].obj[1].GetActive())
                {
                    // A stored level of 0 gives sl = -1 and skips the bonus, so table rows start
                    // at level 1.
                    int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
                    if (sl >= 0)
                    {
                        // The flat part a plus the part b that scales with stat 2 are added after
                        // mitigation, so armor does not reduce them.
                        float a = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[3].value1[sl]);
                        float b = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[3].value2[sl]);
                        rs += a + b;
                    }
                }

                temp.p_sta.func_Hit(rs, p_ctr.view.viewID, 117, reason_type.na, true, criDmgTemp);


                // Lifesteal is skipped against the Tw and Nx object types.
                if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
                {
                    // Heal is a percentage of damage dealt; with rs = 69.2 and stat 12 = 10 it is
                    // 6.92. It is sent only when positive.
                    float hea = rs * p_ctr.p_sta.cur_stat(12) * 0.01f;
                    if (hea > 0)
                    {
                        p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, hea);
                    }
                }


                // btnTime holds the network time at which slot 1 is ready, so subtracting 1 brings
                // btn_1's cooldown one second closer for each hit that lands.
                p_ctr.p_sta.btnTime[1]--;
            }
        }
    }
    /// <summary>
    /// First finisher hit, using the same formula as Delaya at full damage, after 0.15 seconds.
    /// </summary>
    IEnumerator Delayp_0(int value)
    {
        yield return new WaitForSeconds(0.15f);

        p_ctr temp = mg_g.GetInst.searchTarget(value);
        if (temp != null)
        {
            if (temp != p_ctr)
            {
                float criDmgTemp = p_ctr.criCheck(p_ctr, temp);
                float spd = p_ctr.p_sta.cur_stat(2) * criDmgTemp;

                float pDef = p_ctr.p_sta.cur_stat(10);
                float pPen = temp.p_sta.cur_stat(4);
                float dDec = temp.p_sta.cur_stat(18);
                float rs = spd * (100 / (pPen - pDef + 100)) * ((100 - dDec) * 0.01f);

                if (s2Obj[p_ctr.skinCode].obj[1].GetActive())
                {
                    int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
                    if (sl >= 0)
                    {
                        float a = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[3].value1[sl]);
                        float b = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[3].value2[sl]);
                        rs += a + b;
                    }
                }

                temp.p_sta.func_Hit(rs, p_ctr.view.viewID, 117, reason_type.na, true, criDmgTemp);

                if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
                {
                    float hea = rs * p_ctr.p_sta.cur_stat(12) * 0.01f;
                    if (hea > 0)
                    {
                        p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, hea);
                    }
                }

                p_ctr.p_sta.btnTime[1]--;
            }
        }
    }
    /// <summary>
    /// Second finisher hit after 0.25 seconds. Base damage is halved before mitigation, so the
    /// finisher totals 1.5 times a normal hit plus two bonuses, and it shortens btn_1 by two
    /// seconds.
    /// </summary>
    IEnumerator Delayp_1(int value)
    {
        yield return new WaitForSeconds(0.25f);

        p_ctr temp = mg_g.GetInst.searchTarget(value);
        if (temp != null)
        {
            if (temp != p_ctr)
            {
                float criDmgTemp = p_ctr.criCheck(p_ctr, temp);
                float spd = p_ctr.p_sta.cur_stat(2) * criDmgTemp;
                float pDef = p_ctr.p_sta.cur_stat(10);
                float pPen = temp.p_sta.cur_stat(4);
                float dDec = temp.p_sta.cur_stat(18);
                // The 0.5 factor applies to the scaled part only; any btn_3 bonus below is added
                // in full.
                float rs = spd * 0.5f * (100 / (pPen - pDef + 100)) * ((100 - dDec) * 0.01f);


                if (s2Obj[p_ctr.skinCode].obj[1].GetActive())
                {
                    int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
                    if (sl >= 0)
                    {
                        float a = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[3].value1[sl]);
                        float b = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[3].value2[sl]);
                        rs += a + b;
                    }
                }

                temp.p_sta.func_Hit(rs, p_ctr.view.viewID, 117, reason_type.na, true, criDmgTemp);

                if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
                {
                    float hea = rs * p_ctr.p_sta.cur_stat(12) * 0.01f;
                    if (hea > 0)
                    {
                        p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, hea);
                    }
                }

                p_ctr.p_sta.btnTime[1]--;
            }
        }
    }
    /// <summary>
    /// Clears the animator state after a delay, but only if it still holds the given state, so a
    /// newer action is not cut short.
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
    /// Scratch list of chain targets for btn_1. It is filled and cleared within one call, and it
    /// also stops any target being picked twice.
    /// </summary>
    public List<p_ctr> s0List = new List<p_ctr>();

    /// <summary>
    /// Chain dash that picks up to four enemies one after another, each the nearest valid one to
    /// the previous point.
    /// </summary>
    public void btn_1()
    {
        if (p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled)) return;

        // The first search starts from the caster within 6 units. Each later search starts from
        // the last picked target within 4 units.
        Vector3 pDist = tf.position;
        pDist.y = 0f;
        float searchRange = 6f;
        // Setting i to 4 when a step finds nothing ends the chain early.
        for (int i = 0; i < 4; i++)
        {
            p_ctr t = null;
            float tDis = Mathf.Infinity;
            for (int j = 0; j < mg_g.GetInst.pList.Count; j++)
            {
                if (mg_g.GetInst.pList[j] != null)
                {
                    // Only fully visible (alpha 1), active units count. A caster mid-dash has
                    // alpha 0.01 and so cannot be picked.
                    if (mg_g.GetInst.pList[j].mg_bar.bodySprite.alpha == 1
                        && mg_g.GetInst.pList[j].gameObject.GetActive())
                    {
                        // Only champions (Cp) and Mo units can be chained; other types are
                        // ignored.
                        if (mg_g.GetInst.pList[j].objectType == objectType.Cp || mg_g.GetInst.pList[j].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[j].team != teamType.None && mg_g.GetInst.pList[j].team != p_ctr.team)
                            {
                                Vector3 tempDist = pDist;
                                Vector3 temp2D = new Vector3(mg_g.GetInst.pList[j].transform.position.x, 0f, mg_g.GetInst.pList[j].transform.position.z);
                                float cDis = Vector3.Distance(tempDist, temp2D);
                                // Strict less-than means that of two equally distant candidates,
                                // the earlier one in pList wins.
                                if (cDis <= searchRange && cDis < tDis)
                                {
                                    RaycastHit hit;
                                    // The ray is cast on the ground plane toward the candidate. It
                                    // must hit something, and the first collider hit must not be
                                    // tagged Wall.
                                    if (Physics.Raycast(tempDist, temp2D - tempDist, out hit, searchRange) && !hit.collider.CompareTag("Wall"))
                                    {
                                        bool overlap = false;
                                        for (int k = 0; k < s0List.Count; k++)
                                        {
                                            if (s0List[k] == mg_g.GetInst.pList[j])
                                            {
                                                overlap = true;
                                            }
                                        }

                                        if (!overlap)
                                        {
                                            tDis = cDis;
                                            t = mg_g.GetInst.pList[j];
                                        }
                                    }
                                }
                            }

                        }
                    }
                }
            }

            // The next search is measured from the picked target's ground position.
            if (t != null)
            {
                s0List.Add(t);
                pDist = t.tf.position;
                pDist.y = 0f;
                searchRange = 4f;
            }
            else
            {
                i = 4;
            }
        }

        // With no target found, nothing is cast and no cooldown is spent.
        if (s0List.Count > 0)
        {
            // Level from spValue[0]; at level 0 nothing is cast, but the list is still cleared
            // below.
            int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
            if (sl >= 0)
            {
                // Cooldown from the table, reduced by stat 7 percent; for example, 10 seconds with
                // stat 7 = 20 gives 8 seconds.
                float btnTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].cValue[sl]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);

                p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + btnTime;
                StartCoroutine(p_ctr.p_sta.coolView(1, btnTime));
                // Unused slots stay 0, which receivers read as the end of the chain.
                int[] vInt = new int[4];
                for (int i = 0; i < s0List.Count; i++)
                {
                    vInt[i] = s0List[i].view.viewID;
                }
                // Exactly four IDs are always sent, so the RPC signature stays fixed.
                photonView.RPC("Sends_0", PhotonTargets.All, vInt[0], vInt[1], vInt[2], vInt[3]);

                // Two buffs with codes 24 and 25 and duration 0.3 are applied on all clients at
                // dash start. Each later hop refreshes them with 0.25.
                p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 24, 0.3f, 100f, PhotonNetwork.time, 18);
                p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 25, 0.3f, 100f, PhotonNetwork.time, 19);


            }

            // Emptied after every cast so the next cast starts a fresh chain.
            s0List.Clear();
        }


    }
    /// <summary>
    /// Starts the dash on every client. A first ID of 0, or one that no longer resolves, aborts it.
    /// </summary>
    [PunRPC]
    private void Sends_0(int value, int value2, int value3, int value4)
    {
        if (value == 0) return;
        p_ctr t = mg_g.GetInst.searchTarget(value);
        if (t == null) return;


        mg_g.GetInst.cpAudioPlay(p_ctr, 120);

        // imsw[0] marks the dash as active until Sends_0_off clears it.
        p_ctr.imsw[0] = true;

        // The agent is disabled so the hops below can set the transform position directly.
        p_ctr.Navi.enabled = false;

        p_ctr.LooAtPosition(new Vector3(t.tf.position.x, p_ctr.tf.position.y, t.tf.position.z));
        // hideLock is held at 1 for the whole dash and reset to 0 in Sends_0_off.
        p_ctr.hideLock = 1;
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0f);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", 0);
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));
        // Hop coroutines run on every client, so all copies teleport the same way; only damage and
        // the closing RPC are limited to the controller.
        StartCoroutine(Delay_s_0_0(t, value2, value3, value4));

        sObjList[0].SetActive(true);
    }
    /// <summary>
    /// Ends the dash on every client and restores everything Sends_0 and the hops changed.
    /// </summary>
    [PunRPC]
    private void Sends_0_off(Vector3 pos)
    {
        p_ctr.imsw[0] = false;

        // Position is written while the agent is still disabled, and the agent is then re-enabled
        // at the landing point.
        p_ctr.tf.position = pos;

        p_ctr.Navi.enabled = true;

        p_ctr.meshTemp.enabled = true;
        p_ctr.shadowObj.gameObject.SetActive(true);
        // Full alpha makes the character eligible again as a target for the searches here.
        p_ctr.mg_bar.bodySprite.alpha = 1f;

        p_ctr.hideLock = 0;

        sObjList[0].SetActive(false);
    }
    /// <summary>
    /// First hop, 0.2 seconds after the start: teleport, hit effect, damage, then either chain to
    /// the next ID or finish.
    /// </summary>
    IEnumerator Delay_s_0_0(p_ctr value, int value2, int value3, int value4)
    {
        yield return new WaitForSeconds(0.2f);
        mg_g.GetInst.cpAudioPlay(p_ctr, 121);

        // Y is forced to 0, so hops always land on the ground plane.
        p_ctr.tf.position = new Vector3(value.tf.position.x, 0, value.tf.position.z);


        // The hit effect comes from pool 57 at the target's first hit point and goes back to the
        // pool after 1 second.
        GameObject hitObject = mg_g.GetInst.sObjPool[57].poolTemp.NewItem(mg_g.GetInst.sObjList[57]);
        hitObject.transform.position = value.hitPosition[0].position;
        StartCoroutine(mg_g.GetInst.poolOff(hitObject, 1f, 57));

        // Hides the mesh, shadow and bar body; the 0.01 alpha also fails the alpha == 1 filter in
        // target searches.
        p_ctr.meshTemp.enabled = false;
        p_ctr.shadowObj.gameObject.SetActive(false);
        p_ctr.mg_bar.bodySprite.alpha = 0.01f;


        // Damage only on the controlling copy, using the btn_1 level from spValue[0].
        if (p_ctr.control)
        {
            int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
            if (sl >= 0)
            {
                float spd = p_ctr.p_sta.cur_stat(2);
                float pDef = p_ctr.p_sta.cur_stat(10);
                float pPen = value.p_sta.cur_stat(4);
                float dDec = value.p_sta.cur_stat(18);
                float a = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value0[sl]);
                float b = spd * mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value1[sl]);
                // Example: a = 50, stat 2 = 100 and value1 = 0.5 give (50 + 50) = 100 before
                // mitigation, which is then scaled as in the basic attack.
                float rs = (a + b) * (100 / (pPen - pDef + 100)) * ((100 - dDec) * 0.01f);
                // The flat term c is added after mitigation, and only against Mo units.
                if (value.objectType == objectType.Mo)
                {
                    float c = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value2[sl]);
                    rs += c;
                }

                // A crit multiplier of 1 is passed, so dash hits never crit.
                value.p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1f);
            }
        }
        // A positive next ID continues the chain. Otherwise there is a 0.1-second pause before
        // landing.
        if (value2 > 0)
        {
            p_ctr t = mg_g.GetInst.searchTarget(value2);
            if (t != null)
            {
                // The landing spot is one forward-vector length behind the first target, computed
                // now and carried through every later hop.
                StartCoroutine(Delay_s_0_1(t, value3, value4, value.tf.position - value.tf.forward));
                if (p_ctr.control)
                {
                    // Each continued hop refreshes the dash buffs, this time with 0.25 duration.
                    p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 24, 0.25f, 100f, PhotonNetwork.time, 18);
                    p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 25, 0.25f, 100f, PhotonNetwork.time, 19);
                }

            }
            else if (p_ctr.control)
            {
                // If the next target has disappeared, the dash ends at once at the landing spot,
                // with no pause.
                photonView.RPC("Sends_0_off", PhotonTargets.All, new Vector3((value.tf.position - value.tf.forward).x, 0, (value.tf.position - value.tf.forward).z));
            }
        }
        else
        {
            // The pause runs on every copy, but only the controller sends the closing RPC.
            yield return new WaitForSeconds(0.1f);
            if (p_ctr.control)
            {
                photonView.RPC("Sends_0_off", PhotonTargets.All, new Vector3((value.tf.position - value.tf.forward).x, 0, (value.tf.position - value.tf.forward).z));
            }
        }

    }
    /// <summary>
    /// Second hop, 0.15 seconds after the first, using the same steps with the landing spot passed
    /// in.
    /// </summary>
    IEnumerator Delay_s_0_1(p_ctr value2, int value3, int value4, Vector3 pos)
    {
        yield return new WaitForSeconds(0.15f);

        mg_g.GetInst.cpAudioPlay(p_ctr, 121);

        p_ctr.tf.position = new Vector3(value2.tf.position.x, 0, value2.tf.position.z);


        GameObject hitObject = mg_g.GetInst.sObjPool[57].poolTemp.NewItem(mg_g.GetInst.sObjList[57]);
        hitObject.transform.position = value2.hitPosition[0].position;
        StartCoroutine(mg_g.GetInst.poolOff(hitObject, 1f, 57));

        if (p_ctr.control)
        {
            int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
            if (sl >= 0)
            {
                float spd = p_ctr.p_sta.cur_stat(2);
                float pDef = p_ctr.p_sta.cur_stat(10);
                float pPen = value2.p_sta.cur_stat(4);
                float dDec = value2.p_sta.cur_stat(18);
                float a = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value0[sl]);
                float b = spd * mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value1[sl]);
                float rs = (a + b) * (100 / (pPen - pDef + 100)) * ((100 - dDec) * 0.01f);
                if (value2.objectType == objectType.Mo)
                {
                    float c = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value2[sl]);
                    rs += c;
                }

                value2.p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1f);
            }
        }
        // Same rule as the first hop: continue, end at once if the target is gone, or pause 0.1
        // seconds and end.
        if (value3 > 0)
        {
            p_ctr t = mg_g.GetInst.searchTarget(value3);
            if (t != null)
            {
                StartCoroutine(Delay_s_0_2(t, value4, pos));
                if (p_ctr.control)
                {
                    p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 24, 0.25f, 100f, PhotonNetwork.time, 18);
                    p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 25, 0.25f, 100f, PhotonNetwork.time, 19);
                }
            }
            else if (p_ctr.control)
            {
                photonView.RPC("Sends_0_off", PhotonTargets.All, new Vector3(pos.x, 0, pos.z));
            }
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            if (p_ctr.control)
            {
                photonView.RPC("Sends_0_off", PhotonTargets.All, new Vector3(pos.x, 0, pos.z));
            }
        }

    }
    /// <summary>
    /// Third hop; it can hand off to the fourth and last hop.
    /// </summary>
    IEnumerator Delay_s_0_2(p_ctr value3, int value4, Vector3 pos)
    {
        yield return new WaitForSeconds(0.15f);

        mg_g.GetInst.cpAudioPlay(p_ctr, 121);

        p_ctr.tf.position = new Vector3(value3.tf.position.x, 0, value3.tf.position.z);


        GameObject hitObject = mg_g.GetInst.sObjPool[57].poolTemp.NewItem(mg_g.GetInst.sObjList[57]);
        hitObject.transform.position = value3.hitPosition[0].position;
        StartCoroutine(mg_g.GetInst.poolOff(hitObject, 1f, 57));

        if (p_ctr.control)
        {
            int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
            if (sl >= 0)
            {
                float spd = p_ctr.p_sta.cur_stat(2);
                float pDef = p_ctr.p_sta.cur_stat(10);
                float pPen = value3.p_sta.cur_stat(4);
                float dDec = value3.p_sta.cur_stat(18);
                float a = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value0[sl]);
                float b = spd * mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value1[sl]);
                float rs = (a + b) * (100 / (pPen - pDef + 100)) * ((100 - dDec) * 0.01f);
                if (value3.objectType == objectType.Mo)
                {
                    float c = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value2[sl]);
                    rs += c;
                }

                value3.p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1f);
            }
        }
        // value4 is the last slot, so this is the final chain decision.
        if (value4 > 0)
        {
            p_ctr t = mg_g.GetInst.searchTarget(value4);
            if (t != null)
            {
                StartCoroutine(Delay_s_0_3(t, pos));
                if (p_ctr.control)
                {
                    p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 24, 0.25f, 100f, PhotonNetwork.time, 18);
                    p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 25, 0.25f, 100f, PhotonNetwork.time, 19);
                }
            }
            else if (p_ctr.control)
            {
                photonView.RPC("Sends_0_off", PhotonTargets.All, new Vector3(pos.x, 0, pos.z));
            }
        }
        else
        {
            yield return new WaitForSeconds(0.1f);
            if (p_ctr.control)
            {
                photonView.RPC("Sends_0_off", PhotonTargets.All, new Vector3(pos.x, 0, pos.z));
            }
        }

    }
    /// <summary>
    /// Fourth hop. No further ID exists, so it always pauses 0.1 seconds and ends the dash.
    /// </summary>
    IEnumerator Delay_s_0_3(p_ctr value4, Vector3 pos)
    {
        yield return new WaitForSeconds(0.15f);
        mg_g.GetInst.cpAudioPlay(p_ctr, 121);

        p_ctr.tf.position = new Vector3(value4.tf.position.x, 0, value4.tf.position.z);


        GameObject hitObject = mg_g.GetInst.sObjPool[57].poolTemp.NewItem(mg_g.GetInst.sObjList[57]);
        hitObject.transform.position = value4.hitPosition[0].position;
        StartCoroutine(mg_g.GetInst.poolOff(hitObject, 1f, 57));

        if (p_ctr.control)
        {
            int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
            if (sl >= 0)
            {
                float spd = p_ctr.p_sta.cur_stat(2);
                float pDef = p_ctr.p_sta.cur_stat(10);
                float pPen = value4.p_sta.cur_stat(4);
                float dDec = value4.p_sta.cur_stat(18);
                float a = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value0[sl]);
                float b = spd * mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value1[sl]);
                float rs = (a + b) * (100 / (pPen - pDef + 100)) * ((100 - dDec) * 0.01f);
                if (value4.objectType == objectType.Mo)
                {
                    float c = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].value2[sl]);
                    rs += c;
                }

                value4.p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1f);
            }
        }
        // The controller ends the dash even if the final damage was skipped because the level is
        // 0.
        yield return new WaitForSeconds(0.1f);
        if (p_ctr.control)
        {
            photonView.RPC("Sends_0_off", PhotonTargets.All, new Vector3(pos.x, 0, pos.z));
        }

    }

    /// <summary>
    /// Skill effect objects: index 0 is the btn_1 dash, 1 the btn_2 skill and 3 the btn_4 skill.
    /// </summary>
    [SerializeField] public GameObject[] sObjList;

    /// <summary>
    /// Skill 2, with its level from spValue[1] and its cooldown from table row 2, reduced by stat 7
    /// percent.
    /// </summary>
    public void btn_2()
    {
        if (p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled)) return;

        int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (sl >= 0)
        {
            float btnTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[2].cValue[sl]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + btnTime;
            StartCoroutine(p_ctr.p_sta.coolView(2, btnTime));

            // Sends the caster's position so all clients stop the agent at the same spot.
            photonView.RPC("Sends_1", PhotonTargets.All, tf.position);
        }
    }

    /// <summary>
    /// Plays skill_1 with animator state 11 and shows its effect on every client.
    /// </summary>
    [PunRPC]
    private void Sends_1(Vector3 value)
    {
        if (p_ctr.Navi.enabled) p_ctr.Navi.SetDestination(value);
        mg_g.GetInst.cpAudioPlay(p_ctr, 123);

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0f);
        p_ctr.anim.Play("skill_1");
        p_ctr.anim.SetInteger("state", 11);
        // After 4 seconds the animator returns to run or idle, unless the state has already
        // changed.
        StartCoroutine(animResets_2(p_ctr, 11, 4f));

        sObjList[1].SetActive(true);
    }
    /// <summary>
    /// Public entry that ends the btn_2 effect on every client.
    /// </summary>
    public void s_1_off()
    {
        photonView.RPC("Sends_1_off", PhotonTargets.All);
    }
    /// <summary>
    /// The animation is forced back to idle only while skill_1 is still playing on layer 0, so a
    /// later action is not overridden. The effect object is hidden regardless.
    /// </summary>
    [PunRPC]
    private void Sends_1_off()
    {
        if (p_ctr.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_1"))
        {
            p_ctr.animLock = false;
            p_ctr.anim.SetTime(0f);
            p_ctr.anim.Play("idle");
            p_ctr.anim.SetInteger("state", 0);
        }

        sObjList[1].SetActive(false);
    }

    /// <summary>
    /// Skill 3, with its level from spValue[2] and its cooldown from table row 3. The same level
    /// drives the basic-attack bonus.
    /// </summary>
    public void btn_3()
    {
        if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled)) return;

        int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (sl >= 0)
        {
            float btnTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[3].cValue[sl]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + btnTime;
            StartCoroutine(p_ctr.p_sta.coolView(3, btnTime));

            photonView.RPC("Sends_2", PhotonTargets.All);

            // Buff code 21 with duration 999 and a value of 10 percent of stat 2. Sends_2_off does
            // not remove it.
            p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 21, 999f, p_ctr.p_sta.cur_stat(2) * 0.1f, PhotonNetwork.time, 2);
        }
    }
    /// <summary>
    /// Switches to the btn_3 look on every client. obj[1] being active is what enables the bonus in
    /// Delaya, Delayp_0 and Delayp_1.
    /// </summary>
    [PunRPC]
    private void Sends_2()
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 124);

        s2Obj[p_ctr.skinCode].obj[0].SetActive(false);
        s2Obj[p_ctr.skinCode].obj[1].SetActive(true);

        // Only the controller times the end, so all copies revert on the same RPC.
        if (p_ctr.control)
        {
            StartCoroutine(Delay_s_2());
        }
    }
    /// <summary>
    /// Keeps the btn_3 look for 5 seconds, then reverts it on all clients.
    /// </summary>
    IEnumerator Delay_s_2()
    {
        yield return new WaitForSeconds(5);
        photonView.RPC("Sends_2_off", PhotonTargets.All);
    }
    [PunRPC]
    private void Sends_2_off()
    {
        s2Obj[p_ctr.skinCode].obj[0].SetActive(true);
        s2Obj[p_ctr.skinCode].obj[1].SetActive(false);
    }
    /// <summary>
    /// Like animReseta, but it also restarts the clip: run if the local player is holding the
    /// joystick, idle otherwise.
    /// </summary>
    public IEnumerator animResets_2(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        // If the state moved on to 0 or 1 in the meantime, only animLock is cleared. Any other
        // state is left alone.
        if (value.anim.GetInteger("state") == state)
        {
            p_ctr.animLock = false;
            p_ctr.anim.SetTime(0f);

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
            // The animator is already at idle or run, so only the lock is released.
            p_ctr.animLock = false;
        }
    }


    /// <summary>
    /// Skill 4, with its level from spValue[3] and its cooldown from table row 4.
    /// </summary>
    public void btn_4()
    {
        if (p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled)) return;

        int sl = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (sl >= 0)
        {
            float btnTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[4].cValue[sl]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + btnTime;
            StartCoroutine(p_ctr.p_sta.coolView(4, btnTime));

            photonView.RPC("Sends_3", PhotonTargets.All);
        }
    }
    /// <summary>
    /// Network time 7 seconds after the last btn_4 cast. It is set here but not read in this class.
    /// </summary>
    public double duTime;
    [PunRPC]
    private void Sends_3()
    {
        // Set on every client from its own clock at receipt.
        duTime = PhotonNetwork.time + 7;
        // Removes every entry from the three parallel lists of stat 9. Going backwards at the same
        // index keeps the three lists aligned.
        for (int i = p_ctr.p_sta.statInfo[9].decCode.Count - 1; i >= 0; i--)
        {
            p_ctr.p_sta.statInfo[9].decCode.RemoveAt(i);
            p_ctr.p_sta.statInfo[9].decValue.RemoveAt(i);
            p_ctr.p_sta.statInfo[9].decTime.RemoveAt(i);
        }



        sObjList[3].SetActive(true);

        mg_g.GetInst.cpAudioPlay(p_ctr, 125);
        mg_g.GetInst.cpAudioPlay(p_ctr, 126);

        // The sub_1 float 0.1 and imsw[1] mark the state until Sends_3_off sets them back to 0 and
        // false.
        p_ctr.anim.SetFloat("sub_1", 0.1f);
        p_ctr.imsw[1] = true;
    }
    /// <summary>
    /// Public entry that ends the btn_4 state on every client.
    /// </summary>
    public void s_3_off()
    {
        photonView.RPC("Sends_3_off", PhotonTargets.All);
    }
    [PunRPC]
    private void Sends_3_off()
    {
        sObjList[3].SetActive(false);

        p_ctr.anim.SetFloat("sub_1", 0f);
        p_ctr.imsw[1] = false;
    }
    /// <summary>
    /// Resets the animator state to 0 after a delay if it still matches. Unlike animResets_2, it
    /// does not touch animLock or the clip.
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
    /// Sets this object's position on the receiving client.
    /// </summary>
    [PunRPC]
    private void Sendinfo(Vector3 value)
    {
        tf.position = value;
    }

    /// <summary>
    /// Nearest visible enemy of any object type within range that has a clear ground ray; it stores
    /// null if none is found.
    /// </summary>
    private void searchTargetFunc_near(float value)
    {
        // When mg_g's stTemp is 0, no search is done and target keeps its old value.
        if (mg_g.GetInst.stTemp == 0) return;

        // Only the controlling copy picks targets.
        if (p_ctr.control)
        {
            p_ctr t = null;
            float tDis = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    // alpha == 1 leaves out hidden units, such as a character mid-dash.
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive())
                    {
                        if (mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                        {
                            Vector3 tempDist = new Vector3(tf.position.x, 0, tf.position.z);
                            Vector3 temp2D = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                            float cDis = Vector3.Distance(tempDist, temp2D);
                            if (cDis <= value && cDis < tDis)
                            {
                                RaycastHit hit;
                                // A candidate is rejected if the ray hits nothing, or if the first
                                // thing it hits is tagged Wall.
                                if (Physics.Raycast(tempDist, temp2D - tempDist, out hit, value))
                                {
                                    if (!hit.collider.CompareTag("Wall"))
                                    {
                                        tDis = cDis;
                                        t = mg_g.GetInst.pList[i];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Written even when nothing is found, clearing any earlier target.
            target = t;
        }
    }
    /// <summary>
    /// Looks for champions (Cp) first and falls back to Mo units only when no Cp qualifies.
    /// </summary>
    private void searchTargetFunc_cp_mo(float value)
    {
        if (mg_g.GetInst.stTemp == 0) return;

        if (p_ctr.control)
        {
            p_ctr t = null;
            float tDis = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive())
                        {
                            if (mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                Vector3 tempDist = new Vector3(tf.position.x, 0, tf.position.z);
                                Vector3 temp2D = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                float cDis = Vector3.Distance(tempDist, temp2D);
                                if (cDis <= value && cDis < tDis)
                                {
                                    RaycastHit hit;
                                    if (Physics.Raycast(tempDist, temp2D - tempDist, out hit, value))
                                    {
                                        if (!hit.collider.CompareTag("Wall"))
                                        {
                                            tDis = cDis;
                                            t = mg_g.GetInst.pList[i];
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            // tDis is still infinite here because no Cp was taken, so the fallback pass compares
            // distances from scratch.
            if (t == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive())
                            {
                                if (mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                                {
                                    Vector3 tempDist = new Vector3(tf.position.x, 0, tf.position.z);
                                    Vector3 temp2D = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                    float cDis = Vector3.Distance(tempDist, temp2D);
                                    if (cDis <= value && cDis < tDis)
                                    {
                                        RaycastHit hit;
                                        if (Physics.Raycast(tempDist, temp2D - tempDist, out hit, value))
                                        {
                                            if (!hit.collider.CompareTag("Wall"))
                                            {
                                                tDis = cDis;
                                                t = mg_g.GetInst.pList[i];
                                            }
                                        }
                                    }
                                }
                            }
                        }


                    }
                }
            }


            target = t;
        }
    }
    /// <summary>
    /// Used by btn_0: prefers enemy champions (Cp) and falls back to any other enemy type within
    /// the same range.
    /// </summary>
    private void searchTargetFunc_seq_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0) return;

        if (p_ctr.control)
        {
            p_ctr t = null;
            float tDis = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive())
                        {
                            if (mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                Vector3 tempDist = new Vector3(tf.position.x, 0, tf.position.z);
                                Vector3 temp2D = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                float cDis = Vector3.Distance(tempDist, temp2D);
                                if (cDis <= value && cDis < tDis)
                                {
                                    RaycastHit hit;
                                    if (Physics.Raycast(tempDist, temp2D - tempDist, out hit, value))
                                    {
                                        if (!hit.collider.CompareTag("Wall"))
                                        {
                                            tDis = cDis;
                                            t = mg_g.GetInst.pList[i];
                                        }
                                    }
                                }
                            }
                        }
                    }

                }
            }
            // Second pass over every non-Cp type, with the same visibility, team, range and wall
            // rules.
            if (t == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        // Every type other than Cp qualifies here, unlike searchTargetFunc_cp_mo,
                        // which only accepts Mo.
                        if (mg_g.GetInst.pList[i].objectType != objectType.Cp)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive())
                            {
                                if (mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                                {
                                    Vector3 tempDist = new Vector3(tf.position.x, 0, tf.position.z);
                                    Vector3 temp2D = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                    float cDis = Vector3.Distance(tempDist, temp2D);
                                    if (cDis <= value && cDis < tDis)
                                    {
                                        RaycastHit hit;
                                        if (Physics.Raycast(tempDist, temp2D - tempDist, out hit, value))
                                        {
                                            if (!hit.collider.CompareTag("Wall"))
                                            {
                                                tDis = cDis;
                                                t = mg_g.GetInst.pList[i];
                                            }
                                        }
                                    }
                                }
                            }
                        }


                    }
                }
            }


            target = t;
        }
    }
    /// <summary>
    /// Enemy champions (Cp) only, with no fallback; target becomes null if none qualifies.
    /// </summary>
    private void searchTargetFuncs_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0) return;

        if (p_ctr.control)
        {
            p_ctr t = null;
            float tDis = Mathf.Infinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive())
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                        {
                            if (mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                            {
                                Vector3 tempDist = new Vector3(tf.position.x, 0, tf.position.z);
                                Vector3 temp2D = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                float cDis = Vector3.Distance(tempDist, temp2D);
                                if (cDis <= value && cDis < tDis)
                                {
                                    RaycastHit hit;
                                    if (Physics.Raycast(tempDist, temp2D - tempDist, out hit, value))
                                    {
                                        if (!hit.collider.CompareTag("Wall"))
                                        {
                                            tDis = cDis;
                                            t = mg_g.GetInst.pList[i];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // As in the other searches, a failed search still overwrites target with null.
            target = t;
        }
    }


}
