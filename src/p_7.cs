/*
 * Drives one networked character's five buttons: the owner's button methods check availability,
 * pick a target, start cooldowns and broadcast RPCs, and every client's RPC handlers then play
 * audio and animation and spawn pooled projectiles. Spawned projectiles are kept in lists under a
 * random UID so the matching removal RPC can return them to the pool and drop a hit effect. Two
 * coroutines started in OnEnable bind this character's buttons to the shared mg_key bar once and
 * tick damage over time each second for the owner, while Update refills gauge bar[2].
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class p_7 : Photon.MonoBehaviour
{
    public p_ctr p_ctr;
    public Transform tf;
    public UIEventTrigger[] btnScript;
    public p_ctr target;
    public bool btnCheck;
    public GameObject[] sObjList;
    /// <summary>
    /// bulletList_a, bulletList_s_0 and rList hold live projectiles so removal RPCs can find them
    /// by UID.
    /// </summary>
    public List<pb_7_a> bulletList_a = new List<pb_7_a>();
    public List<pb_7_0> bulletList_s_0 = new List<pb_7_0>();
    public List<pb_7_3> rList = new List<pb_7_3>();
    /// <summary>
    /// Damage-over-time entries ticked by psFunc; an entry ends when its target is gone or inactive
    /// or PhotonNetwork.time reaches its time.
    /// </summary>
    public List<hit_ingClass> hit_ingList = new List<hit_ingClass>();
    /// <summary>
    /// Gauge refill stays paused while PhotonNetwork.time is below this.
    /// </summary>
    public double lockTime;
    bool psCheck;
    /// <summary>
    /// Indexed in Sends_3 by projectile travel distance, rounded and capped at index 6.
    /// </summary>
    static readonly float[] hTemp = { 0.01f, 0.05f, 0.12f, 0.25f, 0.5f, 1, 2 };

    public class hit_ingClass
    {
        public int uid;
        public p_ctr p_ctr;
        public double time;
        public float value;
    }

    void Awake()
    {
        tf = transform;
    }

    void OnEnable()
    {
        StartCoroutine(setBtn());
        StartCoroutine(setPs());
    }

    IEnumerator setBtn()
    {
        // Retries once a second until the owner's copy binds and broadcasts Sendstop_sb, which
        // also ends the loop on every other client.
        while (!btnCheck)
        {
            yield return new WaitForSeconds(1);
            setBtnFunc();
        }
    }

    void setBtnFunc()
    {
        if (p_ctr.control)
        {
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); ++i)
            {
                // Copies handlers index by index, so btnScript here needs at least as many entries
                // as mg_key.btnScript.
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }

            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_7_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_7_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_7_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_7_3";

            btnCheck = true;
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }

    [PunRPC]
    void Sendstop_sb()
    {
        btnCheck = true;
    }

    // 지속 피해: 1초마다 hit_ingList 의 대상에게 value, time 이 지나면 제거
    IEnumerator setPs()
    {
        while (!psCheck)
        {
            yield return new WaitForSeconds(1);
            if (p_ctr.control)
            {
                psFunc();
            }
            else
            {
                // A copy not under local control ends its loop after the first tick, so only the
                // owner applies ticks.
                psCheck = true;
            }
        }
    }

    public void psFunc()
    {
        // Walks backwards so RemoveAt does not shift entries still to be visited.
        for (int i = hit_ingList.Count - 1; i >= 0; --i)
        {
            hit_ingClass h = hit_ingList[i];
            if (h.p_ctr == null || !h.p_ctr.gameObject.GetActive() || PhotonNetwork.time >= h.time)
            {
                hit_ingList.RemoveAt(i);
            }
            else if (h.value > 0)
            {
                // Entries with value 0 deal nothing but stay until they expire.
                h.p_ctr.p_sta.func_Hit(h.value, p_ctr.view.viewID, -1, reason_type.na, true, 1);
            }
        }
    }

    // 게이지: 피격 후 lockTime 까지 멈춤 (p_sta.hitManagerFunc)
    void Update()
    {
        // Refills 0.05 per second, so an empty gauge fills in 20 seconds; it shows at 0.7 alpha
        // until full.
        if (p_ctr.control && PhotonNetwork.time >= lockTime && p_ctr.mg_bar.bar[2].value < 1)
        {
            p_ctr.mg_bar.bar[2].value += 0.05f * Time.deltaTime;
            p_ctr.mg_bar.bar[2].alpha = p_ctr.mg_bar.bar[2].value >= 1 ? 1 : 0.7f;
        }
    }

    public void btn_0()
    {
        // btnEnableCheck returning true means the button is unavailable and nothing is cast.
        if (p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
        {
            return;
        }
        // Cp units within 5.5 first, otherwise the nearest non-Cp unit.
        searchTargetFunc_seq_cp(5.5f);

        if (target != null)
        {
            // Cooldown is the inverse of cur_stat(8): a value of 1.25 gives 0.8 seconds.
            float btTemp = 1 / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + btTemp;
            StartCoroutine(p_ctr.p_sta.coolView(0, btTemp));

            // Random.Range(0, 2) yields 0 or 1, so the attack blend value is 0 or 0.1.
            float oTemp = UnityEngine.Random.Range(0, 2) * 0.1f;
            // The random UID pairs this shot with its later Sendremove_a on every client.
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, oTemp, tf.position, UnityEngine.Random.Range(1, 999999));
        }
    }

    [PunRPC]void Senda(int value, float value2, Vector3 value3, int value4)
    {
        // Runs on every client; if the target cannot be resolved on a client, that client skips
        // the whole attack.
        p_ctr pTemp = mg_g.GetInst.searchTarget(value);
        if (pTemp == null)
        {
            return;
        }

        // Navi is pointed at the position the caster had when the attack was sent.
        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value3);
        }
        p_ctr.LooAtPosition(new Vector3(pTemp.tf.position.x, p_ctr.tf.position.y, pTemp.tf.position.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        // The state resets after 0.28 s, while the projectile spawns after 0.2 s.
        StartCoroutine(animReseta(p_ctr, 2, 0.28f));

        StartCoroutine(bulletFunc_a(pTemp, value4));

        mg_g.GetInst.cpAudioPlay(p_ctr, 167);
    }

    IEnumerator bulletFunc_a(p_ctr p_ctrTemp, int value)
    {
        yield return new WaitForSeconds(0.2f);
        GameObject temp = mg_g.GetInst.sObjPool[72].poolTemp.NewItem(mg_g.GetInst.sObjList[72]);
        // The spawn point depends on the skin, through bulletPosition[skinCode].
        temp.transform.position = p_ctr.bulletPosition[p_ctr.skinCode].position;
        pb_7_a scriptTemp = temp.GetComponent<pb_7_a>();
        scriptTemp.UID = value;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_7 = this;
        scriptTemp.target = p_ctrTemp;
        bulletList_a.Add(scriptTemp);
    }

    public IEnumerator animReseta(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        // Clearing only when the state is unchanged keeps a newer action's state from being wiped.
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }

    [PunRPC]
    void Sendremove_a(int uid, int index, Vector3 pos)
    {
        // Each projectile with this UID goes back to the pool given by index; poolOff gets 0 for
        // it and 1 for the pool 64 hit effect placed at pos.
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
        // spValue holds an encoded value; a decoded 0 gives slTemp -1 and the skill does nothing.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
        if (slTemp >= 0)
        {
            // Cp units first, then Mo units only; other kinds are never picked.
            searchTargetFunc_cp_mo(5.5f);

            if (target != null)
            {
                // The cooldown for this slTemp is reduced by cur_stat(7) percent: 8 s with 20
                // gives 6.4 s.
                float btTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[1].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
                p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + btTemp;
                StartCoroutine(p_ctr.p_sta.coolView(1, btTemp));

                photonView.RPC("Sends_0", PhotonTargets.All, target.view.viewID, tf.position, UnityEngine.Random.Range(1, 999999));
            }
        }
    }

    [PunRPC]void Sends_0(int value, Vector3 value2, int value3)
    {
        p_ctr pTemp = mg_g.GetInst.searchTarget(value);
        if (pTemp == null)
        {
            return;
        }

        mg_g.GetInst.cpAudioPlay(p_ctr, 168);

        if (p_ctr.Navi.enabled)
        {
            p_ctr.Navi.SetDestination(value2);
        }
        p_ctr.LooAtPosition(new Vector3(pTemp.tf.position.x, p_ctr.tf.position.y, pTemp.tf.position.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        StartCoroutine(animResets_3(p_ctr, 10, 0.4f));

        StartCoroutine(bulletFunc_s_0(pTemp, value3));
    }

    IEnumerator bulletFunc_s_0(p_ctr p_ctrTemp, int value)
    {
        yield return new WaitForSeconds(0.2f);
        GameObject temp = mg_g.GetInst.sObjPool[73].poolTemp.NewItem(mg_g.GetInst.sObjList[73]);
        temp.transform.position = p_ctr.bulletPosition[p_ctr.skinCode].position;
        pb_7_0 scriptTemp = temp.GetComponent<pb_7_0>();
        scriptTemp.UID = value;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_7 = this;
        scriptTemp.target = p_ctrTemp;
        bulletList_s_0.Add(scriptTemp);
    }

    [PunRPC]
    void Sendremove_s_0(int uid, int index, Vector3 pos)
    {
        for (int i = 0; i < bulletList_s_0.Count; ++i)
        {
            if (bulletList_s_0[i].UID == uid)
            {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_0[i].gameObject, 0, index));
                bulletList_s_0.RemoveAt(i);
            }
        }

        GameObject obj = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        obj.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(obj, 1, 64));
    }

    public void btn_2()
    {
        if (p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled))
        {
            return;
        }
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (slTemp >= 0)
        {
            // Needs no target; the cooldown formula matches btn_1 but reads sList[2].
            float btTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[2].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + btTemp;
            StartCoroutine(p_ctr.p_sta.coolView(2, btTemp));

            photonView.RPC("Sends_1", PhotonTargets.All);
            // 이동속도 value0 % , 3초 (ps_7_1)
            p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 12, 3f, mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[2].value0[slTemp]), PhotonNetwork.time, 9);
        }
    }

    [PunRPC]void Sends_1()
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 170);

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_1");
        p_ctr.anim.SetInteger("state", 11);
        StartCoroutine(animResets_3(p_ctr, 11, 0.4f));
        // Activates the skill's attached object on every client.
        sObjList[1].SetActive(true);
    }

    // 스폐셜2 의 효과는 평타 (pb_7_a) 에 붙는다
    public void btn_3()
    {
        if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
        {
            return;
        }
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (slTemp >= 0)
        {
            float btTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[3].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + btTemp;
            StartCoroutine(p_ctr.p_sta.coolView(3, btTemp));

            photonView.RPC("Sends_2", PhotonTargets.All);
        }
    }

    [PunRPC]void Sends_2()
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 171);

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animResets_3(p_ctr, 12, 0.4f));
    }

    public void btn_4()
    {
        if (p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled))
        {
            return;
        }
        // The ground-target marker must have been moved off its origin before the skill fires.
        if (mg_range.GetInst.r3Obj[1].transform.localPosition == Vector3.zero)
        {
            return;
        }
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (slTemp >= 0)
        {
            float btTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[4].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);
            p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + btTemp;
            StartCoroutine(p_ctr.p_sta.coolView(4, btTemp));

            // Sends the marker's world position, which every client uses as the landing point.
            photonView.RPC("Sends_3", PhotonTargets.All, mg_range.GetInst.r3Obj[1].transform.position, UnityEngine.Random.Range(1, 999999));
        }
    }

    [PunRPC]void Sends_3(Vector3 value, int value2)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 172);

        p_ctr.LooAtPosition(new Vector3(value.x, p_ctr.tf.position.y, value.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        StartCoroutine(animResets_3(p_ctr, 13, 0.4f));

        GameObject obj = mg_g.GetInst.sObjPool[74].poolTemp.NewItem(mg_g.GetInst.sObjList[74]);
        obj.transform.position = tf.position;
        // The destination is flattened to the projectile's own height so LookAt only turns it
        // horizontally.
        Vector3 desTemp = new Vector3(value.x, obj.transform.position.y, value.z);
        obj.transform.LookAt(desTemp);
        pb_7_3 scriptTemp = obj.GetComponent<pb_7_3>();
        scriptTemp.UID = value2;
        scriptTemp.team = p_ctr.team;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_7 = this;
        scriptTemp.desObj.position = desTemp;
        scriptTemp.startTime = Time.time;
        scriptTemp.sunrise = Vector3.zero;
        // The distance from sunrise to sunset equals the absolute local z of desObj.
        scriptTemp.sunset = new Vector3(scriptTemp.desObj.localPosition.z * -1, 0, 0);
        // A distance of 3.6 rounds to 4 and picks 0.5; any distance that rounds to 6 or more uses
        // index 6, giving 2.
        scriptTemp.hValue = hTemp[(int)Mathf.Min(Mathf.Round(Vector3.Distance(scriptTemp.sunrise, scriptTemp.sunset)), 6)];
        rList.Add(scriptTemp);
    }

    [PunRPC]
    public void Sends_3_off(int value)
    {
        for (int i = 0; i < rList.Count; ++i)
        {
            // Matching projectiles are released but stay in rList; null and inactive entries are
            // skipped.
            if (rList[i] != null && rList[i].gameObject.GetActive() && rList[i].UID == value)
            {
                StartCoroutine(mg_g.GetInst.poolOff(rList[i].gameObject, 0, 74));
            }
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

    void searchTargetFunc_seq_cp(float value)
    {
        // Returns without touching target when stTemp is 0 or on a copy not under local control,
        // so target keeps its earlier value.
        if (mg_g.GetInst.stTemp == 0 || !p_ctr.control)
        {
            return;
        }
        p_ctr targetTemp = searchFunc(value, 0);
        if (targetTemp == null)
        {
            targetTemp = searchFunc(value, 2);
        }
        target = targetTemp;
    }

    void searchTargetFunc_cp_mo(float value)
    {
        if (mg_g.GetInst.stTemp == 0 || !p_ctr.control)
        {
            return;
        }
        p_ctr targetTemp = searchFunc(value, 0);
        if (targetTemp == null)
        {
            targetTemp = searchFunc(value, 1);
        }
        target = targetTemp;
    }

    // type 0: Cp, 1: Mo, 2: Cp 아닌 것
    p_ctr searchFunc(float value, int type)
    {
        p_ctr targetTemp = null;
        float disTemp = Mathf.Infinity;
        for (int i = 0; i < mg_g.GetInst.pList.Count; ++i)
        {
            p_ctr pTemp = mg_g.GetInst.pList[i];
            if (pTemp == null)
            {
                continue;
            }
            bool oTemp = type == 0 ? pTemp.objectType == objectType.Cp : type == 1 ? pTemp.objectType == objectType.Mo : pTemp.objectType != objectType.Cp;
            // A candidate must be fully visible with body alpha 1, active, on a team other than 0,
            // and not on the caster's team.
            if (oTemp && pTemp.mg_bar.bodySprite.alpha == 1 && pTemp.gameObject.GetActive() && (int)pTemp.team != 0 && pTemp.team != p_ctr.team)
            {
                // Distances are measured on the ground plane, with y zeroed.
                Vector3 p = new Vector3(tf.position.x, 0, tf.position.z);
                Vector3 p2 = new Vector3(pTemp.transform.position.x, 0, pTemp.transform.position.z);
                float distanceTemp = Vector3.Distance(p, p2);
                RaycastHit r;
                // The nearest candidate in range wins, but only if a ray toward it hits something
                // not tagged Wall; a ray that hits nothing rejects it.
                if (distanceTemp <= value && distanceTemp < disTemp && Physics.Raycast(p, p2 - p, out r, value) && !r.collider.CompareTag("Wall"))
                {
                    disTemp = distanceTemp;
                    targetTemp = pTemp;
                }
            }
        }
        return targetTemp;
    }
}
