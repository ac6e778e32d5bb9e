/*
 * Flies a pooled projectile forward, spins its child mesh, and despawns it after 0.41 seconds or
 * at its first enemy hit. Only the client where owner.control is true handles collisions and
 * despawns, and it tells the other clients through RPCs on the owner's photonView. On a valid hit,
 * hitFunc scales damage from the target's stats and the owner's skill level, then rewards the
 * caster and applies a control effect. OnDisable clears the owner and the flags so a reused pooled
 * copy starts fresh.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class pb_9_0 : MonoBehaviour
{

    public int UID;

    public Transform tf;
    public teamType team;
    public p_ctr owner;
    public p_9 owner_p_9;

    private bool removesw;

    public Transform obj;

    void OnTriggerEnter(Collider coll)
    {
        // Hitting an s_10_1 object asks every client to remove it. removesw stops a repeat send
        // until OnDisable clears it.
        if (coll.CompareTag("s_10_1") && owner != null && owner.control && !removesw)
        {
            owner.photonView.RPC("Sendremove_s_0", PhotonTargets.All, UID, 71, tf.position);
            removesw = true;
            return;
        }

        if (owner.control == false) return;
        if (team == teamType.None) return;
        // collcheck limits the projectile to one hit per flight, even when several colliders enter
        // before it is pooled.
        if (collcheck == true) return;
        if (coll.CompareTag("player") || coll.CompareTag("minion")){

            p_ctr target = coll.transform.GetComponent<p_ctr>();
            // Only units that have a team, belong to the other team and are not of type Tw or Nx
            // take the hit.
            if (target.team != teamType.None && team != target.team && target.objectType != objectType.Tw && target.objectType != objectType.Nx)
            {
                collcheck = true;
                hitFunc(target);
                destroyObj();
            }
        }
    }

    private void OnEnable()
    {
        // Each activation from the pool starts a fresh 0.41 second lifetime.
        StartCoroutine(delay());
    }

    private void OnDisable()
    {
        UID = 0;

        owner = null;
        owner_p_9 = null;
        collcheck = false;
        removesw = false;
    }

    void Update()
    {
        // The projectile moves 18 units per second along its own forward axis, while obj spins
        // 1200 degrees per second around z.
        tf.Translate(Vector3.forward * 18f * Time.deltaTime);
        obj.Rotate(0, 0, 1200 * Time.deltaTime);
    }

    public bool collcheck;

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.41f);
        destroyObj();
    }

    public void destroyObj()
    {
        // Only the controlling client pools the object and tells the other clients to disable
        // their copies, so each despawn is sent once.
        if (owner.control)
        {
            StartCoroutine(mg_g.GetInst.poolOff(this.gameObject, 0, 71));
            owner.photonView.RPC("Sends_0_off", PhotonTargets.Others, UID);
        }
    }

    void hitFunc(p_ctr target)
    {
        float finalv, sdefv, asv;

        finalv = owner.p_sta.cur_stat(11);
        sdefv = target.p_sta.cur_stat(5);
        asv = target.p_sta.cur_stat(19);

        //스킬 데미지  
        int spIndex = mg_b.GetInst.d_int(owner.p_sta.spValue[0]) - 1;
        if (spIndex >= 0)
        {
            float healthPerc, min, max, pPer, pTime, sps0;
            healthPerc = target.p_sta.cur_stat(0) - (target.p_sta.tValue_0 - target.p_sta.tValue_0_r);
            // For example, stat 0 at 1000 with equal tValue_0 and tValue_0_r, and value0 at 10,
            // gives 100 before clamping.
            healthPerc = healthPerc * mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[1].value0[spIndex]) * 0.01f;

            min = mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[1].value1[spIndex]);

            if (healthPerc < min) healthPerc = min;
            if (target.objectType == objectType.Mo)
            {
                max = mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[1].value4[spIndex]);
                if (healthPerc > max) healthPerc = max;
            }

            pPer = mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[1].value2[spIndex]);
            pTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[1].value3[spIndex]);
            // Continuing the example with sdefv 30, finalv 10 and asv 20: 100 × 100/120 × 0.8 ≈
            // 66.7.
            sps0 = healthPerc * (100f / ((sdefv - finalv) + 100f)) * ((100f - asv) * 0.01f);

            target.p_sta.func_Hit(sps0, owner.view.viewID, 164, reason_type.na, true, 1f);
            // Every client grants the caster half of mValue, rounded.
            owner.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[1].mValue[spIndex]) * 0.5f));

            target.p_cc.ccFunc(5, new float[2] { pPer, pTime }, target, owner);
        }    
    }
}
