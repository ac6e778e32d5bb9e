/*
 * Applies a hit to each opposing player or minion (not Tw or Nx) whose collider enters this
 * trigger, but only on the client where owner.control is true. targetList keeps a target from
 * being hit twice in one activation. hitFunc scales damage by the owner's level and stats against
 * the target's stats. The first hit also sends Send_bf to all clients. OnEnable schedules a
 * pool-off, and OnDisable clears the owner references, the targets and the RPC flag for reuse.
 */
using UnityEngine;
using Photon;
using System.Collections.Generic;

public class pb_25_1_1 : Photon.MonoBehaviour
{
    public int UID;
    public Transform tf;
    public teamType team;
    public p_ctr owner;
    public p_25 owner_p_25;

    List<p_ctr> targetList = new List<p_ctr>();

    bool removesw = false;
    bool bfsw = false;

    void OnTriggerEnter(Collider coll)
    {
        if (!owner.control) return;
        if (team == teamType.None) return;

        if (coll.CompareTag("player") ||
            coll.CompareTag("minion"))
        {
            p_ctr tg = coll.transform.GetComponent<p_ctr>();

            bool find = false;

            for (int i = 0; i < targetList.Count; i++)
            {
                if (targetList[i] == tg)
                    find = true;
            }

            if (!find &&
                tg.team != teamType.None && team != tg.team &&
                tg.objectType != objectType.Tw && tg.objectType != objectType.Nx)
            {
                targetList.Add(tg);

                hitFunc(tg);
            }
        }
    }

    void OnEnable()
    {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 1.0f, 86));
    }

    void OnDisable()
    {
        UID = 0;
        owner = null;
        owner_p_25 = null;
        targetList.Clear();

        bfsw = false;
    }

    void hitFunc(p_ctr target)
    {
        // A decoded value below 1 gives a negative level, so no damage is dealt, though the target
        // is still recorded.
        int level = mg_b.GetInst.d_int(owner.p_sta.spValue[1]) - 1;

        if (level >= 0)
        {
            float Watt = owner.p_sta.cur_stat(03);
            float watk = owner.p_sta.cur_stat(11);

            float watt_d = target.p_sta.cur_stat(5);
            float watk_d = target.p_sta.cur_stat(19);

            float v1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[02].value0[level]);
            float v2 = Watt * mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[02].value1[level]);
            // Example: v1=50, v2=30, watt_d=20, watk=10, watk_d=25 gives 80 × (100/110) × 0.75 ≈
            // 54.5.
            float value = ((v1 + v2) * (100 / (watt_d - watk + 100))) * ((100 - watk_d) * 0.01f);

            target.p_sta.func_Hit(value, owner.view.viewID, -1, reason_type.na, true, 1f);

            // bfsw limits the RPC to one send per activation.
            if (!bfsw)
            {
                bfsw = true;

                owner.photonView.RPC("Send_bf", PhotonTargets.All, 9, 2.0f, 30f, PhotonNetwork.time, 9);
            }
        }
    }
}
