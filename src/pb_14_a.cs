/*
 * Homing basic attack: a pooled shell aims every frame at target.hitPosition[0] and flies at 25
 * units per second for up to one second. It reacts only to a collider whose p_ctr is that target.
 * The controlling client applies the damage. Every client pools its own copy on contact or
 * timeout. Damage is atk scaled by a critical factor, and the owner gains lifesteal against
 * targets that are neither Tw nor Nx.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pb_14_a : MonoBehaviour
{
    public int UID;

    public Transform tf;

    public p_ctr owner;
    public p_14 owner_p_14;
    public p_ctr target;

    bool collsw;
    bool removesw;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("s_10_1") && owner != null && owner.control && !removesw)
        {
            owner.photonView.RPC("Sendremove_a", PhotonTargets.All, UID, 28, tf.position);
            removesw = true;
            return;
        }

        if (target == null) return;
        if (collsw) return;

        if (coll.CompareTag(target.tag) && target == coll.transform.GetComponent<p_ctr>())
        {
            // Set before damage and pooling, so repeated triggers before the shell is disabled
            // cannot hit twice.
            collsw = true;

            if (owner.control)
                hitFunc();

            StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 28));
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
        target = null;
        collsw = false;
        removesw = false;
    }

    void Update()
    {
        if (target != null)
        {
            // Aims at the target's first hit position, not at its root transform.
            tf.LookAt(target.hitPosition[0].position);

            tf.Translate(Vector3.forward * 25f * Time.deltaTime);
        }
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(1f);

        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 28));
    }

    void hitFunc()
    {
        // criRate from owner.criCheck multiplies atk and is also passed on to func_Hit together
        // with true.
        float criRate = owner.criCheck(owner, target);

        float atk = owner.p_sta.cur_stat(2) * criRate;
        float patk = owner.p_sta.cur_stat(10);
        float hitPdef = target.p_sta.cur_stat(4);
        float dmgReduc = target.p_sta.cur_stat(18);

        //물리 대미지 계산
        float finalDmg = (atk) * (100f / (hitPdef - patk + 100f)) * ((100f - dmgReduc) * 0.01f);

        //대미지 텍스트 생성 및 대미지 넘겨주기
        target.p_sta.func_Hit(finalDmg, owner.view.viewID, 53, reason_type.na, true, criRate);


        //플레이어 대상일시
        if (target.objectType != objectType.Tw && target.objectType != objectType.Nx)
        {
            //흡혈
            float ha = finalDmg * owner.p_sta.cur_stat(12) * 0.01f;

            // The heal is finalDmg times cur_stat(12) percent. For example, 80 damage with 25
            // gives 20. A zero or negative heal sends no RPC.
            if (ha > 0f)
            {
                //회복 요청
                owner.p_sta.photonView.RPC("Sendha", PhotonTargets.All, ha);
            }
        }
    }
}
