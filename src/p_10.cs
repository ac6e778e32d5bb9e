/*
 * Runs one character's five skill buttons and a gauge ability over Photon, using RPCs so that
 * every client sees the same result. Each public btn_N method runs on the client that controls the
 * character. It checks the cooldown, picks a target and stamps p_sta.btnTime, then sends an RPC to
 * all clients. The RPC handlers play animation and audio and spawn pooled objects on every client.
 * Damage and crowd-control coroutines then act only where p_ctr.control is true. State shared
 * across calls includes target, qanim, sCount, eList/eListTime and sObjList[2], which marks the
 * brief window after a btn_3 dash.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;



public class p_10 : Photon.MonoBehaviour {
    /// <summary>
    /// Owning character controller, used for stats, animator, navigation agent, rigidbody and team.
    /// </summary>
    public p_ctr p_ctr;
    public Transform tf;

    /// <summary>
    /// Local button handlers whose onClick delegates are copied onto the shared mg_key buttons by
    /// index. The array must be at least as long as mg_key's own button array.
    /// </summary>
    public UIEventTrigger[] btnScript;
    /// <summary>
    /// Last result of a searchTargetFunc_* call. The search methods leave it unchanged when they
    /// return early, so callers read whatever was picked most recently.
    /// </summary>
    public p_ctr target;

    /// <summary>
    /// Set to true once the key bindings have been installed, which ends the one-second polling
    /// coroutine. The RPC sets it on remote copies too.
    /// </summary>
    public bool buttonMoving;
    public bool btnCheck;

    /// <summary>
    /// Targets recently hit by btn_3, kept in parallel with eListTime: index i in one list matches
    /// index i in the other. searchTargetFunc_s_2 skips these targets until their expiry time
    /// passes.
    /// </summary>
    public List<p_ctr> eList = new List<p_ctr>();
    /// <summary>
    /// PhotonNetwork.time at which the eList entry at the same index expires. Entries are added and
    /// removed together to keep both lists aligned.
    /// </summary>
    public List<double> eListTime = new List<double>();

    /// <summary>
    /// Projectiles from the 0.2 branch of bulletFunc_s_0, tracked so that Sendremove_s_0 can find
    /// them by UID and return them to the pool.
    /// </summary>
    public List<pb_10_0_1> bulletList_s_0 = new List<pb_10_0_1>();
    /// <summary>
    /// Effect objects toggled by the skills. Index 0 is switched by Sends_0_ready and cleared by
    /// some btn_1 branches. Index 2 stays active for the short window after a btn_3 dash.
    /// </summary>
    public GameObject[] sObjList;

    public float pGauge;
    /// <summary>
    /// Selects the btn_1 variant sent as value3. Below 0.2 spawns the basic projectile, exactly 0.2
    /// spawns the tracked projectile, and above 0.2 spawns the follow-up. Casting btn_1 during the
    /// dash window adds 0.3.
    /// </summary>
    public float qanim;
    /// <summary>
    /// btn_3 damage stack: 0, then 0.25, then 0.5 at most. It is sent as 1 + sCount, and it returns
    /// to 0 once sCountTime has passed.
    /// </summary>
    public float sCount;
    /// <summary>
    /// Time after which sCount resets. Each btn_3 cast pushes it 2 seconds past that cast.
    /// </summary>
    public double sCountTime;

    void Awake()
    {
        tf = transform;
    }

    void OnEnable()
    {
        // Restarts the binding poll each time the object is enabled. The poll stops on its own
        // once btnCheck is true.
        StartCoroutine(setBtn());
    }

    /// <summary>
    /// Retries every second rather than once, because setBtnFunc does nothing until p_ctr.control
    /// is true.
    /// </summary>
    IEnumerator setBtn()
    {
        while (!btnCheck)
        {
            yield return new WaitForSeconds(1.0f);
            setBtnFunc();
        }
    }

    void setBtnFunc()
    {
        if (p_ctr.control)
        {
            // Loops over the length of mg_key's array, so a shorter local btnScript would throw
            // here.
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++)
            {
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }

            // Assigns the skill icons for bar slots 0 to 4, one per button.
            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_10_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_10_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_10_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_10_3";

            btnCheck = true;
            // Tells the other clients' copies of this component to stop polling as well.
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }

    [PunRPC]
    void Sendstop_sb()
    {
        btnCheck = true;
    }

    public void pFunc()
    {
        // Passes a random id in the range 1 to 999998 and a value that grows with level: 60 +
        // level × 5, so level 3 gives 75. It then empties gauge bar 2 and shows the effect on
        // every client.
        p_ctr.sd_onFunc(Random.Range(1, 999999), 60f + System.Convert.ToSingle(p_ctr.p_sta.cLvFunc()) * 5f, 2f);
        p_ctr.mg_bar.bar[2].value = 0f;

        photonView.RPC("Sendp", PhotonTargets.All);
    }

    [PunRPC]
    void Sendp()
    {
        // Takes a pooled effect from slot 65 and parents it to this character so that it follows
        // the character. poolOff returns it to the pool after 2 seconds.
        GameObject tempObj = mg_g.GetInst.sObjPool[65].poolTemp.NewItem(mg_g.GetInst.sObjList[65]);
        tempObj.transform.parent = tf;
        tempObj.transform.localPosition = Vector3.zero;

        StartCoroutine(mg_g.GetInst.poolOff(tempObj, 2.0f, 65));
    }

    //---------------------------------------------------------

    public void btn_0()
    {
        // btnEnableCheck returning true means the button may not fire now.
        if (p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
            return;

        // Searches within 2.3 units, preferring enemy Cp units and falling back to any other enemy
        // type. Nothing happens if no target is found.
        searchTargetFunc_seq_cp(2.3f);


        if (target != null)
        {
            //타이밍체크

            float cTime = 1.0f / p_ctr.p_sta.cur_stat(8);

            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + cTime;
            StartCoroutine(p_ctr.p_sta.coolView(0, cTime));

            float asbFloat = 0.0f;

            // Alternates sub_2 between 0.1 and 0 on each attack, so consecutive basic attacks
            // switch animation variant.
            if (p_ctr.anim.GetFloat("sub_2") == 0.0f)
            {
                asbFloat = 0.1f;
            }
            else
            {
                asbFloat = 0.0f;
            }

            // Sends the target id, the animation variant, and the caster and target positions.
            // Every client then faces the same point, whatever its local state.
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, asbFloat, tf.position, target.tf.position);
        }
    }

    [PunRPC]
    void Senda(int value, float value2, Vector3 value3, Vector3 value4)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 127);

        if (p_ctr.Navi.enabled)
        {
            // Setting the destination to the caster's own sent position stops the navigation agent
            // where the attack began.
            p_ctr.Navi.SetDestination(value3);
        }
        // Keeps the caster's own height, so the turn happens only around the vertical axis.
        p_ctr.LooAtPosition(new Vector3(value4.x, p_ctr.tf.position.y, value4.z));

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0.0d);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        // Returns the animator to state 0 after 0.35 seconds, but only if nothing else has changed
        // the state in between.
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));

        if (p_ctr.control)
        {
            // Damage is applied once, from the controlling client, after a 0.2 second windup.
            StartCoroutine(Delaya(value));
        }
    }

    IEnumerator Delaya(int value)
    {
        yield return new WaitForSeconds(0.2f);

        p_ctr tempTarget = mg_g.GetInst.searchTarget(value);
        // Skips damage if the id no longer resolves or points back at the caster.
        if (tempTarget != null && tempTarget != p_ctr)
        {
            float criDmgTemp = p_ctr.criCheck(p_ctr, tempTarget);

            float aTemp = p_ctr.p_sta.cur_stat(2) * criDmgTemp;

            float dTemp2 = p_ctr.p_sta.cur_stat(10);

            float dTemp = tempTarget.p_sta.cur_stat(4);

            float c466 = tempTarget.p_sta.cur_stat(18);

            // Attack (stat 2 × crit) is scaled by 100 / (defense stat 4 − penetration stat 10 +
            // 100), then by (100 − stat 18)%. For example, 100 attack, 50 defense, 10 penetration
            // and 20 gives 100 × 100/140 × 0.8 ≈ 57.1.
            float rsTemp = aTemp * (100 / (dTemp - dTemp2 + 100)) * ((100 - c466) * 0.01f);
            tempTarget.p_sta.func_Hit(rsTemp, p_ctr.view.viewID, 128, reason_type.na, true, criDmgTemp);


            // Tw and Nx targets grant nothing here. For any other target, stat 12 percent of the
            // dealt damage is broadcast through Sendha on p_sta; for example, 57.1 × 10% ≈ 5.7.
            if (tempTarget.objectType != objectType.Tw && tempTarget.objectType != objectType.Nx)
            {
                float haTemp = rsTemp * p_ctr.p_sta.cur_stat(12) * 0.01f;
                if (haTemp > 0)
                {
                    p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, haTemp);
                }
            }
        }
    }

    /// <summary>
    /// Resets the animator to state 0 after the delay, only if it is still in the given state. This
    /// stops a newer action from being overwritten.
    /// </summary>
    public IEnumerator animReseta(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);

        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }
    //---------------------------------------------------------

    public void btn_1()
    {
        // btnEnableCheck is ignored while sObjList[2] is active, which allows a cast during the
        // post-dash window. In that case the next check still requires btnTime[1] to have passed.
        if (p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled) && sObjList[2].GetActive() == false)
            return;

        if (sObjList[2].GetActive() == true && PhotonNetwork.time < p_ctr.p_sta.btnTime[1])
            return;

        // Skill level comes from spValue[0]. A level of 0 makes blvTemp −1, which blocks the cast.
        // The level also indexes the cooldown table.
        int blvTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
        if (blvTemp >= 0)
        {
            // Base cooldown is reduced by stat 7 percent. For example, a 10 second base with 20
            // gives 8 seconds.
            float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[1].cValue[blvTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + cTime;
            StartCoroutine(p_ctr.p_sta.coolView(1, cTime));
            if (sObjList[2].GetActive() == true)
            {
                // Pushes qanim above 0.2 so that the follow-up branch runs. From 0 it becomes 0.3
                // (follow-up only); from 0.2 it becomes 0.5, which bulletFunc_s_0 compares exactly
                // for its extra flag.
                qanim = qanim + 0.3f;
            }
            // The random int becomes the UID of a tracked projectile. All clients receive the same
            // number, so later removal RPCs can match it.
            photonView.RPC("Sends_0", PhotonTargets.All, tf.position, tf.forward, qanim, Random.Range(1, 999999));

        }
    }

    [PunRPC]
    void Sends_0(Vector3 value, Vector3 value2, float value3, int value4)
    {
        // Follow-up casts (0.3 or more) halt the rigidbody in place instead of steering toward a
        // direction.
        if (value3 >= 0.3f)
        {
            p_ctr.rigid.velocity = Vector3.zero;
        }
        else
        {
            if (p_ctr.Navi.enabled)
            {
                p_ctr.Navi.SetDestination(value);
            }
            p_ctr.LooAtPosition(value + value2);
        }
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0.0d);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        p_ctr.anim.SetFloat("sub_10", value3);
        StartCoroutine(animReseta(p_ctr, 10, 0.3f));

        StartCoroutine(bulletFunc_s_0(value, value2, value3, value4));
    }

    IEnumerator bulletFunc_s_0(Vector3 value, Vector3 value2, float value3, int value4)
    {

        // The 0.1 second delay lets the animation start before anything spawns.
        yield return new WaitForSeconds(0.1f);

        // The three branches compare the float exactly. Only a value of exactly 0.2 reaches the
        // tracked branch, and only exactly 0.5 sets asw.
        if (value3 < 0.2f)
        {
            mg_g.GetInst.cpAudioPlay(p_ctr, 130);

            GameObject tempObj = mg_g.GetInst.sObjPool[58].poolTemp.NewItem(mg_g.GetInst.sObjList[58]);

            // Spawns on the ground plane (y = 0) under the caster and aims along the cast
            // direction, keeping the projectile's own height.
            tempObj.transform.position = new Vector3(value.x, 0, value.z);

            pb_10_0 scriptTemp = tempObj.GetComponent<pb_10_0>();
            scriptTemp.owner = p_ctr;
            scriptTemp.owner_p_10 = this;

            scriptTemp.team = p_ctr.team;

            Transform tempTf = scriptTemp.tf;

            Vector3 dirTemp = value + value2;

            tempTf.LookAt(new Vector3(dirTemp.x, tempTf.position.y, dirTemp.z));
        }
        else if (value3 == 0.2f)
        {
            mg_g.GetInst.cpAudioPlay(p_ctr, 130);
            mg_g.GetInst.cpAudioPlay(p_ctr, 134);

            // The tracked variant uses up the state shown by sObjList[0] and resets qanim, so the
            // next cast is basic again.
            sObjList[0].SetActive(false);

            GameObject tempObj = mg_g.GetInst.sObjPool[59].poolTemp.NewItem(mg_g.GetInst.sObjList[59]);

            tempObj.transform.position = new Vector3(value.x, 0, value.z);

            pb_10_0_1 scriptTemp = tempObj.GetComponent<pb_10_0_1>();

            scriptTemp.UID = value4;
            scriptTemp.owner = p_ctr;
            scriptTemp.owner_p_10 = this;

            scriptTemp.team = p_ctr.team;

            Transform tempTf = scriptTemp.tf;

            Vector3 dirTemp = value + value2;

            tempTf.LookAt(new Vector3(dirTemp.x, tempTf.position.y, dirTemp.z));


            qanim = 0.0f;

            // Registered so that Sendremove_s_0 can find the projectile by UID on every client.
            bulletList_s_0.Add(scriptTemp);
        }
        else if (value3 > 0.2f)
        {
            mg_g.GetInst.cpAudioPlay(p_ctr, 131);

            // The follow-up closes the dash window by turning sObjList[2] off.
            sObjList[2].SetActive(false);

            GameObject tempObj = mg_g.GetInst.sObjPool[62].poolTemp.NewItem(mg_g.GetInst.sObjList[62]);

            tempObj.transform.position = new Vector3(value.x, 0, value.z);

            pb_10_0_d scriptTemp = tempObj.GetComponent<pb_10_0_d>();
            scriptTemp.owner = p_ctr;
            scriptTemp.owner_p_10 = this;

            scriptTemp.team = p_ctr.team;
            // 0.5 is reached only when qanim was exactly 0.2 before the +0.3 bump. That case also
            // clears sObjList[0].
            if (value3 == 0.5f)
            {
                scriptTemp.asw = true;
                sObjList[0].SetActive(false);
            }


        }
    }

    [PunRPC]
    void Sends_0_ready(bool value)
    {
        sObjList[0].SetActive(value);
    }

    [PunRPC]
    void Sends_0_1_hit(int value)
    {
        // Shows a hit effect from pool 60 parented to the struck target for one second. Nothing is
        // shown if the id no longer resolves.
        p_ctr tempTarget = mg_g.GetInst.searchTarget(value);
        if (tempTarget == null)
            return;

        GameObject tempObj = mg_g.GetInst.sObjPool[60].poolTemp.NewItem(mg_g.GetInst.sObjList[60]);

        tempObj.transform.parent = tempTarget.tf;
        tempObj.transform.localPosition = new Vector3(0, 0, 0);

        StartCoroutine(mg_g.GetInst.poolOff(tempObj, 1.0f, 60));
    }

    [PunRPC]
    void Sendremove_s_0(int uid, int index, Vector3 pos)
    {
        // Returns every tracked projectile with a matching UID to pool slot index and removes it
        // from the list. A burst effect from pool 64 is then shown at pos for one second.
        for (int i = 0; i < bulletList_s_0.Count; i++)
        {
            if (bulletList_s_0[i].UID == uid)
            {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_0[i].gameObject, 0.0f, index));
                bulletList_s_0.RemoveAt(i);
            }
        }

        GameObject tempObj = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);

        tempObj.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(tempObj, 1.0f, 64));
    }

    //---------------------------------------------------------

    public void btn_2()
    {
        if (p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled))
            return;


        // Level from spValue[1]. The same gate and cooldown formula as btn_1 apply, reading table
        // entry sList[2].
        int blvTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (blvTemp >= 0)
        {
            float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[2].cValue[blvTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + cTime;
            StartCoroutine(p_ctr.p_sta.coolView(2, cTime));

            photonView.RPC("Sends_1", PhotonTargets.All, tf.position, tf.forward);
        }
    }

    [PunRPC]
    void Sends_1(Vector3 value, Vector3 value2)
    {
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value);
        }
        p_ctr.LooAtPosition(value + value2);

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0.0d);
        p_ctr.anim.Play("skill_1");
        p_ctr.anim.SetInteger("state", 11);
        // animResets_2 also sends the animator back to run or idle instead of only clearing the
        // state.
        StartCoroutine(animResets_2(p_ctr, 11, 0.3f));

        mg_g.GetInst.cpAudioPlay(p_ctr, 138);

        GameObject tempObj = mg_g.GetInst.sObjPool[61].poolTemp.NewItem(mg_g.GetInst.sObjList[61]);

        tempObj.transform.position = new Vector3(value.x, 0, value.z);

        pb_10_1 scriptTemp = tempObj.GetComponent<pb_10_1>();
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_10 = this;

        scriptTemp.team = p_ctr.team;

        Transform tempTf = scriptTemp.tf;

        Vector3 dirTemp = value + value2;

        tempTf.LookAt(new Vector3(dirTemp.x, tempTf.position.y, dirTemp.z));

        // startsw is set only after owner, team and facing have been assigned on the projectile.
        scriptTemp.startsw = true;



        //---
        if (mg_g.GetInst.p_ctr != null)
        {
            if (p_ctr.team == mg_g.GetInst.p_ctr.team)
            {
                scriptTemp.collTemp.enabled = false;
            }
        }
    }

    //---------------------------------------------------------
    public void btn_3()
    {
        // Blocks re-casting while the previous dash window is still open.
        if (sObjList[2].GetActive() == true)
            return;

        if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
            return;

        // Prunes expired lockouts. The i-- after each removal keeps the index on the element that
        // moved into slot i.
        for (int i = 0; i < eList.Count; i++)
        {
            if (PhotonNetwork.time >= eListTime[i])
            {
                eList.RemoveAt(i);
                eListTime.RemoveAt(i);
                i--;
            }
        }

        // Targets the nearest enemy within 4 units that is not in eList. Enemy Cp units from
        // playerList are checked first, then Mo units from pList.
        searchTargetFunc_s_2(4f);

        if (target == null)
            return;

        // Turns the caster now so that tf.forward, used below for the wall probe and the dash
        // vector, points at the target.
        p_ctr.tf.LookAt(new Vector3(target.tf.position.x, p_ctr.tf.position.y, target.tf.position.z));

        int blvTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;

        if (blvTemp >= 0)
        {
            // Once more than 2 seconds have passed since the last cast, the damage stack starts
            // again from 0.
            if (PhotonNetwork.time >= sCountTime)
            {
                sCount = 0.0f;
            }

            // Shortens the dash until a 0.5 radius sphere at that distance ahead touches no
            // Wall-tagged collider. The probe starts at 4 units and steps back 0.1 per try, for at
            // most 40 tries. For example, walls at 4.0 and 3.9 but none at 3.8 give about 3.8.
            float tempFloat = 4.0f;
            for (int io = 0; io < 40; io++)
            {
                Collider[] collTemp = Physics.OverlapSphere(new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z) + p_ctr.tf.forward * tempFloat, 0.5f);
                bool ffTemp = false;

                for (int i = 0; i < collTemp.GetLength(0); i++)
                {
                    if (collTemp[i] != null && collTemp[i].CompareTag("Wall"))
                    {
                        ffTemp = true;
                        // Setting i past the end exits the collider scan at the first wall.
                        i = collTemp.GetLength(0);
                    }
                }

                if (ffTemp == true)
                {
                    tempFloat = tempFloat - 0.1f;
                }
                else
                {
                    // Setting io to 40 ends the probe as soon as a clear spot is found.
                    io = 40;
                }
            }

            float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[3].cValue[blvTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + cTime;
            StartCoroutine(p_ctr.p_sta.coolView(3, cTime));

            // Locks this target out of btn_3 for the value3 table duration, so repeated casts
            // chain to different enemies.
            eList.Add(target);

            float temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[3].value3[blvTemp]);

            eListTime.Add(PhotonNetwork.time + temp);

            // Impulse strength is the dash length × 3.73, so a full 4 units gives 14.92. The
            // multiplier 1 + sCount is read before the increment, so the first cast uses 1.0, then
            // 1.25, then 1.5.
            photonView.RPC("Sends_2", PhotonTargets.All, tf.position, p_ctr.tf.forward * tempFloat, tempFloat * 3.73f, target.view.viewID, 1.0f + sCount);

            sCount += 0.25f;
            sCountTime = PhotonNetwork.time + 2.0f;

            if (sCount >= 0.5f)
            {
                sCount = 0.5f;
            }
        }
    }

    [PunRPC]
    void Sends_2(Vector3 value, Vector3 value2, float value3, int value4, float value5)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 141);

        // Navigation is turned off so that the rigidbody impulse, rather than the agent, moves the
        // character.
        p_ctr.Navi.enabled = false;
        // The caster turns to face the end of the dash before the impulse is applied, because the
        // force uses tf.forward.
        p_ctr.LooAtPosition(new Vector3((value + value2).x, p_ctr.tf.position.y, (value + value2).z));

        p_ctr.Navi.enabled = false;
        p_ctr.rigid.isKinematic = false;
        p_ctr.rigid.useGravity = true;
        p_ctr.rigid.velocity = Vector3.zero;
        p_ctr.rigid.AddForce(tf.forward * value3, ForceMode.Impulse);
        // Stops any pending ccEnd coroutine before starting a new one, so only one 0.35 second
        // restore is running at a time.
        if(p_ctr.p_cc.ccEndCoroutine != null)
        {
            StopCoroutine(p_ctr.p_cc.ccEndCoroutine);
        }
        p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd(1, 0.35f);
        StartCoroutine(p_ctr.p_cc.ccEndCoroutine);

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0.0d);
        p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animResets_3(p_ctr, 12, 0.35f));

        // Opens the window that lets btn_1 bypass btnEnableCheck and blocks btn_3. Delay_s_2
        // closes it after about 0.35 seconds.
        sObjList[2].SetActive(true);

        StartCoroutine(Delay_s_2(value4, value5));


    }

    IEnumerator Delay_s_2(int value, float value2)
    {
        yield return new WaitForSeconds(0.1f);

        if (p_ctr.control)
        {
            p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value);
            if (p_ctrTemp != null)
            {
                float aTemp = p_ctr.p_sta.cur_stat(2);
                float dTemp2 = p_ctr.p_sta.cur_stat(11);

                float dTemp = p_ctrTemp.p_sta.cur_stat(5);

                float cM19 = p_ctrTemp.p_sta.cur_stat(19);


                int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;

                if (slTemp >= 0)
                {
                    float bhTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[3].value0[slTemp]);
                    float ahTemp = p_ctr.p_sta.cur_stat(3) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[3].value1[slTemp]);
                    float ahTemp2 = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[3].value2[slTemp]);

                    // Base table value × stack multiplier, plus stat 3 and the added portion of
                    // stat 2 scaled by table values. The sum is mitigated like btn_0 but uses
                    // stats 5, 11 and 19. For example, a 100 sum at 1.25 stacks with mitigation
                    // 0.8 gives 100 only if the base alone is 80.
                    float rsTemp = (bhTemp * value2 + ahTemp + ahTemp2) * (100 / (dTemp - dTemp2 + 100)) * ((100 - cM19) * 0.01f);
                    p_ctrTemp.p_sta.func_Hit(rsTemp, p_ctr.view.viewID, 133, reason_type.na, true);

                }
            }
        }

        // The window closes on every client, including those that did not apply damage.
        yield return new WaitForSeconds(0.25f);

        sObjList[2].SetActive(false);
    }

    public IEnumerator animResets_2(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);

        // Returns the animator to run when the local joystick is held on the controlling client,
        // and to idle otherwise.
        if (value.anim.GetInteger("state") == state)
        {
            p_ctr.animLock = false;
            p_ctr.anim.SetTime(0.0d);
            if (value.control && UIJoystick.GetInst().mPressed == true)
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
    //---------------------------------------------------------

    public void btn_4()
    {
        if (p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled))
            return;

        // Targets the nearest enemy Cp within 10 units whose height is above 0.1. Grounded units
        // are never chosen.
        searchTargetFunc_s_3(10.0f);

        if (target == null)
            return;



        int blvTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (blvTemp >= 0)
        {
            float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[4].cValue[blvTemp]) * (1f - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + cTime;
            StartCoroutine(p_ctr.p_sta.coolView(4, cTime));

            // Collects up to four other airborne enemy Cp units within 8 units of the target.
            // Unused slots stay 0, and the receiving coroutines skip them through their > 0
            // checks.
            int[] num = new int[4];
            int num2 = 0;
            Collider[] collArr = Physics.OverlapSphere(target.tf.position, 8.0f);
            for (int i = 0; i < collArr.GetLength(0); i++)
            {
                if (collArr[i] != null && collArr[i].CompareTag("player"))
                {
                    p_ctr pTemp = collArr[i].GetComponent<p_ctr>();

                    if (target != pTemp && pTemp.objectType == objectType.Cp && pTemp.mg_bar.bodySprite.alpha == 1.0f && pTemp.gameObject.GetActive() == true && pTemp.team != 0 && pTemp.team != p_ctr.team)
                    {
                        if (pTemp.tf.position.y > 0.1f)
                        {
                            num[num2] = pTemp.view.viewID;
                            num2++;
                        }
                    }
                }
            }

            // The main target and the four extra slots are all sent by view id and resolved again
            // on each client.
            photonView.RPC("Sends_3", PhotonTargets.All, tf.position, target.view.viewID, num[0], num[1], num[2], num[3]);
        }
    }

    [PunRPC]
    void Sends_3(Vector3 value, int value2, int value3, int value4, int value5, int value6)
    {
        p_ctr tempTarget = mg_g.GetInst.searchTarget(value2);
        if (tempTarget == null)
            return;

        mg_g.GetInst.cpAudioPlay(tempTarget, 142);
        mg_g.GetInst.cpAudioPlay(tempTarget, 145);

        p_ctr.LooAtPosition(new Vector3(tempTarget.tf.position.x, p_ctr.tf.position.y, tempTarget.tf.position.z));

        p_ctr.Navi.enabled = false;


        // Moves the caster one forward vector behind the target on the ground plane. For example,
        // a target at (5, 2, 5) facing +z puts the caster at (5, 0, 4).
        p_ctr.tf.position = new Vector3(tempTarget.tf.position.x, 0, tempTarget.tf.position.z) - new Vector3(tempTarget.tf.forward.x, 0, tempTarget.tf.forward.z);


        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0.0d);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        StartCoroutine(animResets_2(p_ctr, 13, 1.1f));

        // imsw[0] stays true for the whole sequence until Delays_3_2 clears it about 1.1 seconds
        // later.
        p_ctr.imsw[0] = true;

        if (p_ctr.control)
        {
            // Crowd control and damage run only from the controlling client. Sound and cleanup in
            // Delays_3_2 run everywhere.
            StartCoroutine(Delays_3_0(tempTarget, value3, value4, value5, value6));
            StartCoroutine(Delays_3_1(tempTarget, value3, value4, value5, value6));

        }
        StartCoroutine(Delays_3_2(tempTarget, value3, value4, value5, value6));

    }

    IEnumerator Delays_3_0(p_ctr value, int value3, int value4, int value5, int value6)
    {
        // First crowd-control pulse at 0.35 seconds, applied with ccFunc type 1 to the main target
        // and to each extra id that still resolves.
        yield return new WaitForSeconds(0.35f);

        float ctTemp = 0.65f;
        float[] cTemp = new float[2];
        cTemp[0] = ctTemp;
        cTemp[1] = 5.0f;
        value.p_cc.ccFunc(1, cTemp, value, p_ctr);
        if (value3 > 0)
        {
            p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value3);
            if (p_ctrTemp != null)
            {
                p_ctrTemp.p_cc.ccFunc(1, cTemp, p_ctrTemp, p_ctr);
            }
        }
        if (value4 > 0)
        {
            p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value4);
            if (p_ctrTemp != null)
            {
                p_ctrTemp.p_cc.ccFunc(1, cTemp, p_ctrTemp, p_ctr);
            }
        }
        if (value5 > 0)
        {
            p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value5);
            if (p_ctrTemp != null)
            {
                p_ctrTemp.p_cc.ccFunc(1, cTemp, p_ctrTemp, p_ctr);
            }
        }
        if (value6 > 0)
        {
            p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value6);
            if (p_ctrTemp != null)
            {
                p_ctrTemp.p_cc.ccFunc(1, cTemp, p_ctrTemp, p_ctr);
            }
        }
    }

    IEnumerator Delays_3_1(p_ctr value, int value3, int value4, int value5, int value6)
    {
        // Second pulse at 0.7 seconds, applied with the same type but a 0.3 first entry in place
        // of 0.65.
        yield return new WaitForSeconds(0.7f);

        float ctTemp = 0.3f;
        float[] cTemp = new float[2];
        cTemp[0] = ctTemp;
        cTemp[1] = 5.0f;
        value.p_cc.ccFunc(1, cTemp, value, p_ctr);
        if (value3 > 0)
        {
            p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value3);
            if (p_ctrTemp != null)
            {
                p_ctrTemp.p_cc.ccFunc(1, cTemp, p_ctrTemp, p_ctr);
            }
        }
        if (value4 > 0)
        {
            p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value4);
            if (p_ctrTemp != null)
            {
                p_ctrTemp.p_cc.ccFunc(1, cTemp, p_ctrTemp, p_ctr);
            }
        }
        if (value5 > 0)
        {
            p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value5);
            if (p_ctrTemp != null)
            {
                p_ctrTemp.p_cc.ccFunc(1, cTemp, p_ctrTemp, p_ctr);
            }
        }
        if (value6 > 0)
        {
            p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value6);
            if (p_ctrTemp != null)
            {
                p_ctrTemp.p_cc.ccFunc(1, cTemp, p_ctrTemp, p_ctr);
            }
        }
    }


    IEnumerator Delays_3_2(p_ctr value, int value3, int value4, int value5, int value6)
    {
        yield return new WaitForSeconds(1f);

        mg_g.GetInst.cpAudioPlay(p_ctr, 144);

        yield return new WaitForSeconds(0.1f);

        mg_g.GetInst.cpAudioPlay(p_ctr, 143);

        // Clears the flag set in Sends_3 and gives control back to navigation on every client.
        p_ctr.imsw[0] = false;
        p_ctr.Navi.enabled = true;

        if (p_ctr.control)
        {
            float aTemp = p_ctr.p_sta.cur_stat_add(2);
            float dTemp2 = p_ctr.p_sta.cur_stat(10);
            // Defense stats are read from the target field while damage goes to value. Both are
            // the same only as long as target still holds the unit chosen in btn_4.
            float dTemp = target.p_sta.cur_stat(4);
            float cM18 = target.p_sta.cur_stat(18);

            float bhTemp = 0;
            float ahTemp = 0;

            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;

            if (slTemp >= 0)
            {
                bhTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[4].value0[slTemp]);
                ahTemp = aTemp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[4].value1[slTemp]);
            }

            // Base table value plus the added portion of stat 2 scaled, mitigated with stats 4, 10
            // and 18. With level 0, both terms stay 0 and the hit deals 0.
            float rsTemp = (bhTemp + ahTemp) * (100 / (dTemp - dTemp2 + 100)) * ((100 - cM18) * 0.01f);
            value.p_sta.func_Hit(rsTemp, p_ctr.view.viewID, -1, reason_type.na, true);
            // Only the main target gets the landing effect. The extra targets take the same rsTemp
            // without one.
            photonView.RPC("Sends_3_hit", PhotonTargets.All, value.view.viewID);

            if (value3 > 0)
            {
                p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value3);
                if (p_ctrTemp != null)
                {
                    p_ctrTemp.p_sta.func_Hit(rsTemp, p_ctr.view.viewID, -1, reason_type.na, true);
                }
            }
            if (value4 > 0)
            {
                p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value4);
                if (p_ctrTemp != null)
                {
                    p_ctrTemp.p_sta.func_Hit(rsTemp, p_ctr.view.viewID, -1, reason_type.na, true);
                }
            }
            if (value5 > 0)
            {
                p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value5);
                if (p_ctrTemp != null)
                {
                    p_ctrTemp.p_sta.func_Hit(rsTemp, p_ctr.view.viewID, -1, reason_type.na, true);
                }
            }
            if (value6 > 0)
            {
                p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value6);
                if (p_ctrTemp != null)
                {
                    p_ctrTemp.p_sta.func_Hit(rsTemp, p_ctr.view.viewID, -1, reason_type.na, true);
                }
            }
        }
    }

    [PunRPC]
    void Sends_3_hit(int value)
    {
        p_ctr tempTarget = mg_g.GetInst.searchTarget(value);
        if (tempTarget == null)
            return;

        GameObject tempObj = mg_g.GetInst.sObjPool[63].poolTemp.NewItem(mg_g.GetInst.sObjList[63]);

        // Places the effect at the target's ground position and returns it to pool 63 after one
        // second.
        tempObj.transform.position = new Vector3(tempTarget.tf.position.x, 0, tempTarget.tf.position.z);

        StartCoroutine(mg_g.GetInst.poolOff(tempObj, 1.0f, 63));
    }

    public IEnumerator animResets_3(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);

        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }
    //---------------------------------------------------------

    [PunRPC]
    void Sendinfo(Vector3 value)
    {
        tf.position = value;
    }

    void searchTargetFunc_near(float value)
    {
        // A zero stTemp or a client without control leaves target untouched. This applies to every
        // search method below.
        if (mg_g.GetInst.stTemp == 0.0d)
            return;

        if (p_ctr.control)
        {
            p_ctr tempTarget = null;
            float temp = Mathf.Infinity;

            RaycastHit tempRay;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 ff = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 ff2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                    float tempFloat = Vector3.Distance(ff, ff2);

                    // A candidate counts only if it is within range and nearer than the best so
                    // far. A ray from the caster toward it must also hit something within range
                    // whose tag is not Wall; a ray that hits nothing rejects the candidate.
                    if (tempFloat <= value && tempFloat < temp && Physics.Raycast(ff, ff2 - ff, out tempRay, value) && !tempRay.collider.CompareTag("Wall"))
                    {
                        temp = tempFloat;
                        tempTarget = mg_g.GetInst.pList[i];
                    }
                }
            }

            target = tempTarget;
        }
    }

    void searchTargetFunc_cp_mo(float value)
    {
        if (mg_g.GetInst.stTemp == 0.0d)
            return;

        if (p_ctr.control)
        {
            p_ctr tempTarget = null;
            float temp = Mathf.Infinity;

            RaycastHit tempRay;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 ff = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 ff2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                    float tempFloat = Vector3.Distance(ff, ff2);

                    if (tempFloat <= value && tempFloat < temp && Physics.Raycast(ff, ff2 - ff, out tempRay, value) && !tempRay.collider.CompareTag("Wall"))
                    {
                        temp = tempFloat;
                        tempTarget = mg_g.GetInst.pList[i];
                    }
                }
            }

            // Mo units are considered only when no enemy Cp unit qualified.
            if (tempTarget == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Mo && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 ff = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 ff2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                        float tempFloat = Vector3.Distance(ff, ff2);

                        if (tempFloat <= value && tempFloat < temp && Physics.Raycast(ff, ff2 - ff, out tempRay, value) && !tempRay.collider.CompareTag("Wall"))
                        {
                            temp = tempFloat;
                            tempTarget = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }

            target = tempTarget;
        }
    }

    void searchTargetFunc_seq_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0.0d)
            return;

        if (p_ctr.control)
        {
            p_ctr tempTarget = null;
            float temp = Mathf.Infinity;

            RaycastHit tempRay;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 ff = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 ff2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                    float tempFloat = Vector3.Distance(ff, ff2);

                    if (tempFloat <= value && tempFloat < temp && Physics.Raycast(ff, ff2 - ff, out tempRay, value) && !tempRay.collider.CompareTag("Wall"))
                    {
                        temp = tempFloat;
                        tempTarget = mg_g.GetInst.pList[i];
                    }
                }
            }

            // If no Cp unit qualifies, any other enemy type at the same range is considered.
            if (tempTarget == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType != objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 ff = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 ff2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                        float tempFloat = Vector3.Distance(ff, ff2);

                        if (tempFloat <= value && tempFloat < temp && Physics.Raycast(ff, ff2 - ff, out tempRay, value) && !tempRay.collider.CompareTag("Wall"))
                        {
                            temp = tempFloat;
                            tempTarget = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }

            target = tempTarget;
        }
    }

    void searchTargetFuncs_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0.0d)
            return;

        if (p_ctr.control)
        {
            p_ctr tempTarget = null;
            float temp = Mathf.Infinity;

            RaycastHit tempRay;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 ff = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 ff2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                    float tempFloat = Vector3.Distance(ff, ff2);

                    if (tempFloat <= value && tempFloat < temp && Physics.Raycast(ff, ff2 - ff, out tempRay, value) && !tempRay.collider.CompareTag("Wall"))
                    {
                        temp = tempFloat;
                        tempTarget = mg_g.GetInst.pList[i];
                    }
                }
            }

            target = tempTarget;
        }
    }

    void searchTargetFunc_s_2(float value)
    {
        if (mg_g.GetInst.stTemp == 0.0d)
            return;

        if (p_ctr.control)
        {
            p_ctr tempTarget = null;
            float temp = Mathf.Infinity;

            // Does no raycast, so walls do not block selection. Candidates already in eList are
            // skipped, so the lockout steers each cast to a new enemy.
            for (int i = 0; i < mg_g.GetInst.playerList.Count; i++)
            {
                if (mg_g.GetInst.playerList[i] != null && mg_g.GetInst.playerList[i].objectType == objectType.Cp && mg_g.GetInst.playerList[i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.playerList[i].gameObject.GetActive() == true && mg_g.GetInst.playerList[i].team != 0 && mg_g.GetInst.playerList[i].team != p_ctr.team)
                {
                    Vector3 ff = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 ff2 = new Vector3(mg_g.GetInst.playerList[i].transform.position.x, 0, mg_g.GetInst.playerList[i].transform.position.z);

                    float tempFloat = Vector3.Distance(ff, ff2);

                    if (tempFloat <= value && tempFloat < temp)
                    {
                        bool ffCheck = false;
                        for (int ii = 0; ii < eList.Count; ii++)
                        {
                            if (eList[ii] == mg_g.GetInst.playerList[i])
                            {
                                ffCheck = true;
                            }
                        }

                        if (ffCheck == false)
                        {
                            temp = tempFloat;
                            tempTarget = mg_g.GetInst.playerList[i];
                        }

                    }
                }
            }

            // Falls back to Mo units from pList with the same range and lockout rules.
            if (tempTarget == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Mo && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 ff = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 ff2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                        float tempFloat = Vector3.Distance(ff, ff2);

                        if (tempFloat <= value && tempFloat < temp)
                        {
                            bool ffCheck = false;
                            for (int ii = 0; ii < eList.Count; ii++)
                            {
                                if (eList[ii] == mg_g.GetInst.pList[i])
                                {
                                    ffCheck = true;
                                }
                            }

                            if (ffCheck == false)
                            {
                                temp = tempFloat;
                                tempTarget = mg_g.GetInst.pList[i];
                            }
                        }
                    }
                }
            }

            target = tempTarget;
        }
    }

    void searchTargetFunc_s_3(float value)
    {
        if (mg_g.GetInst.stTemp == 0.0d)
            return;

        if (p_ctr.control)
        {
            p_ctr tempTarget = null;
            float temp = Mathf.Infinity;

            for (int i = 0; i < mg_g.GetInst.playerList.Count; i++)
            {
                if (mg_g.GetInst.playerList[i] != null && mg_g.GetInst.playerList[i].objectType == objectType.Cp && mg_g.GetInst.playerList[i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.playerList[i].gameObject.GetActive() == true && mg_g.GetInst.playerList[i].team != 0 && mg_g.GetInst.playerList[i].team != p_ctr.team)
                {
                    // Only units above 0.1 height count, which ties btn_4 to airborne enemies.
                    if (mg_g.GetInst.playerList[i].tf.position.y > 0.1f)
                    {
                        Vector3 ff = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 ff2 = new Vector3(mg_g.GetInst.playerList[i].transform.position.x, 0, mg_g.GetInst.playerList[i].transform.position.z);

                        float tempFloat = Vector3.Distance(ff, ff2);

                        if (tempFloat <= value && tempFloat < temp)
                        {
                            temp = tempFloat;
                            tempTarget = mg_g.GetInst.playerList[i];
                        }
                    }
                }
            }

            target = tempTarget;
        }
    }
}
