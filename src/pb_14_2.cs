/*
 * Steers a pooled homing shell toward one chosen target at 25 units per second for at most one
 * second. It reacts only to a collider whose p_ctr is that exact target. The controlling client
 * applies the damage. Every client returns its own copy to the pool on contact or timeout, without
 * any RPC. No team check is made in this class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//o유도대포알
public class pb_14_2 : MonoBehaviour
{
    public int UID;

    public Transform tf;

    public p_ctr owner;
    public p_14 owner_p_14;
    public p_ctr target;

    /// <summary>
    /// collsw makes the shell hit only once, even if several trigger events arrive before it is
    /// pooled.
    /// </summary>
    bool collsw;
    bool removesw;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("s_10_1") && owner != null && owner.control && !removesw)
        {
            owner.photonView.RPC("Sendremove_s_2", PhotonTargets.All, UID, 33, tf.position);
            removesw = true;
            return;
        }

        // Without a target, only the removal check above can act on a collision.
        if (target == null) return;
        if (collsw) return;

        if (coll.CompareTag(target.tag) && target == coll.transform.GetComponent<p_ctr>())
        {
            collsw = true;

            if (owner.control)
                hitFunc();

            StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 33));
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
            // Re-aims at target.tf every frame before moving, so the shell follows a moving
            // target.
            tf.LookAt(target.tf);

            tf.Translate(Vector3.forward * 25f * Time.deltaTime);
        }
    }

    IEnumerator delay()
    {
        // Ends the shell locally after one second, whether or not it has hit.
        yield return new WaitForSeconds(1f);

        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 33));
    }

    void hitFunc()
    {
        float atk = owner.p_sta.cur_stat(2);
        float dex = owner.p_sta.cur_stat(3);
        float patk = owner.p_sta.cur_stat(11);
        float hitPmdef = target.p_sta.cur_stat(5);
        float dmgReduc = target.p_sta.cur_stat(19);

        float s3Damage = 0f;
        float s3Damage1 = 0f;
        float s3Damage2 = 0f;
        int spValueInt = mg_b.GetInst.d_int(owner.p_sta.spValue[2]);
        // The level comes from spValue[2] and reads value1 to value3 of sList[3]; value0 is not
        // used here.
        if (spValueInt - 1 >= 0)
        {
            s3Damage = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[3].value1[spValueInt - 1]);
            s3Damage1 = atk * mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[3].value2[spValueInt - 1]);
            s3Damage2 = dex * mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[3].value3[spValueInt - 1]);
        }

        //마법 대미지 계산
        float finalDmg = (s3Damage + s3Damage1 + s3Damage2) * (100f / (hitPmdef - patk + 100f)) * ((100f - dmgReduc) * 0.01f);

        //대미지 텍스트 생성 및 대미지 넘겨주기
        target.p_sta.func_Hit(finalDmg, owner.view.viewID, 60);

        owner_p_14.psFunc();
    }
}
