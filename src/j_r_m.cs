/*
 * Drives a networked melee unit with the same polling, chasing and leash logic as the ranged unit,
 * except that its attack deals damage directly. On the master client a 0.2 s loop drops lost
 * targets and periodically broadcasts SendButtonMove. Each client then snaps to the sent position
 * and runs buttonMoveFunc. That method stops and attacks within the skill's range, chases
 * otherwise, and returns home beyond 5.5 units from the spawn point. The attack animation plays
 * everywhere, but only the controlling client applies the hit, 0.3 s later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class j_r_m : Photon.MonoBehaviour
{
    public p_ctr p_ctr;

    /// <summary>
    /// One skill entry. Its strings go through mg_b's e in Start; name and range are read back with
    /// d_str and d_float when a move arrives.
    /// </summary>
    [System.Serializable]
    public class sInfo
    {
        public string name;
        public string time;
        public string range;
        public string cool;

        public List<GameObject> sObjList = new List<GameObject>();
    }

    public sInfo[] sList;

    [System.Serializable]
    public class Pool
    {
        public MemoryPool poolTemp = new MemoryPool();
    }

    public Pool[] sObjectPool;

    /// <summary>
    /// Time gate for the master's next func_button. The poll sets it 1.5 s ahead; while chasing it
    /// is pulled to 0.2 s ahead.
    /// </summary>
    double naTime;

    public sInfo sTemp;

    public string sTempName;

    public int sIndexTemp;

    public GameObject[] sObjList;
    public float[] sDisList;

    public Transform tf;

    public bool debugsw;

    public bool setInfo;

    void Start()
    {
        tf = transform;

        for (int a = 0; a < sList.GetLength(0); a++)
        {
            sList[a].name = mg_b.GetInst.e(sList[a].name);
            sList[a].time = mg_b.GetInst.e(sList[a].time);
            sList[a].range = mg_b.GetInst.e(sList[a].range);
            sList[a].cool = mg_b.GetInst.e(sList[a].cool);
        }

        // Only the first skill's range is read out here, as a float.
        sDisList = new float[1];

        sDisList[0] = mg_b.GetInst.d_float(sList[0].range);

        // The spawn position is both the leash anchor and the spot Senddes returns to.
        p_ctr.initPos = tf.position;

        // The loop starts once here and is not restarted by OnEnable.
        StartCoroutine(updateCoroutine());
    }

    void OnEnable()
    {
        if (PhotonNetwork.room == null) return;
        if (mg_g.GetInst.egsw == true) return;
    }

    IEnumerator updateCoroutine()
    {
        while (true)
        {
            yield return new WaitForSeconds(0.2f);

            if (PhotonNetwork.room != null)
            {
                if (mg_g.GetInst.egsw == false && mg_g.GetInst.stTemp > 0)
                {
                    // Retargeting is decided only on the master client, and only while this unit's
                    // bar[0] is positive and it has a target.
                    if (PhotonNetwork.isMasterClient == true && p_ctr.mg_bar.bar[0].value > 0 && p_ctr.target != null)
                    {
                        // A target that is inactive or has bar[0] at or below zero is dropped on
                        // all clients, and the unit is sent home and its stats reset.
                        if (p_ctr.target.gameObject.GetActive() == false || p_ctr.target.mg_bar.bar[0].value <= 0)
                        {
                            p_ctr.target = null;
                            p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero, 0);
                            photonView.RPC("Senddes", PhotonTargets.All, tf.position);
                            p_ctr.p_sta.photonView.RPC("Sendreset", PhotonTargets.All);
                        }
                        else if (p_ctr.Navi.enabled == true)
                        {
                            // Example: at 20.0 with naTime 19.8, naTime becomes 21.5 and a move
                            // for skill 0 is sent.
                            if (PhotonNetwork.time > naTime)
                            {
                                naTime = PhotonNetwork.time + 1.5f;
                                func_button(0);
                            }
                        }
                    }

                    // Runs once per instance on the first poll of an active game, preparing the
                    // unit for play.
                    if (setInfo == false)
                    {
                        setInfo = true;

                        p_ctr.uObjsw = true;
                        p_ctr.tf.position = new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z);

                        p_ctr.p_sta.setHPbar(reason_type.na);
                        p_ctr.mg_bar.bodySprite.alpha = 1;
                        p_ctr.Navi.enabled = true;
                        p_ctr.collTemp.enabled = true;
                        p_ctr.shadowObj.SetActive(true);
                        StartCoroutine(p_ctr.barFunc());
                        p_ctr.target = null;
                        p_ctr.moving = false;
                        p_ctr.dessw = true;
                    }
                }
                else
                {
                    // When the game has ended or stTemp is zero, the loop waits an extra 3 s;
                    // outside a room it waits an extra 10 s.
                    yield return new WaitForSeconds(3);
                }
            }
            else
            {
                yield return new WaitForSeconds(10);
            }
        }
    }

    [PunRPC]
    void Senddes(Vector3 value)
    {
        // Snaps only when more than 3 units off, then walks back to initPos.
        if (Vector3.Distance(tf.position, value) > 3) tf.position = value;
        p_ctr.func_move(p_ctr.initPos);
    }

    /// <summary>
    /// Shared movement step for the melee unit. Only the controlling client attacks or abandons the
    /// chase; other clients just steer.
    /// </summary>
    void buttonMoveFunc()
    {
        if (mg_g.GetInst.stTemp == 0) return;

        if (p_ctr.target == null)
        {
            p_ctr.anim.SetInteger("state", 0);
            if (p_ctr.Navi.enabled == true) p_ctr.Navi.SetDestination(tf.position);
            return;
        }

        float dist = Vector3.Distance(p_ctr.target.transform.position, tf.position);
        // Within stopping distance, which is the skill's range, the unit halts, faces the target
        // and may attack.
        if (dist <= p_ctr.Navi.stoppingDistance)
        {
            if (p_ctr.Navi.enabled == true) p_ctr.Navi.SetDestination(tf.position);

            tf.LookAt(p_ctr.target.transform.position);

            if (p_ctr.control == true)
            {
                func_button_excute(sTemp, p_ctr.target.view.viewID);
            }
        }
        else
        {
            if (p_ctr.Navi.enabled == true)
            {
                // The path is recomputed only when the target's position differs from the current
                // destination.
                if (p_ctr.Navi.destination != p_ctr.target.transform.position) p_ctr.Navi.SetDestination(p_ctr.target.transform.position);
            }

            Vector3 look = tf.position + p_ctr.Navi.velocity;

            tf.LookAt(look);

            if (p_ctr.control == true)
            {
                // Beyond 5.5 units from initPos the chase is abandoned, with the same broadcasts
                // as a lost target.
                if (Vector3.Distance(tf.position, p_ctr.initPos) > 5.5f)
                {
                    p_ctr.target = null;
                    p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero, 0);
                    photonView.RPC("Senddes", PhotonTargets.All, tf.position);
                    p_ctr.p_sta.photonView.RPC("Sendreset", PhotonTargets.All);
                }
                else
                {
                    // Inside the leash, the next poll re-sends the move so the chase keeps
                    // tracking the target.
                    naTime = PhotonNetwork.time + 0.2f;
                }
            }
        }
    }

    public void func_button(int index)
    {
        sTemp = sList[index];

        // Reads p_ctr.target's view ID, so it must not be null when called.
        photonView.RPC("SendButtonMove", PhotonTargets.All, p_ctr.target.view.viewID, index, tf.position);
    }

    [PunRPC]
    void SendButtonMove(int value, int sIndex, Vector3 pos, PhotonMessageInfo info)
    {
        // A skill index from the network outside sList is ignored.
        if (sList == null || sIndex < 0 || sIndex >= sList.Length) return;

        p_ctr.target = null;

        // Scans pList for the sent view ID; the last match wins, and with none the target stays
        // null.
        for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
        {
            if (mg_g.GetInst.pList[a] != null && mg_g.GetInst.pList[a].view.viewID == value) p_ctr.target = mg_g.GetInst.pList[a];
        }

        sTemp = sList[sIndex];
        p_ctr.moving = false;

        sTempName = mg_b.GetInst.d_str(sList[sIndex].name);

        p_ctr.Navi.stoppingDistance = mg_b.GetInst.d_float(sList[sIndex].range);
        sIndexTemp = sIndex;

        // The agent is disabled while the position is set and then re-enabled, so it continues
        // from the master's position.
        p_ctr.Navi.enabled = false;
        tf.position = pos;
        p_ctr.Navi.enabled = true;

        if (p_ctr.target != null)
        {
            float dist = Vector3.Distance(p_ctr.target.transform.position, tf.position);
            if (dist > p_ctr.Navi.stoppingDistance)
            {
                p_ctr.anim.SetInteger("state", 1);
            }
        }

        buttonMoveFunc();
    }

    void func_button_excute(sInfo value, int targetId)
    {
        // The attack goes through only for the skill still pending and while bar[0] is positive;
        // only sList[0] attacks.
        if (sTemp == value && p_ctr.mg_bar.bar[0].value > 0)
        {
            if (value == sList[0]) s_a(targetId);
        }
    }

    void s_a(int value)
    {
        photonView.RPC("Sends_a", PhotonTargets.All, value);
    }
    [PunRPC]
    void Sends_a(int value)
    {
        p_ctr.anim.SetInteger("state", 2);
        StartCoroutine(mg_g.GetInst.animReset(p_ctr, 2, 0.1f));
        // Every client plays the attack animation, but only the client with control schedules the
        // damage.
        if (p_ctr.control == true) StartCoroutine(Delays_a(value));
    }
    IEnumerator Delays_a(int value)
    {
        yield return new WaitForSeconds(0.3f);

        p_ctr target = mg_g.GetInst.searchTarget(value);
        // Nothing happens if the target is not found or is this unit itself.
        if (target != null && target != p_ctr)
        {
            float rs = p_ctr.p_sta.cur_stat(2);
            float temp1 = target.p_sta.cur_stat(4);
            float temp2 = target.p_sta.cur_stat(18);
            // With rs 80, temp1 0 and temp2 50: 80 × 1 × 0.5 = 40.
            float result = rs * (100 / (temp1 + 100)) * ((100 - temp2) * 0.01f);

            target.p_sta.func_Hit(result, p_ctr.view.viewID, -1, reason_type.na, true, 1f);
        }
    }

    void OnPhotonPlayerConnected()
    {
        // The master re-broadcasts this unit's position when a player joins so the newcomer sees
        // it in the same place.
        if (PhotonNetwork.isMasterClient) photonView.RPC("Sendinfo_m_m", PhotonTargets.All, tf.position);
    }

    [PunRPC]
    void Sendinfo_m_m(Vector3 value)
    {
        tf.position = value;
    }
}
