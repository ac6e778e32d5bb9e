/*
 * For one second, a pooled effect stays on the marked target's first hitPosition. On the
 * controlling client, each other player or minion it enters is handled once. Enemies take
 * level-scaled damage plus ccFunc, and every such hit also deals the marked target a share of
 * cur_stat(0).
 */
using System.Collections.Generic;
using UnityEngine;

public class pb_4_3 : MonoBehaviour
{
    /// <summary>
    /// Transforms already handled in this activation; repeats are skipped so each unit is processed
    /// at most once, and the list is emptied on disable for reuse.
    /// </summary>
    public List<Transform> hitList = new List<Transform>();
    public Transform tf;
    public p_ctr target;
    public teamType team;
    public p_ctr owner;
    public p_4 owner_p_4;

    void OnTriggerEnter(Collider coll)
    {
        if (owner.control && team != teamType.None)
        {
            if (coll.CompareTag("player") || coll.CompareTag("minion"))
            {
                bool dupe = false;

                for (int i = 0; i < hitList.Count; i++)
                {
                    if (hitList[i] == coll.transform)
                    {
                        dupe = true;
                    }
                }

                if (!dupe)
                {
                    p_ctr hit_p = coll.transform.GetComponent<p_ctr>();

                    // The marked target itself is excluded here, so it only takes the health-based
                    // damage below.
                    if (hit_p.objectType != objectType.Tw && hit_p.objectType != objectType.Nx && target != null && target != hit_p)
                    {
                        hitList.Add(coll.transform);
                        hitFunc(hit_p);
                    }
                }
            }
        }
    }

    void OnEnable()
    {
        StartCoroutine(delay());
    }

    void OnDisable() {
        hitList.Clear();
        owner = null;
        owner_p_4 = null;
    }

    void Update()
    {
        // target must be assigned before the first frame, since it is read on every Update.
        tf.position = target.hitPosition[0].position;
    }

    System.Collections.IEnumerator delay()
    {
        yield return new WaitForSeconds(1f);
        destroyObj();
    }

    public void destroyObj()
    {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 46));
    }

    void hitFunc(p_ctr hitTarget)
    {
        if (team != teamType.None && team != hitTarget.team)
        {
            // One is subtracted to index the per-level tables; a negative index skips all damage
            // and crowd control.
            int spLv = mg_b.GetInst.d_int(owner.p_sta.spValue[3]) - 1;

            if (spLv >= 0)
            {
                float spDamage = mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[4].value0[spLv]);
                float spDamage_plus = owner.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[4].value1[spLv]);

                float pen = owner.p_sta.cur_stat(10);

                float def = hitTarget.p_sta.cur_stat(4);
                float redcu = hitTarget.p_sta.cur_stat(18);
                // Mitigation reads def and redcu from the unit that was hit. With def 50, pen 10 and
                // redcu 20, the base is scaled by 100/140 and then by 0.8.
                float damageLast = (spDamage + spDamage_plus) * (100f / (def - pen + 100f)) * ((100f - redcu) * 0.01f);

                float hp = target.p_sta.cur_stat(0);
                if (hp > 0)
                {
                    // value2 acts as a percent of cur_stat(0): 1000 with a value of 5 gives 50,
                    // about 28.6 after the same scaling.
                    float spDamage2_max = hp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[4].sList[4].value2[spLv]) * 0.01f;
                    float damageLast2 = spDamage2_max * (100f / (target.p_sta.cur_stat(4) - pen + 100f)) * ((100f - target.p_sta.cur_stat(18)) * 0.01f);
                    target.p_sta.func_Hit(damageLast2, owner.view.viewID, 89, reason_type.na, true, 1f);
                }

                hitTarget.p_sta.func_Hit(damageLast, owner.view.viewID, 89, reason_type.na, true, 1f);
                float[] vs = { 1, 10};
                hitTarget.p_cc.ccFunc(1, vs, hitTarget, owner);
            }
        }
    }
}
