/*
 * Runs a networked character's four button actions and one passive effect, mirroring each change
 * on every client through PunRPC calls sent to PhotonTargets.All. The btn_ methods check
 * p_ctr.btnEnableCheck, pick a target or measure a distance, store a cooldown in p_sta.btnTime and
 * send one RPC. Its handler then plays animations, moves the body, spawns pooled objects or edits
 * the parallel statInfo lists on every client. The setBtn and setPs coroutines started in OnEnable
 * poll until their flags are set. The active flags of sObjList[0] and sObjList[3] are shared state
 * that picks animator floats, projectile pools and spawn points.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class p_3 : Photon.MonoBehaviour
{
    /// <summary>
    /// Projectiles spawned by bulletFunc_a. The random UID travels in the RPC, so every client
    /// holds an entry with the same UID and Sendremove_a can match it.
    /// </summary>
    public List<pb_3_a> bulletList_a = new List<pb_3_a>();
    /// <summary>
    /// Markers created by Sends1_new. s1Func looks them up by target, and Sends1_update and
    /// Sends1_off look them up by UID. Entries are never removed from this list here, so lookups
    /// also check that the marker's GameObject is active.
    /// </summary>
    public List<ps_3_p> s1List = new List<ps_3_p>();
    /// <summary>
    /// Projectiles spawned by bulletFunc_s_2, matched by UID in Sendremove_s_2 the same way as
    /// bulletList_a.
    /// </summary>
    public List<pb_3_e> bulletList_s_2 = new List<pb_3_e>();

    public p_ctr p_ctr;
    /// <summary>
    /// Cached in Awake. Every distance, position and forward read in this class goes through it.
    /// </summary>
    public Transform tf;

    /// <summary>
    /// Handlers copied by index onto mg_key.GetInst.btnScript. The loop runs over mg_key's array
    /// length, so this array must be at least that long.
    /// </summary>
    public UIEventTrigger[] btnScript;
    /// <summary>
    /// Written only by the searchTargetFunc_ methods. When they return early (stTemp is 0 or no
    /// control), it keeps whatever value it had before.
    /// </summary>
    public p_ctr target;
    public bool buttonMoving;

    /// <summary>
    /// Ends the setBtn loop. It is set on the controlling client and on every other client through
    /// Sendstop_sb.
    /// </summary>
    public bool btnCheck;
    /// <summary>
    /// Only indexes 0 and 3 are used here. Their active states decide powerTemp in btn_0, the pool
    /// and spawn point in bulletFunc_a, the branch in psFunc and the sub_0/sub_1 animator floats.
    /// </summary>
    public GameObject[] sObjList;

    /// <summary>
    /// Spawn points per skinCode. bulletFunc_a uses tf[0] or tf[1], and bulletFunc_s_2 always uses
    /// tf[1].
    /// </summary>
    public bpClass[] bpTf;


    /// <summary>
    /// Ends the setPs loop. It is set at the first poll where p_ctr.control is false.
    /// </summary>
    private bool psCheck;
    /// <summary>
    /// Per skinCode. obj[0] and obj[1] are switched on by Sends_0 and off by s_0_off_excute.
    /// </summary>
    public qClass[] qObj;

    /// <summary>
    /// Wrapper classes let the inspector serialize a nested array, which Unity cannot do with a
    /// plain jagged array.
    /// </summary>
    [System.Serializable]
    public class bpClass
    {
        public Transform[] tf;
    }

    [System.Serializable]
    public class qClass
    {
        public GameObject[] obj;
    }

    void Awake()
    {
        tf = transform;
    }	

    /// <summary>
    /// Runs on every enable and starts both pollers again. A poller whose flag is already true ends
    /// without doing its work.
    /// </summary>
    void OnEnable()
    {
        StartCoroutine(setBtn());
        StartCoroutine(setPs());
    }


    /// <summary>
    /// The first attempt comes after one second, then one attempt per second until btnCheck is
    /// true.
    /// </summary>
    IEnumerator setBtn()
    {

        while (!btnCheck)
        {
            yield return new WaitForSeconds(1f);

            setBtnFunc();
        }
    }

    /// <summary>
    /// Does nothing unless p_ctr.control is true. On other clients btnCheck only changes when the
    /// Sendstop_sb RPC arrives.
    /// </summary>
    void setBtnFunc()
    {
        if (p_ctr.control)
        {
            // Copies onClick handlers by index, so entry i here drives key button i.
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++)
            {
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }
            // Five bar slots, 0 to 4, must exist in mg_key.GetInst.barList.
            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_3_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_3_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_3_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_3_3";

            btnCheck = true;

            // Broadcasts the stop so remote copies of this component end their setBtn loops as
            // well.
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }

    [PunRPC]
    void Sendstop_sb()
    {
        btnCheck = true;
    }

    /// <summary>
    /// Reads the radius and base value once, from entry 0 of ps[3].sList[0], after a one-second
    /// delay. vTemp2 is three times vTemp. For example, vTemp 0.5 gives vTemp2 1.5. The string of
    /// vTemp2 made by mg_b.GetInst.e is compared in psFunc against the stored string.
    /// </summary>
    IEnumerator setPs()
    {
        yield return new WaitForSeconds(1f);

        float rTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[3].sList[0].rValue[0]);
        float vTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[3].sList[0].value0[0]);
        float vTemp2 = vTemp * 3f;
        string vTemp2_str = mg_b.GetInst.e(vTemp2);

        // Re-evaluates every 0.5 seconds while this client controls p_ctr. Losing control once
        // stops the loop for good.
        while (!psCheck)
        {
            yield return new WaitForSeconds(0.5f);

            if (p_ctr.control)
            {
                psFunc(rTemp, vTemp, vTemp2, vTemp2_str);
            }
            else
            {
                psCheck = true;
            }
        }
    }

    /// <summary>
    /// Looks for an enemy Cp in playerList within rTemp and inside the forward cone. It then reads
    /// the code-9 entry of statInfo[9] and decides whether to add, change or remove that entry. An
    /// RPC goes out only when the entry is missing, holds the other value, or must be dropped.
    /// </summary>
    public void psFunc(float rTemp, float vTemp, float vTemp2, string vTemp2_str)
    {
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }
        
        bool pkCpTemp = false;

        for (int i = 0; i < mg_g.GetInst.playerList.Count; i++)
        {
            if (mg_g.GetInst.playerList[i] != null && mg_g.GetInst.playerList[i].objectType == objectType.Cp && mg_g.GetInst.playerList[i].team != p_ctr.team)
            {
                // Y is zeroed on both points, so height differences affect neither the distance
                // nor the angle.
                Vector3 tfPoint1 = new Vector3(mg_g.GetInst.playerList[i].transform.position.x, 0, mg_g.GetInst.playerList[i].transform.position.z);
                Vector3 tfPoint2 = new Vector3(tf.position.x, 0, tf.position.z);

                if (Vector3.Distance(tfPoint2, tfPoint1) < rTemp)
                {

                    float angleTemp = Vector3.Angle(tfPoint1 - tfPoint2, tf.forward);
                    // Accepts targets within 20 degrees either side of forward. For example, with
                    // forward (0,0,1), an enemy at offset (1,0,1) is at 45 degrees and is not
                    // counted.
                    if (angleTemp <= 20)
                    {
                        pkCpTemp = true;
                        // Setting i to Count ends the search after the first match.
                        i = mg_g.GetInst.playerList.Count;
                    }
                }
            }
        }

        bool hpUpTemp = false;
        string hpUpTempValue = string.Empty;
        // If several entries carry code 9, the value of the last one is kept.
        for (int i = 0; i < p_ctr.p_sta.statInfo[9].incCode.Count; i++)
        {
            if (p_ctr.p_sta.statInfo[9].incCode[i] == 9)
            {
                hpUpTemp = true;
                hpUpTempValue = p_ctr.p_sta.statInfo[9].incValue[i];
            }
        }

        // With sObjList[3] active, sends vTemp2 unless the entry already holds it. With it
        // inactive, sends vTemp only when there is no entry or the entry holds vTemp2. Otherwise
        // the entry already matches and nothing is sent.
        if (pkCpTemp)
        {
            if (sObjList[3].GetActive() && !hpUpTempValue.Equals(vTemp2_str))
            {
                // Duration 99999 is added to the sender's PhotonNetwork.time. The entry stays
                // until Sendoffs_p runs, either from psFunc or from offs_p after that many
                // seconds.
                photonView.RPC("Sends_p", PhotonTargets.All, 9, 99999f, vTemp2, PhotonNetwork.time);
            }
            else if (!hpUpTemp || (!sObjList[3].GetActive() && hpUpTempValue.Equals(vTemp2_str)))
            {
                photonView.RPC("Sends_p", PhotonTargets.All, 9, 99999f, vTemp, PhotonNetwork.time);
            }
        }
        else
        {
            // Outside the cone, an existing entry is removed on all clients.
            if (hpUpTemp)
            {
                photonView.RPC("Sendoffs_p", PhotonTargets.All, 9);
            }
        }
    }

    [PunRPC]
    void Sends_p(int value, float value2, float value3, double value5)
    {
        bool checkTemp = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[9].incCode.Count; i++)
        {
            if (p_ctr.p_sta.statInfo[9].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[9].incTime[i])
            {
                checkTemp = true;

                p_ctr.p_sta.statInfo[9].incValue[i] = mg_b.GetInst.e(value3);
                // value5 is the sender's network time, so every client stores the same expiry:
                // send time plus value2.
                p_ctr.p_sta.statInfo[9].incTime[i] = value5 + value2;

                p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);

                // Only the controlling client schedules the removal, so exactly one Sendoffs_p
                // broadcast follows from this application.
                if (p_ctr.control)
                {
                    if (crt_offs_p != null)
                    {
                        StopCoroutine(crt_offs_p);
                    }
                    crt_offs_p = offs_p(value, value2);
                    StartCoroutine(crt_offs_p);
                }
            }
        }

        if (!checkTemp)
        {
            p_ctr.p_sta.statInfo[9].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[9].incCode.Add(value);
            p_ctr.p_sta.statInfo[9].incTime.Add(value5 + value2);

            p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
            if (p_ctr.control)
            {
                if (crt_offs_p != null)
                {
                    StopCoroutine(crt_offs_p);
                }
                crt_offs_p = offs_p(value, value2);
                StartCoroutine(crt_offs_p);
            }
        }
    }

    /// <summary>
    /// The single pending removal timer. It is stopped before a new one starts, so refreshing the
    /// entry pushes the removal back.
    /// </summary>
    IEnumerator crt_offs_p;
    public IEnumerator offs_p(int value, float time)
    {
        yield return new WaitForSeconds(time);

        photonView.RPC("Sendoffs_p", PhotonTargets.All, value);
    }

    /// <summary>
    /// Walks backwards so RemoveAt does not shift entries that are still to be checked. The same
    /// index is removed from all three lists to keep them aligned.
    /// </summary>
    [PunRPC]
    void Sendoffs_p(int value)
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
    /// btnEnableCheck returning true blocks the action. If no target is found, no cooldown is set
    /// and nothing is sent.
    /// </summary>
    public void btn_0()
    {
        if (p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
        {
            return;
        }

        searchTargetFunc_seq_cp(5.5f);

        if (target != null)
        {
            // The cooldown is the reciprocal of stat 8. For example, cur_stat(8) of 1.25 gives 0.8
            // seconds.
            float temp = 1 / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + temp;
            StartCoroutine(p_ctr.p_sta.coolView(0, temp));

            float powerTemp = 0;

            // Both flags active gives 0.2, only sObjList[0] gives 0.1, only sObjList[3] gives 0.3,
            // and neither gives 0.
            if (sObjList[0].GetActive() && sObjList[3].GetActive())
            {
                powerTemp = 0.2f;
            }
            else if(sObjList[0].GetActive())
            {
                powerTemp = 0.1f;
            }
            else if (sObjList[3].GetActive())
            {
                powerTemp = 0.3f;
            }

            // A random UID between 1 and 999998 tags the projectile so Sendremove_a can find it on
            // every client.
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, powerTemp, tf.position, Random.Range(1, 999999));
        }
    }

    [PunRPC]
    void Senda(int value, float value2, Vector3 value3, int value4)
    {
        p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value);

        if (p_ctrTemp == null)
        {
            return;
        }

        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value3);
        }

        p_ctr.LooAtPosition(new Vector3(p_ctrTemp.tf.position.x, p_ctr.tf.position.y, p_ctrTemp.tf.position.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);

        // The state is reset after 0.28 seconds, and the projectile appears after 0.25 seconds,
        // just before the reset.
        StartCoroutine(animReseta(p_ctr, 2, 0.28f));

        StartCoroutine(bulletFunc_a(p_ctrTemp, value2, value3, value4));
    }

    /// <summary>
    /// sObjList[3] is read here, on each client at spawn time, to pick pool 27 or 22. A value2 of
    /// 0.1 or 0.2 is one of the exact literals btn_0 sends when sObjList[0] was active. That case
    /// consumes the flag, fires from spawn point 1 and sets qState.
    /// </summary>
    IEnumerator bulletFunc_a(p_ctr p_ctrTemp, float value2, Vector3 value3, int value4)
    {
        yield return new WaitForSeconds(0.25f);

        mg_g.GetInst.cpAudioPlay(p_ctr, 43);

        int posIndex = 0;
        GameObject temp = null;

        if (sObjList[3].GetActive())
        {
            temp = mg_g.GetInst.sObjPool[27].poolTemp.NewItem(mg_g.GetInst.sObjList[27]);
        }
        else
        {
            temp = mg_g.GetInst.sObjPool[22].poolTemp.NewItem(mg_g.GetInst.sObjList[22]);
        }

        if (value2 == 0.1f || value2 == 0.2f)
        {
            sObjList[0].SetActive(false);
            posIndex = 1;
        }

        temp.transform.position = bpTf[p_ctr.skinCode].tf[posIndex].position;
        pb_3_a scriptTemp = temp.GetComponent<pb_3_a>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_3 = this;
        scriptTemp.target = p_ctrTemp;

        if (posIndex == 0)
        {
            scriptTemp.qState = false;
        }
        else if (posIndex == 1)
        {
            scriptTemp.qState = true;
        }
        bulletList_a.Add(scriptTemp);
    }

    /// <summary>
    /// Clears the state only if it still equals the one that was set, so a newer animation started
    /// in the meantime is left alone.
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
        for (int i = 0; i < bulletList_a.Count; i++)
        {
            if (bulletList_a[i].UID == uid)
            {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_a[i].gameObject, 0, index));
                bulletList_a.RemoveAt(i);
            }
        }

        GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        temp.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(temp, 1, 64));
    }

    /// <summary>
    /// The level is the decoded spValue[0] minus one. A result below 0 means nothing happens, and
    /// no cooldown is set.
    /// </summary>
    public void btn_1()
    {
        if (p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled))
        {
            return;
        }

        int temp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;

        if (temp >= 0)
        {
            // The base cooldown is scaled down by stat 7 as a percentage. For example, 10 seconds
            // with stat 20 gives 10 × 0.8 = 8 seconds.
            float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[3].sList[1].cValue[temp]) * (1f - (p_ctr.p_sta.cur_stat(7)) * 0.01f);
            
            p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + cTime;
            StartCoroutine(p_ctr.p_sta.coolView(1, cTime));

            float onTemp = 0;

            // Probes forward in 0.1 steps at ground height with a 0.5 radius sphere, for at most
            // 30 steps. With no wall the distance reaches 3.0. If a wall is found when the
            // distance is 1.3, it backs off to 1.2 and stops.
            for (int i = 0; i < 30; i++)
            {
                Collider[] colliders = Physics.OverlapSphere(new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z) + p_ctr.tf.forward * onTemp, 0.5f);

                bool wallCheck = false;
                for (int j = 0; j < colliders.GetLength(0); j++)
                {
                    if (colliders[j] != null && colliders[j].CompareTag("Wall"))
                    {
                        wallCheck = true;
                        // Setting j to the length ends the collider scan at the first wall.
                        j = colliders.GetLength(0);
                    }
                }

                if (!wallCheck)
                {
                    onTemp += 0.1f;
                }
                else
                {
                    onTemp -= 0.1f;
                    i = 30;
                }
            }

            // The impulse strength is 3.5 times the free distance. For example, 3.0 gives 10.5.
            photonView.RPC("Sends_0", PhotonTargets.All, tf.position, p_ctr.tf.forward * onTemp, onTemp * 3.5f);
        }
    }

    [PunRPC]
    void Sends_0(Vector3 value, Vector3 value2, float value3)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 45);

        p_ctr.Navi.enabled = false;
        p_ctr.LooAtPosition(new Vector3((value + value2).x, p_ctr.tf.position.y, (value + value2).z));
        p_ctr.Navi.enabled = false;
        p_ctr.rigid.isKinematic = false;
        p_ctr.rigid.useGravity = true;
        p_ctr.rigid.velocity = Vector3.zero;
        p_ctr.rigid.AddForce(tf.forward * value3, ForceMode.Impulse);

        if (p_ctr.p_cc.ccEndCoroutine != null)
        {
            StopCoroutine(p_ctr.p_cc.ccEndCoroutine);
        }
        p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd(1, 0.38f);
        StartCoroutine(p_ctr.p_cc.ccEndCoroutine);

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        StartCoroutine(animResets_3(p_ctr, 10, 0.38f));

        // sObjList[0] is active from here on, so the floats below become 0.2 or 0.1. The branch
        // for only sObjList[3] is not reached in this method.
        sObjList[0].SetActive(true);
        qObj[p_ctr.skinCode].obj[0].SetActive(true);
        qObj[p_ctr.skinCode].obj[1].SetActive(true);

        if (sObjList[0].GetActive() && sObjList[3].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.2f);
            p_ctr.anim.SetFloat("sub_1", 0.2f);
        }
        else if(sObjList[0].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.1f);
            p_ctr.anim.SetFloat("sub_1", 0.1f);
        }
        else if (sObjList[3].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.3f);
            p_ctr.anim.SetFloat("sub_1", 0.3f);
        }

        // Only the controlling client resets the btn_0 timer, 0.35 seconds later.
        if (p_ctr.control)
        {
            StartCoroutine(s_0_reset());
        }
    }

    /// <summary>
    /// Moves the btn_0 expiry stored in btnTime[0] to the current network time.
    /// </summary>
    public IEnumerator s_0_reset()
    {
        yield return new WaitForSeconds(0.35f);

        p_ctr.p_sta.btnTime[0] = PhotonNetwork.time;
    }

    public void s_0_off()
    {
        StartCoroutine(s_0_off_excute());
    }

    /// <summary>
    /// After 0.2 seconds it hides the qObj parts and recomputes the floats, including 0 when
    /// neither flag is active. sObjList[0] itself is switched off only in bulletFunc_a.
    /// </summary>
    public IEnumerator s_0_off_excute()
    {
        yield return new WaitForSeconds(0.2f);

        qObj[p_ctr.skinCode].obj[0].SetActive(false);
        qObj[p_ctr.skinCode].obj[1].SetActive(false);

        if (sObjList[0].GetActive() && sObjList[3].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.2f);
            p_ctr.anim.SetFloat("sub_1", 0.2f);
        }
        else if (sObjList[0].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.1f);
            p_ctr.anim.SetFloat("sub_1", 0.1f);
        }
        else if (sObjList[3].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.3f);
            p_ctr.anim.SetFloat("sub_1", 0.3f);
        }
        else
        {
            p_ctr.anim.SetFloat("sub_0", 0);
            p_ctr.anim.SetFloat("sub_1", 0);
        }
    }

    public void btn_2()
    {
    }

    /// <summary>
    /// Returns 0 when there is no local player or the target is neither Cp nor Mo. It returns 1
    /// after creating a stack-1 marker, 2 after raising a stack-1 marker to 2, and 3 after removing
    /// a stack-2 marker. A found marker with any other stack also returns 0.
    /// </summary>
    public int s1Func(p_ctr value)
    {
        if (mg_g.GetInst.p_ctr == null)
        {
            return 0;
        }

        if (value.objectType != objectType.Cp && value.objectType != objectType.Mo)
        {
            return 0;
        }

        int falseTemp = 0;

        bool checkTemp = false;

        for (int i = 0; i < s1List.Count; i++)
        {
            if(s1List[i] != null && s1List[i].gameObject.GetActive() && s1List[i].target == value)
            {
                checkTemp = true;
                if (s1List[i].stackValue == 1)
                {
                    // The new expiry is the current network time plus 5 seconds.
                    photonView.RPC("Sends1_update", PhotonTargets.All, value.view.viewID, 2, PhotonNetwork.time + 5, s1List[i].UID);
                    falseTemp = 2;
                }
                else if (s1List[i].stackValue == 2)
                {
                    photonView.RPC("Sends1_off", PhotonTargets.All, s1List[i].UID);
                    falseTemp = 3;
                }
                // Setting i to Count stops at the first active marker on this target.
                i = s1List.Count;
            }
        }

        if (!checkTemp)
        {
            photonView.RPC("Sends1_new", PhotonTargets.All, value.view.viewID, 1, PhotonNetwork.time + 5, Random.Range(1, 999999));
            falseTemp = 1;
        }

        return falseTemp;
    }

    [PunRPC]
    public void Sends1_new(int value, int value2, double value3, int value4)
    {
        p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value);

        if (p_ctrTemp != null)
        {
            GameObject temp = mg_g.GetInst.sObjPool[23].poolTemp.NewItem(mg_g.GetInst.sObjList[23]);
            temp.transform.parent = p_ctrTemp.transform;
            temp.transform.localPosition = new Vector3(0, 0, 0);
            ps_3_p scriptTemp = temp.GetComponent<ps_3_p>();
            scriptTemp.UID = value4;
            scriptTemp.setStack(value2, value3, 0.8f);
            scriptTemp.target = p_ctrTemp;
            scriptTemp.owner = p_ctr;
            scriptTemp.owner_p_3 = this;
            s1List.Add(scriptTemp);
        }
    }

    [PunRPC]
    public void Sends1_update(int value, int value2, double value3, int value4)
    {
        for (int i = 0; i < s1List.Count; i++)
        {
            if (s1List[i] != null && s1List[i].UID == value4)
            {
                s1List[i].setStack(value2, value3, 0.8f);
            }
        }
    }

    [PunRPC]
    public void Sends1_off(int value)
    {
        for (int i = 0; i < s1List.Count; i++)
        {
            if (s1List[i] != null && s1List[i].gameObject.GetActive() && s1List[i].UID == value)
            {
                StartCoroutine(mg_g.GetInst.poolOff(s1List[i].gameObject, 0, 23));
            }
        }
    }

    /// <summary>
    /// Targets within 5.6, preferring Cp over Mo. The level comes from spValue[2], and the cooldown
    /// is set only when a target was found and the level is at least 0.
    /// </summary>
    public void btn_3()
    {
        if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
        {
            return;
        }

        searchTargetFunc_cp_mo(5.6f);

        if (target != null)
        {
            int temp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;

            if (temp >= 0)
            {
                float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[3].sList[3].cValue[temp]) * (1f - (p_ctr.p_sta.cur_stat(7)) * 0.01f);
                p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + cTime;
                StartCoroutine(p_ctr.p_sta.coolView(3, cTime));

                photonView.RPC("Sends_2", PhotonTargets.All, target.view.viewID, tf.position, Random.Range(1, 999999));
            }
        }
    }

    [PunRPC]
    void Sends_2(int value, Vector3 value3, int value4)
    {
        p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value);

        if (p_ctrTemp == null)
        {
            return;
        }

        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value3);
        }

        p_ctr.LooAtPosition(new Vector3(p_ctrTemp.tf.position.x, p_ctr.tf.position.y, p_ctrTemp.tf.position.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animResets_3(p_ctr, 12, 0.4f));

        StartCoroutine(bulletFunc_s_2(p_ctrTemp, value3, value4));
    }

    IEnumerator bulletFunc_s_2(p_ctr p_ctrTemp, Vector3 value3, int value4)
    {
        yield return new WaitForSeconds(0.25f);

        mg_g.GetInst.cpAudioPlay(p_ctr, 48);

        GameObject temp = mg_g.GetInst.sObjPool[24].poolTemp.NewItem(mg_g.GetInst.sObjList[24]);
        temp.transform.position = bpTf[p_ctr.skinCode].tf[1].position;
        pb_3_e scriptTemp = temp.GetComponent<pb_3_e>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_3 = this;
        scriptTemp.target = p_ctrTemp;
        // ccDir is the caster's forward on each client at spawn time, not at the moment of the
        // click.
        scriptTemp.ccDir = p_ctr.tf.forward;
        bulletList_s_2.Add(scriptTemp);
    }

    /// <summary>
    /// When the state is still the given one, it unlocks and plays run (state 1) if the controlling
    /// joystick is pressed, otherwise idle (state 0). If the state is already 0 or 1, it only
    /// unlocks.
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

    [PunRPC]
    void Sendremove_s_2(int uid, int index, Vector3 pos)
    {
        for (int i = 0; i < bulletList_s_2.Count; i++)
        {
            if (bulletList_s_2[i].UID == uid)
            {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_2[i].gameObject, 0, index));
                bulletList_s_2.RemoveAt(i);
            }
        }

        GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        temp.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(temp, 1, 64));
    }

    /// <summary>
    /// Needs no target. Duration (value0) and amount (value1) are read at the level from spValue[3]
    /// and sent with code 8.
    /// </summary>
    public void btn_4()
    {
        if (p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled))
        {
            return;
        }

        int temp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;

        if (temp >= 0)
        {
            float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[3].sList[4].cValue[temp]) * (1f - (p_ctr.p_sta.cur_stat(7)) * 0.01f);
            p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + cTime;
            StartCoroutine(p_ctr.p_sta.coolView(4, cTime));

            float value2Temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[3].sList[4].value0[temp]);
            float value3Temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[3].sList[4].value1[temp]);

            photonView.RPC("Sends_3", PhotonTargets.All, 8, value2Temp, value3Temp, PhotonNetwork.time);
        }
    }

    [PunRPC]
    void Sends_3(int value, float value2, float value3, double value4)
    {
        bool checkTemp = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[2].incCode.Count; i++)
        {
            if (p_ctr.p_sta.statInfo[2].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[2].incTime[i])
            {
                checkTemp = true;

                p_ctr.p_sta.statInfo[2].incValue[i] = mg_b.GetInst.e(value3);
                p_ctr.p_sta.statInfo[2].incTime[i] = value4 + value2;

                p_ctr.p_sta.cur_stat(2);

                if (p_ctr.control)
                {
                    if (crt_offs_3 != null)
                    {
                        StopCoroutine(crt_offs_3);
                    }
                    crt_offs_3 = offs_3(value, value2);
                    StartCoroutine(crt_offs_3);
                }
            }
        }

        if (!checkTemp)
        {
            p_ctr.p_sta.statInfo[2].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[2].incCode.Add(value);
            p_ctr.p_sta.statInfo[2].incTime.Add(value4 + value2);

            p_ctr.p_sta.cur_stat(2);
            if (p_ctr.control)
            {
                if (crt_offs_3 != null)
                {
                    StopCoroutine(crt_offs_3);
                }
                crt_offs_3 = offs_3(value, value2);
                StartCoroutine(crt_offs_3);
            }

            mg_g.GetInst.cpAudioPlay(p_ctr, 50);
        }

        // Turning sObjList[3] on changes the pool and powerTemp chosen by later btn_0 uses and
        // psFunc's branch.
        sObjList[3].SetActive(true);

        if (sObjList[0].GetActive() && sObjList[3].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.2f);
            p_ctr.anim.SetFloat("sub_1", 0.2f);
        }
        else if (sObjList[0].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.1f);
            p_ctr.anim.SetFloat("sub_1", 0.1f);
        }
        else if (sObjList[3].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.3f);
            p_ctr.anim.SetFloat("sub_1", 0.3f);
        }
    }

    IEnumerator crt_offs_3;
    public IEnumerator offs_3(int value, float time)
    {
        yield return new WaitForSeconds(time);

        photonView.RPC("Sendoffs_3", PhotonTargets.All, value);
    }

    [PunRPC]
    void Sendoffs_3(int value)
    {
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

        sObjList[3].SetActive(false);

        if (sObjList[0].GetActive() && sObjList[3].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.2f);
            p_ctr.anim.SetFloat("sub_1", 0.2f);
        }
        else if (sObjList[0].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.1f);
            p_ctr.anim.SetFloat("sub_1", 0.1f);
        }
        else if (sObjList[3].GetActive())
        {
            p_ctr.anim.SetFloat("sub_0", 0.3f);
            p_ctr.anim.SetFloat("sub_1", 0.3f);
        }
        else
        {
            p_ctr.anim.SetFloat("sub_0", 0);
            p_ctr.anim.SetFloat("sub_1", 0);
        }
    }


    public IEnumerator animResets_3(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);

        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    [PunRPC]
    void Sendinfo(Vector3 value)
    {
        tf.position = value;
    }

    /// <summary>
    /// Picks the nearest enemy of any type within value. Candidates must be non-null and active,
    /// have a bodySprite alpha of exactly 1, and have a team that is not None and differs from
    /// ours. A ray cast at ground height toward the candidate must hit something that is not tagged
    /// Wall. A ray that hits nothing rejects the candidate. Ties keep the earlier index.
    /// </summary>
    void searchTargetFunc_near(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }

        if (p_ctr.control)
        {
            p_ctr p_ctrTemp = null;
            float sTemp = float.PositiveInfinity;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 pos1 = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 pos2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float tTemp = Vector3.Distance(pos1, pos2);

                    RaycastHit hit;
                    if (tTemp <= value && tTemp < sTemp && Physics.Raycast(pos1, pos2 - pos1, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        sTemp = tTemp;
                        p_ctrTemp = mg_g.GetInst.pList[i];
                    }
                }
            }

            // Becomes null when no candidate passes.
            target = p_ctrTemp;
        }
    }

    /// <summary>
    /// Searches Cp first. A Mo pass runs only when no Cp qualified, using the same checks.
    /// </summary>
    void searchTargetFunc_cp_mo(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }

        if (p_ctr.control)
        {
            p_ctr p_ctrTemp = null;
            float sTemp = float.PositiveInfinity;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 pos1 = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 pos2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float tTemp = Vector3.Distance(pos1, pos2);

                    RaycastHit hit;
                    if (tTemp <= value && tTemp < sTemp && Physics.Raycast(pos1, pos2 - pos1, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        sTemp = tTemp;
                        p_ctrTemp = mg_g.GetInst.pList[i];
                    }
                }
            }

            if (p_ctrTemp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Mo && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 pos1 = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 pos2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                        float tTemp = Vector3.Distance(pos1, pos2);

                        RaycastHit hit;
                        if (tTemp <= value && tTemp < sTemp && Physics.Raycast(pos1, pos2 - pos1, out hit, value) && !hit.collider.CompareTag("Wall"))
                        {
                            sTemp = tTemp;
                            p_ctrTemp = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }

            target = p_ctrTemp;
        }
    }

    /// <summary>
    /// Searches Cp first, then falls back to any other object type under the same range, visibility
    /// and wall checks.
    /// </summary>
    void searchTargetFunc_seq_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }

        if (p_ctr.control)
        {
            p_ctr p_ctrTemp = null;
            float sTemp = float.PositiveInfinity;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 pos1 = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 pos2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float tTemp = Vector3.Distance(pos1, pos2);

                    RaycastHit hit;
                    if (tTemp <= value && tTemp < sTemp && Physics.Raycast(pos1, pos2 - pos1, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        sTemp = tTemp;
                        p_ctrTemp = mg_g.GetInst.pList[i];
                    }
                }
            }

            if (p_ctrTemp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType != objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 pos1 = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 pos2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                        float tTemp = Vector3.Distance(pos1, pos2);

                        RaycastHit hit;
                        if (tTemp <= value && tTemp < sTemp && Physics.Raycast(pos1, pos2 - pos1, out hit, value) && !hit.collider.CompareTag("Wall"))
                        {
                            sTemp = tTemp;
                            p_ctrTemp = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }

            target = p_ctrTemp;
        }
    }

    /// <summary>
    /// Searches Cp only, with no fallback.
    /// </summary>
    void searchTargetFuncs_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }

        if (p_ctr.control)
        {
            p_ctr p_ctrTemp = null;
            float sTemp = float.PositiveInfinity;

            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
                {
                    Vector3 pos1 = new Vector3(tf.position.x, 0, tf.position.z);
                    Vector3 pos2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                    float tTemp = Vector3.Distance(pos1, pos2);

                    RaycastHit hit;
                    if (tTemp <= value && tTemp < sTemp && Physics.Raycast(pos1, pos2 - pos1, out hit, value) && !hit.collider.CompareTag("Wall"))
                    {
                        sTemp = tTemp;
                        p_ctrTemp = mg_g.GetInst.pList[i];
                    }
                }
            }

            target = p_ctrTemp;
        }
    }
}
