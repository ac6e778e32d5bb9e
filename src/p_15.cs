/*
 * Runs one character's five skill buttons over Photon. Each public btn_ method runs on the client
 * that controls the character. It checks the skill's level and cooldown, starts the cooldown and
 * sends a [PunRPC] method to all clients, which play the animation, movement, sound and effects.
 * Damage, crowd control and buffs are worked out only where p_ctr.control is true, then applied
 * through the target's p_sta and p_cc. Every cast of btn_1 to btn_4 adds to a passive stack
 * (pStack), and the basic attack spends one stack for bonus damage. btn_1 and btn_4 keep a recast
 * window open, shown by the skill bar's subSkillSprite. btn_4's three projectiles share one UID so
 * that every client can remove them together.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Every RPC goes through the inherited photonView, so this component needs a PhotonView on the
/// same object. p_ctr supplies the stats, animator, rigidbody, navigation agent and cc state that
/// the skills act on.
/// </summary>
public class p_15 : Photon.MonoBehaviour
{
    public p_ctr p_ctr;
    public Transform tf;
    /// <summary>
    /// setBtnFunc copies these handlers by index onto mg_key's button array, so this array needs at
    /// least as many entries as that one.
    /// </summary>
    public UIEventTrigger[] btnScript;
    /// <summary>
    /// The searchTarget methods write this field, and btn_0 reads it right after
    /// searchTargetFunc_seq_cp. A search that returns early leaves the previous value in place.
    /// </summary>
    public p_ctr target;
    public bool buttonMoving;
    /// <summary>
    /// Ends the setBtn polling loop. The controlling client sets it directly, and every client sets
    /// it when the Sendstop_sb RPC arrives.
    /// </summary>
    public bool btnCheck = false;
    /// <summary>
    /// Index 1 is shown by Sends_1 and index 2 by Sends_2, and while index 2 is active btn_3
    /// refuses to cast. Index 3 is switched off and on again by Delays_3.
    /// </summary>
    public GameObject[] sObjList;
    /// <summary>
    /// Passive stack count, kept between 0 and 3 by pFunc.
    /// </summary>
    public int pStack = 0;
    /// <summary>
    /// Stage of the btn_1 dash. It cycles 0, 0.1, 0.2 and back to 0, and dus_0 resets it to 0 when
    /// the 3-second window ends.
    /// </summary>
    public float qStack = 0;

    /// <summary>
    /// Characters in this list are skipped by searchTargetFunc_s_2.
    /// </summary>
    public List<p_ctr> eList = new List<p_ctr>();
    public List<double> eListTime = new List<double>();
    /// <summary>
    /// Handle to the running dus_0 coroutine. Keeping it lets a new btn_1 cast stop the old timer
    /// and start a fresh 3-second window.
    /// </summary>
    private IEnumerator duTemp;
    /// <summary>
    /// btn_1 ignores any press made before PhotonNetwork.time reaches this value.
    /// </summary>
    public double delayTime_s_0;

    public float sCount = 0;
    public double sCountTime;

    /// <summary>
    /// Holds every projectile spawned by bulletFunc_s_3. Sends_3_off searches it by UID, and
    /// entries stay in the list after they are pooled off.
    /// </summary>
    public List<pb_15_3> rList = new List<pb_15_3>();
    /// <summary>
    /// Holds the same projectiles as rList, but Sendremove_s_3 removes the entries it pools off.
    /// </summary>
    public List<pb_15_3> bulletList_s_3 = new List<pb_15_3>();
    /// <summary>
    /// Cleared when the btn_4 recast fires and when its 15-second window ends.
    /// </summary>
    public List<p_ctr> rHitList = new List<p_ctr>();

    /// <summary>
    /// Handle to the running dus_3 coroutine, so that a new btn_4 first cast can restart the
    /// 15-second window.
    /// </summary>
    private IEnumerator duTemp3;
    /// <summary>
    /// Set to 0.5 seconds after btn_4's first cast. The recast is accepted only once network time
    /// reaches it.
    /// </summary>
    public double delayTime_s_3;

    void Awake()
    {
        // Caches the transform, because tf is read on every cast and inside every RPC.
        tf = transform;
    }

    void OnEnable()
    {
        // Polling starts again each time the object is enabled, and it ends as soon as btnCheck is
        // true.
        StartCoroutine(setBtn());
    }

    /// <summary>
    /// Waits one second before the first try and one second between tries, so the UI is never bound
    /// in the first second after enabling.
    /// </summary>
    IEnumerator setBtn()
    {
        while (!btnCheck)
        {
            yield return new WaitForSeconds(1f);
            setBtnFunc();
        }
    }

    void setBtnFunc()
    {
        // Only the owning client binds the shared key UI. Other clients find nothing to do here
        // and keep polling until Sendstop_sb sets btnCheck.
        if (p_ctr.control)
        {
            // The loop runs over mg_key's array length and reads btnScript with the same index.
            for (int a = 0; a < mg_key.GetInst.btnScript.GetLength(0); a++)
            {
                mg_key.GetInst.btnScript[a].onClick = btnScript[a].onClick;
            }

            // Sets the icons of bar slots 0 to 4 and the sub-icons of slots 1 and 4. Whether those
            // two subSkillSprites are enabled is what btn_1 and btn_4 later test to see if a
            // recast window is open.
            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";

            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_15_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_15_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_15_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_15_3";

            mg_key.GetInst.barList[1].subSkillSprite.spriteName = "s_15_0";
            mg_key.GetInst.barList[4].subSkillSprite.spriteName = "s_15_3_1";

            btnCheck = true;

            // The RPC target is All, so the sender runs Sendstop_sb as well.
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }

    /// <summary>
    /// Received on every client. It ends that client's setBtn loop even though only the owner binds
    /// the UI.
    /// </summary>
    [PunRPC]
    void Sendstop_sb()
    {
        btnCheck = true;
    }

    //패시브
    public float pFunc(int value, float value2 = 0)
    {
        // A positive value adds one stack, capped at 3, and returns 0. A negative value spends one
        // stack if any are left and returns value2 × (0.23 + 0.015 × cLvFunc()); with no stacks it
        // returns 0, and zero does nothing. Example: cLvFunc() = 10 and value2 = 100 give a factor
        // of 0.38, so 38 is returned and pStack drops from 2 to 1.
        float rs = 0;
        if (value > 0)
        {
            pStack++;
            if (pStack > 3)
            {
                pStack = 3;
            }
        }
        else if (value < 0)
        {
            if (pStack > 0)
            {
                rs = value2 * (0.23f + 0.015f * p_ctr.p_sta.cLvFunc());
                pStack--;
            }
        }
        return rs;
    }

    //기본 스킬 코드
    public void btn_0()
    {
        // btnEnableCheck returning true means the press is refused. The agent's enabled state is
        // passed along with the slot index.
        if (p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
        {
            return;
        }

        // Searches within 2.3 units. If the search returns early, target keeps the character
        // chosen by the last search.
        searchTargetFunc_seq_cp(2.3f);

        if (target != null)
        {
            // The cooldown is the inverse of the stat at index 8. A stat of 1.25 gives 0.8
            // seconds, and a stat of 0 gives an infinite float cooldown.
            float cTimeTemp = 1f / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + cTimeTemp;
            StartCoroutine(p_ctr.p_sta.coolView(0,cTimeTemp));

            float ssTemp = 0f;
            // Sends 0.1 when sub_2 is 0 and 0 otherwise. Senda writes the sent value back into
            // sub_2 on every client, so presses alternate between the two attack variants.
            if (p_ctr.anim.GetFloat("sub_2") == 0)
            {
                ssTemp = 0.1f;
            }
            else
            {
                ssTemp = 0f;
            }

            // Sends the target's viewID rather than a reference, so every client can find it. Both
            // positions are captured on the sender, so the facing is the same everywhere.
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, ssTemp, tf.position, target.tf.position);
        }
    }

    /// <summary>
    /// Played on every client: it stops movement, faces the target, plays the attack and, on the
    /// controlling client only, schedules the damage.
    /// </summary>
    [PunRPC]
    void Senda(int value, float value2,Vector3 value3,Vector3 value4)
    {
        //네비게이션 못움직이게
        mg_g.GetInst.cpAudioPlay(p_ctr, 199);
        // When the agent is active, its destination is set to the sender's position at the time of
        // the cast, which keeps it from walking on during the attack.
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value3);
        }
        
        // Uses the target's x and z but this character's own y, so the turn stays horizontal.
        p_ctr.LooAtPosition(new Vector3(value4.x, p_ctr.tf.position.y, value4.z));

        //애니메이션 재생
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        // After 0.35 seconds the state drops back to 0, unless another action has changed it in
        // the meantime.
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));

        // Damage is computed only on the controlling client, so the hit is applied once.
        if (p_ctr.control)
        {
            StartCoroutine(Delaya(value));
        }
    }

    /// <summary>
    /// After 0.2 seconds the target is looked up again by view ID. If it is gone, or if the ID
    /// resolves to the attacker, no damage is dealt.
    /// </summary>
    IEnumerator Delaya(int value)
    {
        yield return new WaitForSeconds(0.2f);

        p_ctr temp = mg_g.GetInst.searchTarget(value);

        if (temp != null && temp != p_ctr)
        {
            // The value returned by criCheck multiplies the damage and is also passed on to
            // func_Hit.
            float criDmgTemp = p_ctr.criCheck(p_ctr,temp);

            float reTemp = p_ctr.p_sta.cur_stat(2);
            // The passive bonus is computed from the stat at index 2 before the critical
            // multiplier is applied, and computing it uses up one pStack.
            reTemp += pFunc(-1, reTemp);
            reTemp *= criDmgTemp;
            float dfTemp = p_ctr.p_sta.cur_stat(10);

            float dfTemp2 = temp.p_sta.cur_stat(4);
            float dfTemp3 = temp.p_sta.cur_stat(18);
            // Damage is base × 100 / (target stat 4 − own stat 10 + 100) × (100 − target stat 18)
            // / 100. Example: base 100, target stat 4 of 50, own stat 10 of 10 and target stat 18
            // of 20 give 100 × 0.714 × 0.8 ≈ 57.1.
            float rs = reTemp * (100 / (dfTemp2 - dfTemp + 100)) * ((100 - dfTemp3) * 0.01f);

            temp.p_sta.func_Hit(rs, p_ctr.view.viewID,200, reason_type.na, true,criDmgTemp);

            // Targets of type Tw or Nx give nothing back. For all other targets, a share of the
            // damage is sent to the attacker's p_sta through Sendha.
            if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx)
            {
                // The share is the damage times own stat 12 percent. For example, 57.1 damage with
                // a stat of 10 gives 5.71, and nothing is sent when the result is 0 or less.
                float haTemp = rs * p_ctr.p_sta.cur_stat(12) * 0.01f;
                if (haTemp > 0)
                {
                    p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, haTemp);
                }
            }
        }
    }

    /// <summary>
    /// Resets the state to 0 only if it still equals the state this action set, so a newer action
    /// started in between is not cut off.
    /// </summary>
    public IEnumerator animReseta(p_ctr value,int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    //특수 스킬 코드
    public void btn_1()
    {
        // This gate applies to both branches below.
        if (PhotonNetwork.time < delayTime_s_0)
        {
            return;
        }

        // A recast is taken when slot 1's sub-icon shows an open window and layer 0 is not already
        // in the skill_0 state. This path skips btnEnableCheck. Any other press goes through the
        // first-cast path below.
        if (mg_key.GetInst.barList[1].subSkillSprite.enabled && p_ctr.anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.skill_0"))
        {
            // spValue holds the skill level, and slTemp is that level minus 1 used as a table
            // index. Level 0 gives -1, and nothing is cast.
            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
            if (slTemp >= 0)
            {
                pFunc(1);

                // The cooldown is the table value scaled by (1 − own stat 7 / 100). A table value
                // of 10 with a stat of 20 gives 8 seconds. Each stage restarts it, so it counts
                // from the latest dash.
                float cTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[1].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + cTimeTemp;
                StartCoroutine(p_ctr.p_sta.coolView(1, cTimeTemp));

                float distemp = 2.7f;
                int mcTemp = 20;
                float adTemp = 2.58f;

                // The third stage dashes further, probes up to 33 steps and, in this branch,
                // closes the recast window at once.
                if (qStack == 0.2f)
                {
                    distemp = 3.3f;
                    mcTemp = 33;
                    adTemp = 2.97f;

                    mg_key.GetInst.barList[1].subSkillSprite.enabled = false;
                }

                //스킬 나아가기
                for (int a = 0; a < mcTemp; a++)
                {
                    // Tests a 0.5-radius sphere at ground level, distemp units ahead. Each time a
                    // collider tagged Wall is found, distemp shrinks by 0.1, for at most mcTemp
                    // tries. Twenty blocked tries take 2.7 down to about 0.7.
                    Collider[] cTemp = Physics.OverlapSphere(new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z) + (p_ctr.tf.forward * distemp), 0.5f);
                    bool con = false;
                    for (int b = 0; b < cTemp.GetLength(0); b++)
                    {
                        if (cTemp[b] != null && cTemp[b].CompareTag("Wall"))
                        {
                            con = true;
                            // Pushes b past the end, which ends the collider scan at the first
                            // wall found.
                            b = cTemp.GetLength(0);
                        }
                    }

                    //벽을 뚫는지 검사
                    if (con == false)
                    {
                        // Pushes a to mcTemp, which ends the probe at the first clear spot and
                        // keeps the distance found there.
                        a = mcTemp;
                    }
                    else
                    {
                        distemp -= 0.1f;
                    }
                }

                // Sends the start position, the offset to face, the impulse strength and the
                // current stage to every client. The impulse is distance × factor, for example 2.7
                // × 2.58 ≈ 6.97 for a clear path.
                photonView.RPC("Sends_0", PhotonTargets.All, tf.position, p_ctr.tf.forward * distemp, distemp * adTemp, qStack, tf.eulerAngles.y);
                // 0 + 0.1 gives 0.1, and 0.1 + 0.1 gives exactly the float 0.2. Adding 0.1 once
                // more passes 0.2, and the stage wraps back to 0.
                qStack += 0.1f;
                if (qStack > 0.2f)
                {
                    qStack = 0;
                }

                // Blocks the basic attack slot for 0.3 seconds after the dash.
                p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + 0.30f;

                // Stops the previous timer so that the 3-second window counts from this cast.
                if (duTemp != null)
                {
                    StopCoroutine(duTemp);
                }

                duTemp = dus_0();
                StartCoroutine(duTemp);
            }
        }
        else
        {
            // The first-cast path does go through the normal btnEnableCheck cooldown check.
            if (p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled))
            {
                return;
            }

            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
            if (slTemp >= 0)
            {
                pFunc(1);

                float cTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[1].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + cTimeTemp;
                StartCoroutine(p_ctr.p_sta.coolView(1,cTimeTemp));

                float distemp = 2.7f;
                int mcTemp = 20;
                float adTemp = 2.58f;

                // Reached in this path when a window still held qStack at 0.2 but the recast
                // branch was not taken. The long dash is used, and the window is reopened just
                // below.
                if (qStack == 0.2f)
                {
                    distemp = 3.3f;
                    mcTemp = 33;
                    adTemp = 2.97f;
                }

                //스킬 나아가기
                for (int a = 0; a < mcTemp; a++)
                {
                    Collider[] cTemp = Physics.OverlapSphere(new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z) + (p_ctr.tf.forward * distemp), 0.5f);
                    bool con = false;
                    for (int b = 0; b < cTemp.GetLength(0); b++)
                    {
                        if (cTemp[b] != null && cTemp[b].CompareTag("Wall"))
                        {
                            con = true;
                            b = cTemp.GetLength(0);
                        }
                    }

                    //벽을 뚫는지 검사
                    if (con == false)
                    {
                        a = mcTemp;
                    }
                    else
                    {
                        distemp -= 0.1f;
                    }
                }

                photonView.RPC("Sends_0", PhotonTargets.All, tf.position, p_ctr.tf.forward * distemp, distemp * adTemp, qStack, tf.eulerAngles.y);
                qStack += 0.1f;
                if (qStack > 0.2f)
                {
                    qStack = 0;
                }

                p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + 0.30f;

                // Opens the recast window. The next presses then take the branch above until the
                // third stage or dus_0 closes it.
                mg_key.GetInst.barList[1].subSkillSprite.enabled = true;

                if (duTemp != null)
                {
                    StopCoroutine(duTemp);
                }

                duTemp = dus_0();
                StartCoroutine(duTemp);
            }
        }
    }

    /// <summary>
    /// Closes the btn_1 recast window 3 seconds after the last cast and resets the stage, so the
    /// next press starts again at stage 0.
    /// </summary>
    IEnumerator dus_0()
    {
        yield return new WaitForSeconds(3f);
        qStack = 0;
        mg_key.GetInst.barList[1].subSkillSprite.enabled = false;
    }

    /// <summary>
    /// Played on every client. It turns off navigation, faces the dash point, applies a physics
    /// impulse and spawns the effect for the received stage.
    /// </summary>
    [PunRPC]
    void Sends_0(Vector3 value, Vector3 value2, float value3, float value4, float value5)
    {
        //네비게이션 못움직이게
        p_ctr.Navi.enabled = false;

        // value + value2 is the dash end point computed by the sender. Only its x and z are used.
        p_ctr.LooAtPosition(new Vector3((value + value2).x, p_ctr.tf.position.y, (value + value2).z));

        //애니메이션 재생
        p_ctr.animLock = false;
        p_ctr.rotLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        p_ctr.anim.SetFloat("sub_10", value4);
        // The third stage holds its animation state 0.5 seconds, and the first two stages hold it
        // 0.4 seconds.
        if (value4 == 0.2f)
        {
            StartCoroutine(animResets_3(p_ctr, 10, 0.5f));
        }
        else
        {
            StartCoroutine(animResets_3(p_ctr, 10, 0.4f));
        }

        //나아가기
        p_ctr.Navi.enabled = false;
        p_ctr.rigid.isKinematic = false;
        p_ctr.rigid.useGravity = true;
        p_ctr.rigid.velocity = Vector3.zero;
        // Turns on the rigidbody with zero velocity and pushes it along the current forward with
        // the received strength.
        p_ctr.rigid.AddForce(tf.forward * value3, ForceMode.Impulse);

        //잠시 기절시킴
        if (p_ctr.p_cc.ccEndCoroutine != null)
        {
            // Stops any running ccEnd coroutine so that only the one for this dash is left, with a
            // duration of 0.48 seconds for the third stage and 0.38 seconds for the others.
            StopCoroutine(p_ctr.p_cc.ccEndCoroutine);
        }
        if (value4 == 0.2f)
        {
            p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd(1, 0.48f);
        }
        else
        {
            p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd(1, 0.38f);
        }
        StartCoroutine(p_ctr.p_cc.ccEndCoroutine);

        // The stage picks the effect pool entry: 88 for stage 0, 89 for 0.1 and 90 for 0.2. Any
        // other value falls back to 88.
        int indexTemp = 88;

        if (value4 == 0f)
        {
            indexTemp = 88;
        }
        else if (value4 == 0.1f)
        {
            indexTemp = 89;
        }
        else if (value4 == 0.2f)
        {
            indexTemp = 90;
        }

        //스킬 이펙트 생성
        GameObject objTemp = mg_g.GetInst.sObjPool[indexTemp].poolTemp.NewItem(mg_g.GetInst.sObjList[indexTemp]);
        // The effect is placed at the sender's start position at ground height and turned to the
        // sender's yaw.
        objTemp.transform.position = new Vector3(value.x, 0f, value.z);
        objTemp.transform.rotation = Quaternion.Euler(0f, value5, 0f);

        // The effect gets its owner, this component and the team. The third stage also sets asw on
        // it.
        pb_15_0 p_15_0Temp = objTemp.GetComponent<pb_15_0>();

        p_15_0Temp.owner = p_ctr;
        p_15_0Temp.owner_p_15 = this;
        p_15_0Temp.team = p_ctr.team;

        // The sound is delayed by stage: index 202 or 204 after 0.1 seconds, and 206 after 0.2
        // seconds for the third stage.
        if (value4 == 0f)
        {
            StartCoroutine(Delays_0(0.1f, 202));
        }
        else if (value4 == 0.1f)
        {
            StartCoroutine(Delays_0(0.1f, 204));
        }
        else if (value4 == 0.2f)
        {
            p_15_0Temp.asw = true;
            StartCoroutine(Delays_0(0.2f, 206));
        }
    }

    /// <summary>
    /// Plays the given sound on this character after time seconds.
    /// </summary>
    IEnumerator Delays_0(float time, int index)
    {
        yield return new WaitForSeconds(time);
        mg_g.GetInst.cpAudioPlay(p_ctr, index);
    }

    /// <summary>
    /// Cast on the owner. It checks the cooldown and level, adds a passive stack, starts the
    /// cooldown and sends Sends_1 with the skill level index.
    /// </summary>
    public void btn_2()
    {
        if (p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled))
        {
            return;
        }

        // This skill reads its level from spValue[1], and its table is sList[2].
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (slTemp >= 0)
        {
            pFunc(1);

            float cTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[2].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + cTimeTemp;
            StartCoroutine(p_ctr.p_sta.coolView(2, cTimeTemp));

            photonView.RPC("Sends_1", PhotonTargets.All, tf.position, slTemp);
        }
    }

    /// <summary>
    /// Played on every client. It halts movement, plays skill_1 and shows sObjList[1]. After that,
    /// only the controlling client finds targets and deals damage.
    /// </summary>
    [PunRPC]
    void Sends_1(Vector3 value, int slTemp)
    {
        //네비게이션 못움직이게
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value);
        }

        //애니메이션 재생
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_1");
        p_ctr.anim.SetInteger("state", 11);
        StartCoroutine(animResets_2(p_ctr, 11, 0.3f));


        mg_g.GetInst.cpAudioPlay(p_ctr, 207);
        sObjList[1].SetActive(true);

        // Clients that do not control the character stop here, so damage and cc are applied once.
        if (!p_ctr.control)
        {
            return;
        }

        // These are the bonus value of stat 2 and the level-indexed table values: base damage,
        // bonus scaling and the cc parameter.
        float aTemp = p_ctr.p_sta.cur_stat_add(2);

        float reTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[2].value0[slTemp]);
        float srTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[2].value1[slTemp]);
        float dfTemp = p_ctr.p_sta.cur_stat(10);

        float ccTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[2].value2[slTemp]);

        List<p_ctr> listTemp = new List<p_ctr>();

        //넓게 범위 검색
        for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
        {
            if (mg_g.GetInst.pList[a] != null)
            {
                if (mg_g.GetInst.pList[a].objectType == objectType.Cp || mg_g.GetInst.pList[a].objectType == objectType.Mo)
                {
                    // Only types Cp and Mo whose body sprite alpha is exactly 1, whose objects are
                    // active, and whose team is neither 0 nor the caster's team can be hit.
                    if (mg_g.GetInst.pList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[a].gameObject.GetActive() && mg_g.GetInst.pList[a].team != 0 && mg_g.GetInst.pList[a].team != p_ctr.team)
                    {
                        // The distance is measured on the x–z plane, so height does not count.
                        // Anything within 3 units is hit, and no wall check is made.
                        float disTemp = Vector3.Distance(new Vector3(tf.position.x, 0f, tf.position.z), new Vector3(mg_g.GetInst.pList[a].transform.position.x, 0f, mg_g.GetInst.pList[a].transform.position.z));

                        if (disTemp <= 3f)
                        {
                            listTemp.Add(mg_g.GetInst.pList[a]);
                        }
                    }
                }
            }
        }

        for (int a = 0; a < listTemp.Count; a++)
        {
            float infTemp = listTemp[a].p_sta.cur_stat(4);
            float dfTemp2 = listTemp[a].p_sta.cur_stat(18);
            // Damage is (base + bonus stat × scaling) with the same mitigation as the basic
            // attack. Example: base 50, bonus 40, scaling 0.5, target stat 4 of 30, own stat 10 of
            // 0 and target stat 18 of 0 give 70 × 100 / 130 ≈ 53.8.
            float rs = (reTemp + (aTemp * srTemp)) * (100 / (infTemp - dfTemp + 100)) * ((100 - dfTemp2) * 0.01f);

            listTemp[a].p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na,true,1);
            // Applies cc type 4 with the table's value to each target hit.
            listTemp[a].p_cc.ccFunc(4,new float[]{ccTemp}, listTemp[a], p_ctr);
        }
    }

    /// <summary>
    /// Cast on the owner. It dashes forward as far as walls allow, broadcasts the dash, and then
    /// calls sd_onFunc locally with a value scaled by the skill level.
    /// </summary>
    public void btn_3()
    {
        // No cast is made while sObjList[2] is still active from the previous use.
        if (sObjList[2].GetActive())
        {
            return;
        }
        if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
        {
            return;
        }

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (slTemp >= 0)
        {
            pFunc(1);

            //장애물 넘는지 확인
            float distemp = 3.5f;
            // The same wall probe as btn_1, starting at 3.5 units with up to 35 steps of 0.1. If
            // every step is blocked, the distance ends near 0.
            for (int a = 0; a < 35; a++)
            {
                Collider[] cTemp = Physics.OverlapSphere(new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z) + (p_ctr.tf.forward * distemp), 0.5f);
                bool con = false;
                for (int b = 0; b < cTemp.GetLength(0); b++)
                {
                    if (cTemp[b] != null && cTemp[b].CompareTag("Wall"))
                    {
                        con = true;
                        b = cTemp.GetLength(0);
                    }
                }

                //벽을 뚫는지 검사
                if (con == false)
                {
                    a = 35;
                }
                else
                {
                    distemp -= 0.1f;
                }
            }

            float cTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[3].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + cTimeTemp;
            StartCoroutine(p_ctr.p_sta.coolView(3, cTimeTemp));

            // The impulse is the distance × 3.16, so a clear 3.5-unit path gives about 11.06.
            photonView.RPC("Sends_2", PhotonTargets.All, tf.position, p_ctr.tf.forward * distemp, distemp * 3.16f);

            float aTemp = p_ctr.p_sta.cur_stat_add(2);
            float reTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[3].value0[slTemp]);
            float srTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[3].value1[slTemp]) * aTemp;

            // The first argument is a random int from 1 to 999998, since the int form of
            // Random.Range excludes the top value. The amount is the base table value plus the
            // scaled bonus stat.
            p_ctr.sd_onFunc(Random.Range(1, 999999), reTemp + srTemp, 2f);
        }
    }

    /// <summary>
    /// Played on every client: two sounds, a turn toward the dash end point, an impulse and a
    /// replaced ccEnd of 0.32 seconds. At the end it activates sObjList[2], which blocks btn_3.
    /// </summary>
    [PunRPC]
    void Sends_2(Vector3 value, Vector3 value2, float value3)
    {
        p_ctr.Navi.enabled = false;

        mg_g.GetInst.cpAudioPlay(p_ctr, 208);
        mg_g.GetInst.cpAudioPlay(p_ctr, 209);

        p_ctr.LooAtPosition(new Vector3((value + value2).x, p_ctr.tf.position.y, (value + value2).z));

        //애니메이션 재생
        p_ctr.animLock = false;
        p_ctr.rotLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animResets_3(p_ctr, 12, 0.35f));

        //이동하기
        p_ctr.Navi.enabled = false;
        p_ctr.rigid.isKinematic = false;
        p_ctr.rigid.useGravity = true;
        p_ctr.rigid.velocity = Vector3.zero;
        p_ctr.rigid.AddForce(tf.forward * value3, ForceMode.Impulse);

        //잠시 기절시킴
        if (p_ctr.p_cc.ccEndCoroutine != null)
        {
            StopCoroutine(p_ctr.p_cc.ccEndCoroutine);
        }
        p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd(1, 0.32f);
        StartCoroutine(p_ctr.p_cc.ccEndCoroutine);

        sObjList[2].SetActive(true);
    }

    /// <summary>
    /// Like animReseta, but when the state is unchanged it also plays run on the owner if the
    /// joystick is pressed, and idle otherwise. If the state has already gone back to 0 or 1, it
    /// only clears animLock.
    /// </summary>
    public IEnumerator animResets_2(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);

        if (value.anim.GetInteger("state") == state)
        {
            p_ctr.animLock = false;
            p_ctr.anim.SetTime(0);
            // Only the controlling client's joystick decides run; every other client falls back to
            // idle.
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

    /// <summary>
    /// One button with two modes: a first cast that opens a 15-second window, and a recast inside
    /// that window that fires the triple projectile.
    /// </summary>
    public void btn_4()
    {
        // The recast ignores btnEnableCheck and the cooldown. It waits only until delayTime_s_3,
        // which is 0.5 seconds after the first cast.
        if (mg_key.GetInst.barList[4].subSkillSprite.enabled)
        {
            if (PhotonNetwork.time >= delayTime_s_3)
            {
                pFunc(1);

                // Clears rHitList and closes the window before sending, so this window allows only
                // one recast.
                rHitList.Clear();
                mg_key.GetInst.barList[4].subSkillSprite.enabled = false;

                // A random UID is made once here and sent to every client, so all copies of the
                // three projectiles carry the same ID.
                photonView.RPC("Sends_3_sub", PhotonTargets.All, tf.position, tf.forward, p_ctr.bulletPosition[0].position,Random.Range(1, 999999));
            }
        }
        else
        {
            // The first cast goes through the normal cooldown check and reads its level from
            // spValue[3].
            if (p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled))
            {
                return;
            }

            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
            if (slTemp >= 0)
            {
                pFunc(1);

                float cTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[4].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + cTimeTemp;
                StartCoroutine(p_ctr.p_sta.coolView(4, cTimeTemp));

                photonView.RPC("Sends_3", PhotonTargets.All, tf.position);

                // Makes the recast wait at least 0.5 seconds after this cast.
                delayTime_s_3 = PhotonNetwork.time + 0.5d;
                mg_key.GetInst.barList[4].subSkillSprite.enabled = true;

                //피해량 증가 버프
                float rsTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[4].value1[slTemp]);
                // Sends a buff to all clients through p_ctr's view, with type 8, a duration
                // argument of 15, the level's value1 and the current network time.
                p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 8, 15f, rsTemp, PhotonNetwork.time, 2);

                // Stops the previous timer so the window counts a full 15 seconds from this cast.
                if (duTemp3 != null)
                {
                    StopCoroutine(duTemp3);
                }

                duTemp3 = dus_3();
                StartCoroutine(duTemp3);
            }
        }
    }

    /// <summary>
    /// Closes the btn_4 window 15 seconds after the first cast if no recast has closed it first.
    /// </summary>
    IEnumerator dus_3()
    {
        yield return new WaitForSeconds(15f);
        rHitList.Clear();
        mg_key.GetInst.barList[4].subSkillSprite.enabled = false;
    }

    /// <summary>
    /// Played on every client for the first cast of btn_4. It plays skill_3 with sub_13 set to 0
    /// and restarts sObjList[3].
    /// </summary>
    [PunRPC]
    void Sends_3(Vector3 value)
    {
        //네비게이션 못움직이게
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value);
        }

        mg_g.GetInst.cpAudioPlay(p_ctr, 210);

        //애니메이션 재생
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        p_ctr.anim.SetFloat("sub_13", 0);
        StartCoroutine(animResets_2(p_ctr, 13, 0.35f));

        StartCoroutine(Delays_3());
        
    }

    IEnumerator Delays_3()
    {
        // Turning the object off and back on 0.05 seconds later re-enables it even if it was
        // already active, which makes Unity call OnDisable and OnEnable again.
        sObjList[3].SetActive(false);
        yield return new WaitForSeconds(0.05f);
        sObjList[3].SetActive(true);
    }

    /// <summary>
    /// Played on every client for the recast. It faces one unit along the sender's forward, plays
    /// skill_3 with sub_13 set to 0.1, and spawns the projectiles after a delay.
    /// </summary>
    [PunRPC]
    void Sends_3_sub(Vector3 value, Vector3 value2, Vector3 value3, int value4)
    {
        //네비게이션 못움직이게
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value);
        }

        p_ctr.LooAtPosition(value + value2);
        //애니메이션 재생
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        p_ctr.anim.SetFloat("sub_13", 0.1f);
        StartCoroutine(animReseta(p_ctr, 13, 0.35f));


        StartCoroutine(bulletFunc_s_3(value, value2, value3,value4));
        mg_g.GetInst.cpAudioPlay(p_ctr, 212);
    }

    //스킬 불렛 함수
    IEnumerator bulletFunc_s_3(Vector3 value, Vector3 value2, Vector3 value3,int value4)
    {
        // After 0.2 seconds it takes three projectiles from pool entry 91 and starts them all one
        // unit above the muzzle position the sender sent.
        yield return new WaitForSeconds(0.2f);

        mg_g.GetInst.cpAudioPlay(p_ctr, 211);

        //a 불렛 생성
        GameObject objTemp = mg_g.GetInst.sObjPool[91].poolTemp.NewItem(mg_g.GetInst.sObjList[91]);
        objTemp.transform.position = value3 + new Vector3(0, 1, 0);

        //a 불렛 설정
        pb_15_3 scriptTemp = objTemp.GetComponent<pb_15_3>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_15 = this;
        scriptTemp.team = p_ctr.team;
        Vector3 dirTemp = value + value2;
        // The first projectile faces the sender's forward point at its own height, which keeps it
        // level.
        scriptTemp.tf.LookAt(new Vector3(dirTemp.x, scriptTemp.tf.position.y, dirTemp.z));

        rList.Add(scriptTemp);
        bulletList_s_3.Add(scriptTemp);


        // The other two are turned 15 degrees to each side of that yaw, which makes a 30-degree
        // spread.
        float rotTemp = scriptTemp.tf.eulerAngles.y;

        //b 불렛 생성
        objTemp = mg_g.GetInst.sObjPool[91].poolTemp.NewItem(mg_g.GetInst.sObjList[91]);
        objTemp.transform.position = value3 + new Vector3(0, 1, 0);
        objTemp.transform.rotation = Quaternion.Euler(0, rotTemp - 15, 0);

        //b 불렛 설정
        scriptTemp = objTemp.GetComponent<pb_15_3>();
        // Each projectile shares the sent UID and is added to both lists, so either removal RPC
        // can find it.
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_15 = this;
        scriptTemp.team = p_ctr.team;

        rList.Add(scriptTemp);
        bulletList_s_3.Add(scriptTemp);

        //c 불렛 생성
        objTemp = mg_g.GetInst.sObjPool[91].poolTemp.NewItem(mg_g.GetInst.sObjList[91]);
        objTemp.transform.position = value3 + new Vector3(0, 1, 0);
        objTemp.transform.rotation = Quaternion.Euler(0, rotTemp + 15, 0);


        //c 불렛 설정
        scriptTemp = objTemp.GetComponent<pb_15_3>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_15 = this;
        scriptTemp.team = p_ctr.team;

        rList.Add(scriptTemp);
        bulletList_s_3.Add(scriptTemp);
    }

    /// <summary>
    /// Pools off every active projectile in rList that carries the given UID. The entries stay in
    /// rList.
    /// </summary>
    [PunRPC]
    public void Sends_3_off(int value)
    {
        for (int a = 0; a < rList.Count; a++)
        {
            if (rList[a] != null && rList[a].gameObject.GetActive() && rList[a].UID == value)
            {
                StartCoroutine(mg_g.GetInst.poolOff(rList[a].gameObject, 0, 91));
            }
        }
    }

    /// <summary>
    /// Pools off and removes every bulletList_s_3 entry with the given UID. It then spawns the
    /// effect from pool entry 64 at pos and hands it to poolOff with argument 1.
    /// </summary>
    [PunRPC]
    void Sendremove_s_3(int uid,int index,Vector3 pos)
    {
        for (int a = 0; a < bulletList_s_3.Count; a++)
        {
            if (bulletList_s_3[a].UID == uid)
            {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_3[a].gameObject, 0,index));
                // a-- makes up for the shift caused by RemoveAt, so the entry that moves into this
                // index is checked too.
                bulletList_s_3.RemoveAt(a);
                a--;
            }
        }

        GameObject objTemp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        objTemp.transform.position = pos;

        StartCoroutine(mg_g.GetInst.poolOff(objTemp, 1,64));
    }

    public IEnumerator animResets_3(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    /// <summary>
    /// Moves this transform to the received position.
    /// </summary>
    [PunRPC]
    void Sendinfo(Vector3 value)
    {
        tf.position = value;
    }

    /// <summary>
    /// Picks the nearest enemy of any type within value units. If the scan is off (stTemp == 0) or
    /// this client does not control the character, it returns early and target keeps its old value.
    /// </summary>
    void searchTargetFunc_near(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (!p_ctr.control)
        {
            return;
        }

        p_ctr tempP_ctr = null;

        // min starts at infinity, and the strict < keeps the first candidate found when two are at
        // the same distance.
        float min = Mathf.Infinity;
        for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
        {
            if (mg_g.GetInst.pList[a] != null)
            {
                if (mg_g.GetInst.pList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[a].gameObject.GetActive() && mg_g.GetInst.pList[a].team != 0 && mg_g.GetInst.pList[a].team != p_ctr.team)
                {
                    // Both points are flattened to y = 0, so distance and ray ignore height.
                    Vector3 v1 = new Vector3(tf.position.x, 0f, tf.position.z);
                    Vector3 v2 = new Vector3(mg_g.GetInst.pList[a].transform.position.x, 0f, mg_g.GetInst.pList[a].transform.position.z);
                    float distanceTemp = Vector3.Distance(v1, v2);

                    RaycastHit hit;
                    // A ray of length value is cast toward the candidate. The first collider it
                    // hits must exist and must not be tagged Wall, so a candidate the ray misses
                    // entirely is skipped.
                    if (distanceTemp <= value && distanceTemp < min && Physics.Raycast(v1, v2 - v1, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        min = distanceTemp;
                        tempP_ctr = mg_g.GetInst.pList[a];
                    }
                }
            }
        }
        // Becomes null when nothing qualified.
        target = tempP_ctr;
    }

    /// <summary>
    /// Like searchTargetFunc_near, but Mo targets are considered only when no Cp target passes the
    /// checks.
    /// </summary>
    void searchTargetFunc_cp_mo(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (!p_ctr.control)
        {
            return;
        }

        p_ctr tempP_ctr = null;

        float min = Mathf.Infinity;

        //플레이어 우선
        for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
        {
            if (mg_g.GetInst.pList[a] != null)
            {
                if (mg_g.GetInst.pList[a].objectType == objectType.Cp)
                {
                    if (mg_g.GetInst.pList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[a].gameObject.GetActive() && mg_g.GetInst.pList[a].team != 0 && mg_g.GetInst.pList[a].team != p_ctr.team)
                    {
                        Vector3 v1 = new Vector3(tf.position.x, 0f, tf.position.z);
                        Vector3 v2 = new Vector3(mg_g.GetInst.pList[a].transform.position.x, 0f, mg_g.GetInst.pList[a].transform.position.z);
                        float distanceTemp = Vector3.Distance(v1, v2);

                        RaycastHit hit;
                        if (distanceTemp <= value && distanceTemp < min && Physics.Raycast(v1, v2 - v1, out hit, value) && !hit.collider.CompareTag("Wall"))
                        {
                            min = distanceTemp;
                            tempP_ctr = mg_g.GetInst.pList[a];
                        }
                    }
                }
            }
        }

        //플레이어가 없는 경우 몹 찾는다.
        if (tempP_ctr == null)
        {
            // Second pass over type Mo, used only when the Cp pass found nothing.
            for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
            {
                if (mg_g.GetInst.pList[a] != null)
                {
                    if (mg_g.GetInst.pList[a].objectType == objectType.Mo)
                    {
                        if (mg_g.GetInst.pList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[a].gameObject.GetActive() && mg_g.GetInst.pList[a].team != 0 && mg_g.GetInst.pList[a].team != p_ctr.team)
                        {
                            Vector3 v1 = new Vector3(tf.position.x, 0f, tf.position.z);
                            Vector3 v2 = new Vector3(mg_g.GetInst.pList[a].transform.position.x, 0f, mg_g.GetInst.pList[a].transform.position.z);
                            float distanceTemp = Vector3.Distance(v1, v2);

                            RaycastHit hit;
                            if (distanceTemp <= value && distanceTemp < min && Physics.Raycast(v1, v2 - v1, out hit, value) && !hit.collider.CompareTag("Wall"))
                            {
                                min = distanceTemp;
                                tempP_ctr = mg_g.GetInst.pList[a];
                            }
                        }
                    }
                }
            }
        }

        target = tempP_ctr;
    }

    /// <summary>
    /// btn_0 uses this search. It prefers Cp targets and, when none qualifies, takes the nearest
    /// target of any other type under the same range and ray checks.
    /// </summary>
    void searchTargetFunc_seq_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (!p_ctr.control)
        {
            return;
        }

        p_ctr tempP_ctr = null;

        float min = Mathf.Infinity;

        //플레이어 우선
        for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
        {
            if (mg_g.GetInst.pList[a] != null)
            {
                if (mg_g.GetInst.pList[a].objectType == objectType.Cp)
                {
                    if (mg_g.GetInst.pList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[a].gameObject.GetActive() && mg_g.GetInst.pList[a].team != 0 && mg_g.GetInst.pList[a].team != p_ctr.team)
                    {
                        Vector3 v1 = new Vector3(tf.position.x, 0f, tf.position.z);
                        Vector3 v2 = new Vector3(mg_g.GetInst.pList[a].transform.position.x, 0f, mg_g.GetInst.pList[a].transform.position.z);
                        float distanceTemp = Vector3.Distance(v1, v2);

                        RaycastHit hit;
                        if (distanceTemp <= value && distanceTemp < min && Physics.Raycast(v1, v2 - v1, out hit, value) && !hit.collider.CompareTag("Wall"))
                        {
                            min = distanceTemp;
                            tempP_ctr = mg_g.GetInst.pList[a];
                        }
                    }
                }
            }
        }

        //플레이어가 없는 경우 몬스터 또는 타워 찾는다.
        if (tempP_ctr == null)
        {
            for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
            {
                if (mg_g.GetInst.pList[a] != null)
                {
                    // Any type other than Cp is accepted here, so Mo and every other objectType
                    // can be picked.
                    if (mg_g.GetInst.pList[a].objectType != objectType.Cp)
                    {
                        if (mg_g.GetInst.pList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[a].gameObject.GetActive() && mg_g.GetInst.pList[a].team != 0 && mg_g.GetInst.pList[a].team != p_ctr.team)
                        {
                            Vector3 v1 = new Vector3(tf.position.x, 0f, tf.position.z);
                            Vector3 v2 = new Vector3(mg_g.GetInst.pList[a].transform.position.x, 0f, mg_g.GetInst.pList[a].transform.position.z);
                            float distanceTemp = Vector3.Distance(v1, v2);

                            RaycastHit hit;
                            if (distanceTemp <= value && distanceTemp < min && Physics.Raycast(v1, v2 - v1, out hit, value) && !hit.collider.CompareTag("Wall"))
                            {
                                min = distanceTemp;
                                tempP_ctr = mg_g.GetInst.pList[a];
                            }
                        }
                    }
                }
            }
        }

        target = tempP_ctr;
    }

    /// <summary>
    /// Considers only Cp targets, with the same checks and no fallback.
    /// </summary>
    void searchTargetFuncs_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (!p_ctr.control)
        {
            return;
        }

        p_ctr tempP_ctr = null;

        float min = Mathf.Infinity;

        //플레이어 우선
        for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
        {
            if (mg_g.GetInst.pList[a] != null)
            {
                if (mg_g.GetInst.pList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[a].gameObject.GetActive() && mg_g.GetInst.pList[a].objectType == objectType.Cp && mg_g.GetInst.pList[a].team != 0 && mg_g.GetInst.pList[a].team != p_ctr.team)
                {
                    Vector3 v1 = new Vector3(tf.position.x, 0f, tf.position.z);
                    Vector3 v2 = new Vector3(mg_g.GetInst.pList[a].transform.position.x, 0f, mg_g.GetInst.pList[a].transform.position.z);
                    float distanceTemp = Vector3.Distance(v1, v2);

                    RaycastHit hit;
                    if (distanceTemp <= value && distanceTemp < min && Physics.Raycast(v1, v2 - v1, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        min = distanceTemp;
                        tempP_ctr = mg_g.GetInst.pList[a];
                    }
                }
            }
        }

        target = tempP_ctr;
    }

    /// <summary>
    /// Reads Cp from playerList first, then falls back to Mo from pList. It does no ray check and
    /// skips any character already in eList.
    /// </summary>
    void searchTargetFunc_s_2(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (!p_ctr.control)
        {
            return;
        }

        p_ctr tempP_ctr = null;

        float min = Mathf.Infinity;

        //플레이어 우선
        for (int a = 0; a < mg_g.GetInst.playerList.Count; a++)
        {
            if (mg_g.GetInst.playerList[a] != null)
            {
                if (mg_g.GetInst.playerList[a].objectType == objectType.Cp && mg_g.GetInst.playerList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.playerList[a].gameObject.GetActive() && mg_g.GetInst.playerList[a].team != 0 && mg_g.GetInst.playerList[a].team != p_ctr.team)
                {
                    Vector3 v1 = new Vector3(tf.position.x, 0f, tf.position.z);
                    Vector3 v2 = new Vector3(mg_g.GetInst.playerList[a].transform.position.x, 0f, mg_g.GetInst.playerList[a].transform.position.z);
                    float distanceTemp = Vector3.Distance(v1, v2);

                    if (distanceTemp <= value && distanceTemp < min)
                    {
                        // Only candidates that are closer than the current best are checked
                        // against eList; a character found in eList cannot become the target.
                        bool checkTemp = false;
                        for (int b = 0; b < eList.Count; b++)
                        {
                            if (eList[b] == mg_g.GetInst.playerList[a])
                            {
                                checkTemp = true;
                            }
                        }
                        if (!checkTemp)
                        {
                            min = distanceTemp;
                            tempP_ctr = mg_g.GetInst.playerList[a];
                        }
                    }
                }
            }
        }

        //플레이어가 없는 경우 몹 찾는다.
        if (tempP_ctr == null)
        {
            for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
            {
                if (mg_g.GetInst.pList[a] != null)
                {
                    if (mg_g.GetInst.pList[a].objectType == objectType.Mo)
                    {
                        if (mg_g.GetInst.pList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[a].gameObject.GetActive() && mg_g.GetInst.pList[a].team != 0 && mg_g.GetInst.pList[a].team != p_ctr.team)
                        {
                            Vector3 v1 = new Vector3(tf.position.x, 0f, tf.position.z);
                            Vector3 v2 = new Vector3(mg_g.GetInst.pList[a].transform.position.x, 0f, mg_g.GetInst.pList[a].transform.position.z);
                            float distanceTemp = Vector3.Distance(v1, v2);

                            if (distanceTemp <= value && distanceTemp < min)
                            {
                                bool checkTemp = false;
                                for (int b = 0; b < eList.Count; b++)
                                {
                                    if (eList[b] == mg_g.GetInst.pList[a])
                                    {
                                        checkTemp = true;
                                    }
                                }
                                if (!checkTemp)
                                {
                                    min = distanceTemp;
                                    tempP_ctr = mg_g.GetInst.pList[a];
                                }
                            }
                        }
                    }
                }
            }
        }
        target = tempP_ctr;
    }

    /// <summary>
    /// Picks the nearest Cp from playerList that stands higher than y = 0.1 and within value units.
    /// It does no ray check and has no fallback.
    /// </summary>
    void searchTargetFunc_s_3(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (!p_ctr.control)
        {
            return;
        }

        p_ctr tempP_ctr = null;

        float min = Mathf.Infinity;

        //플레이어 우선
        for (int a = 0; a < mg_g.GetInst.playerList.Count; a++)
        {
            if (mg_g.GetInst.playerList[a] != null)
            {
                if (mg_g.GetInst.playerList[a].objectType == objectType.Cp)
                {
                    if (mg_g.GetInst.playerList[a].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.playerList[a].gameObject.GetActive() && mg_g.GetInst.playerList[a].team != 0 && mg_g.GetInst.playerList[a].team != p_ctr.team)
                    {
                        if (mg_g.GetInst.playerList[a].tf.position.y > 0.1f)
                        {
                            Vector3 v1 = new Vector3(tf.position.x, 0f, tf.position.z);
                            Vector3 v2 = new Vector3(mg_g.GetInst.playerList[a].transform.position.x, 0f, mg_g.GetInst.playerList[a].transform.position.z);
                            float distanceTemp = Vector3.Distance(v1, v2);

                            // The height check above uses the real y, but the distance is measured
                            // on the flattened x–z plane.
                            if (distanceTemp <= value && distanceTemp < min)
                            {
                                min = distanceTemp;
                                tempP_ctr = mg_g.GetInst.playerList[a];
                            }
                        }
                    }
                }
            }
        }

        target = tempP_ctr;
    }
}
