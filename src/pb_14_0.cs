/*
 * Drives one pooled cannonball that flies straight ahead for 0.38 seconds and, on the client whose
 * owner has control, damages the first enemy player or minion it touches. Only that controlling
 * client sends RPCs and applies damage. Other clients just move their copy until they are told to
 * turn it off. A hit reads the owner's level in this skill, then damages and heals. It also
 * shortens the owner's other button timers and calls owner_p_14.psFunc. OnDisable clears all
 * per-shot state so the pooled object starts fresh when reused.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

//대포알
public class pb_14_0 : MonoBehaviour
{
    public int UID;

    public Transform tf;

    public teamType team;

    public p_ctr owner;
    public p_14 owner_p_14;
    /// <summary>
    /// Set on the first valid hit; after that every trigger is ignored, so one ball damages at most
    /// one target per activation.
    /// </summary>
    public bool collcheck;

    bool removesw;

    void OnTriggerEnter(Collider coll)
    {
        // Touching an "s_10_1" object asks every client to remove this shot, and removesw keeps
        // that RPC to one per activation.
        if (coll.CompareTag("s_10_1") && owner != null && owner.control && !removesw)
        {
            owner.photonView.RPC("Sendremove_s_0", PhotonTargets.All, UID, 29, tf.position);
            removesw = true;
            return;
        }

        if (!owner.control) return;
        if (team == teamType.None) return;

        if (collcheck) return;

        if (coll.CompareTag("player") || coll.CompareTag("minion"))
        {
            p_ctr targetp_ctr = coll.transform.GetComponent<p_ctr>();
            if (targetp_ctr.team != teamType.None && team != targetp_ctr.team)
            {
                if (targetp_ctr.objectType != objectType.Tw && targetp_ctr.objectType != objectType.Nx)
                {
                    // Raised before hitFunc and destroyObj run, so a second trigger in the same
                    // frame cannot deal damage twice.
                    collcheck = true;
                    hitFunc(targetp_ctr);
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
        owner_p_14 = null;
        collcheck = false;
        removesw = false;
    }

    void Update()
    {
        // At 18 units per second over the 0.38 second lifetime, the ball travels about 6.8 units.
        tf.Translate(Vector3.forward * 18f * Time.deltaTime);
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(0.38f);
        destroyObj();
    }

    public void destroyObj()
    {
        if (owner.control)
        {
            // Only the controlling client ends the shot. It tells the other clients to turn their
            // copy off, then passes its own object to poolOff with id 29.
            owner.photonView.RPC("Sends_0_off", PhotonTargets.Others, UID);
            
            StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 29));
        }
    }

    /// <summary>
    /// Damage is the skill sum times 100/(hitPdef − patk + 100) times (100 − dmgReduc)/100. For
    /// example, sum 100, hitPdef 50, patk 10 and dmgReduc 20 give 100 × 100/140 × 0.8 ≈ 57.1.
    /// </summary>
    void hitFunc(p_ctr target)
    {
        float atk = owner.p_sta.cur_stat(2);
        float patk = owner.p_sta.cur_stat(10);
        float dex = owner.p_sta.cur_stat(3);
        float hitPdef = target.p_sta.cur_stat(4);
        float dmgReduc = target.p_sta.cur_stat(18);

        float s2Cool = 0f;
        float s0Damage = 0f;       
        float s0Damage1 = 0f;
        float s0Damage2 = 0f;
        int spValueInt = mg_b.GetInst.d_int(owner.p_sta.spValue[0]);
        // spValue[0] holds the level in this skill. Level 0 leaves every term at zero, and level n
        // reads row n − 1 of the sList[1] tables.
        if (spValueInt - 1 >= 0)
        {
            s2Cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[1].value3[spValueInt - 1]);
            s0Damage = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[1].value0[spValueInt - 1]);
            s0Damage1 = atk * mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[1].value1[spValueInt - 1]);
            s0Damage2 = dex * mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[1].value2[spValueInt - 1]);
        }

        //물리 대미지 계산
        float finalDmg = (s0Damage + s0Damage1 + s0Damage2) * (100f / (hitPdef - patk + 100f)) * ((100f - dmgReduc) * 0.01f);

        //대미지 텍스트 생성 및 대미지 넘겨주기
        target.p_sta.func_Hit(finalDmg, owner.view.viewID, 56);

        //플레이어 대상일시
        if (target.objectType != objectType.Tw && target.objectType != objectType.Nx)
        {
            //흡혈
            float ha = finalDmg * owner.p_sta.cur_stat(12) * 0.01f;

            if (ha > 0f)
            {
                //회복 요청
                owner.p_sta.photonView.RPC("Sendha", PhotonTargets.All, ha);
            }
        }

        // Subtracts s2Cool from btnTime entries 1 to 4 on every hit, leaving entry 0 untouched.
        for (int i = 1; i < 5; i++)
        {
            owner.p_sta.btnTime[i] -= s2Cool;
        }
        owner_p_14.psFunc();
    }
}
