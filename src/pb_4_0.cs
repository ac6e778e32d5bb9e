/*
 * Flies a pooled shot along dirPos for half a second. On the controlling client, the first enemy
 * player or minion it enters takes damage, the owner is healed by RPC, and the shot returns to
 * pool 40. tf, dirPos, team, owner and owner_p_4 must be set before it runs.
 */
using UnityEngine;

public class pb_4_0 : MonoBehaviour
{
    public int UID;
    public Transform tf;
    public teamType team;
    public Vector3 dirPos = Vector3.zero;
    public p_ctr owner;
    public p_4 owner_p_4;
    /// <summary>
    /// Set on the first valid hit so later overlaps deal no more damage.
    /// </summary>
    public bool collcheck;
    bool removesw;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("s_10_1") && owner != null && owner.control && !removesw)
        {
            owner.photonView.RPC("Sendremove_s_0", PhotonTargets.All, UID, 40, tf.position);
            removesw = true;
        }
        else if (owner.control && team != teamType.None && !collcheck)
        {
            if (coll.CompareTag("player") || coll.CompareTag("minion"))
            {
                p_ctr hit_p = coll.transform.GetComponent<p_ctr>();

                if (hit_p.team != teamType.None && team != hit_p.team && hit_p.objectType != objectType.Tw && hit_p.objectType != objectType.Nx)
                {
                    collcheck = true;
                    hitFunc(hit_p);
                    destroyObj();
                }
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
        owner_p_4 = null;
        collcheck = false;
        removesw = false;
    }

    void Update()
    {
        tf.LookAt(tf.position + dirPos);
        // At 12 units per second over the 0.5 second life, the shot travels about 6 units.
        tf.Translate(Vector3.forward * 12 * Time.deltaTime);
    }

    System.Collections.IEnumerator delay()
    {
        yield return new WaitForSeconds(0.5f);
        destroyObj();
    }

    public void destroyObj()
    {
        // Only the controlling client notifies the others and returns the object to the pool.
        if (owner.control)
        {
            owner.photonView.RPC("Sends_0_off", PhotonTargets.Others, UID);
            StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 40));
        }
    }

    void hitFunc(p_ctr target)
    {
        float plus = owner.p_sta.cur_stat_add(2);
        float pen = owner.p_sta.cur_stat(10);

        float def = target.p_sta.cur_stat(4);
        float redcu = target.p_sta.cur_stat(18);
        float spDamage = 0;
        float spDamage_plus = 0;

        // One is subtracted to index the per-level tables; below zero, both damage parts stay
        // zero.
        int spLv = mg_b.GetInst.d_int(owner.p_sta.spValue[0]) - 1;

        if (spLv >= 0)
        {
            spDamage = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[1].value0[spLv]);
            spDamage_plus = plus * mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[1].value1[spLv]);
        }

        // Example: spDamage 60 plus 100 times 0.5 gives 110; def 50 and pen 10 scale it by
        // 100/140, and redcu 20 scales it by 0.8, so the result is about 62.9.
        float damageLast = (spDamage + spDamage_plus) * (100f / (def - pen + 100f)) * ((100f - redcu) * 0.01f);
        target.p_sta.func_Hit(damageLast, owner.view.viewID, 81, reason_type.na, true, 1f);

        if (target.objectType != objectType.Tw && target.objectType != objectType.Nx)
        {
            // cur_stat(12) acts as a percentage of the damage dealt, so 10 on a 62.9 hit sends
            // about 6.3.
            float spDrain = damageLast * owner.p_sta.cur_stat(12) * 0.01f;

            if (spDrain > 0)
            {
                owner.p_sta.photonView.RPC("Sendha", PhotonTargets.All, spDrain);
            }
        }

        owner_p_4.photonView.RPC("Sends_0_hit", PhotonTargets.All, target.view.viewID,Random.Range(1,999999));
    }
}
