/*
 * Moves a projectile toward the first hit position of its target at 10 units per second, rotating
 * to face it every frame. When it touches that target's collider it deals damage credited to the
 * owner's view ID and then leaves play. Damage is applied only on the client where the owner's
 * p_ctr has control. On any other client, or once the target is gone or its uObjsw is false, the
 * projectile is removed without dealing damage.
 */
using UnityEngine;

public class j_gb_0 : MonoBehaviour
{
    public int uid;
    public j_g owner;
    public p_ctr target;

    public Transform tf;

    /// <summary>
    /// 999 means no pool: removeObj then just deactivates the object instead of handing it back
    /// through poolOff.
    /// </summary>
    public int poolIndex = 999;

    void OnTriggerEnter(Collider coll)
    {
        if (target == null || coll.transform != target.transform) return;

        if (owner == null || owner.p_ctr.control == false)
        {
            removeObj(0);
            return;
        }

        float rs = owner.p_ctr.p_sta.cur_stat(2);
        float temp1 = target.p_sta.cur_stat(4);
        float temp2 = target.p_sta.cur_stat(18);
        // With rs 100, temp1 50 and temp2 20: 100 × (100 / 150) × 0.8 ≈ 53.3.
        float result = rs * (100 / (temp1 + 100)) * ((100 - temp2) * 0.01f);

        target.p_sta.func_Hit(result, owner.p_ctr.view.viewID, -1, reason_type.na, true, 1f);

        removeObj(1);
    }

    void Awake()
    {
        tf = transform;

        tf.parent = mg_g.GetInst.managerObject[2];
    }

    void Update()
    {
        if (target != null)
        {
            tf.LookAt(target.hitPosition[0]);
            tf.Translate(Vector3.forward * 10 * Time.deltaTime);
            if (target.uObjsw == false) removeObj(2);
        }
        else
        {
            removeObj(3);
        }
    }

    public void removeObj(int value)
    {
        if (poolIndex != 999)
        {
            StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, poolIndex));
        }
        else if (poolIndex == 999)
        {
            gameObject.SetActive(false);
        }
    }
}
