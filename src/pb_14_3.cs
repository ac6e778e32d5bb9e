/*
 * Moves a pooled zone forward at 18 units per second for 10 seconds, about 180 units. On the
 * controlling client it damages each enemy player or minion it touches. Each contact raises hCount
 * by 0.1, and hitFunc scales damage by 1 − hCount with hCount capped at 0.3, so later contacts
 * deal less. The first damaging contact also calls owner_p_14.psFunc once. OnDisable resets the
 * counter and the flags for the next pooled use.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//맹독 지대
public class pb_14_3 : MonoBehaviour
{
    public int UID;

    public Transform tf;

    public teamType team;

    public p_ctr owner;
    public p_14 owner_p_14;   
    /// <summary>
    /// Accumulated falloff, read inside hitFunc before the current contact's 0.1 is added.
    /// </summary>
    public float hCount;

    public bool pssw;

    bool removesw;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("s_10_1") && owner != null && owner.control && !removesw)
        {
            owner.photonView.RPC("Sendremove_s_3", PhotonTargets.All, UID, 34, tf.position);
            removesw = true;
            return;
        }

        if (!owner.control) return;
        if (team == teamType.None) return;

        if (coll.CompareTag("player") || coll.CompareTag("minion"))
        {
            p_ctr targetp_ctr = coll.transform.GetComponent<p_ctr>();
            if (targetp_ctr.objectType != objectType.Tw && targetp_ctr.objectType != objectType.Nx)
            {
                hitFunc(targetp_ctr);
                // Added after hitFunc, so contact 1 deals full damage, contact 2 deals 90% and
                // contact 3 deals 80%. Contact 4 onward deals 70% because the cap is applied
                // before use. The count also grows on ally contacts, which hitFunc skips.
                hCount += 0.1f;
            }
        }


    }

    void OnEnable()
    {
        StartCoroutine(delay());
    }
    void OnDisable()
    {
        UID = 0;
        owner = null;
        owner_p_14 = null;
        hCount = 0f;
        pssw = false;
        removesw = false;
    }

    void Update()
    {
        tf.Translate(Vector3.forward * 18f * Time.deltaTime);
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(10f);
        destroyObj();
    }

    public void destroyObj()
    {
        if (owner.control)
        {
            // Only the controlling client ends the zone early or at timeout; it notifies the
            // others and then pools its own copy with id 34.
            owner.photonView.RPC("Sends_3_off", PhotonTargets.Others, UID);
           
            StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 34));
        }
    }

    void hitFunc(p_ctr target)
    {
        if (team != teamType.None)
        {
            if (team != target.team)
            {
                // dexWdmg comes from cur_stat_add, while every other stat here comes from
                // cur_stat.
                float dexWdmg = owner.p_sta.cur_stat_add(2);
                float dex = owner.p_sta.cur_stat(3);
                float patk = owner.p_sta.cur_stat(11);
                float hitPmdef = target.p_sta.cur_stat(5);
                float dmgReduc = target.p_sta.cur_stat(19);

                float s3Damage = 0f;
                float s3Damage1 = 0f;
                float s3Damage2 = 0f;
                // The level comes from spValue[3] with table sList[4]; level 0 makes the base
                // damage zero.
                int spValueInt = mg_b.GetInst.d_int(owner.p_sta.spValue[3]);
                if (spValueInt - 1 >= 0)
                {
                    s3Damage = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[4].value0[spValueInt - 1]);
                    s3Damage1 = dexWdmg * mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[4].value1[spValueInt - 1]);
                    s3Damage2 = dex * mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[4].value2[spValueInt - 1]);
                }               
                               

                if (!pssw)
                {
                    pssw = true;
                    owner_p_14.psFunc();
                }


                //인접 추가대미지
                if (hCount > 0.3f) hCount = 0.3f;

                // For example, hCount 0.2 gives addDmgP 0.8, which multiplies the usual defence
                // and reduction formula.
                float addDmgP = 1f - hCount;


                //물리 대미지 계산
                float finalDmg = (s3Damage + s3Damage1 + s3Damage2) * (100f / (hitPmdef - patk + 100f)) * ((100f - dmgReduc) * 0.01f) * addDmgP;

                //대미지 텍스트 생성 및 대미지 넘겨주기
                target.p_sta.func_Hit(finalDmg, owner.view.viewID, 56);
            }
        }
    }
}
