/*
 * Applies a damage hit to any enemy player or minion whose collider enters this pooled object's
 * trigger, but only on the owner's controlling client. Damage is computed from the owner's
 * table-driven skill values and stats and reduced by the target's stats. The first hit of each
 * activation also plays sound 133 and advances the owner's qanim step.
 */
using UnityEngine;

public class pb_10_0 : MonoBehaviour {
    public int UID;
    public Transform tf;
    public teamType team;
    public p_ctr owner = null;
    public p_10 owner_p_10 = null;
    public bool hsw = false;

    void OnTriggerEnter(Collider coll) {
        if(owner.control == false || team == teamType.None) { return; }

        if(coll.CompareTag("player") || coll.CompareTag("minion")) {
            p_ctr target = coll.transform.GetComponent<p_ctr>();

            if(target.team != teamType.None && team != target.team && target.objectType != objectType.Tw && target.objectType != objectType.Nx) {
                hitFunc(target);
            }
        }
    }

    void OnEnable() {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 1f, 58));
    }

    void OnDisable() {
        UID = 0;
        owner = null;
        owner_p_10 = null;
        hsw = false;
    }

    void hitFunc(p_ctr target) {
        //ap
        float ap = owner.p_sta.cur_stat(3);
        //mr
        float mr = owner.p_sta.cur_stat(11);
        //target m imun
        float a_mimun = target.p_sta.cur_stat(19);
        //target m def
        float a_mDef = target.p_sta.cur_stat(5);

        //기본 데미지
        float def = 0f;
        //스킬 계수
        float damptemp = 0f;

        // The owner's decoded spValue[0] becomes a zero-based row into ps[10].sList[1]; a value of
        // 0 gives v0 = -1, leaving both terms 0 and the hit at 0 damage.
        int v0 = mg_b.GetInst.d_int(owner.p_sta.spValue[0]) - 1;
        if(v0 >= 0) {
            def = mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[1].value0[v0]);
            damptemp = ap * mg_b.GetInst.d_float(mg_ps.GetInst.ps[10].sList[1].value1[v0]);
        }

        //최종 대미지
        float dam = (def + damptemp) * (100 / ((a_mDef - mr) + 100)) * ((100 - a_mimun) * 0.01f);

        if(target.objectType != objectType.Tw && target.objectType != objectType.Nx) {
            // cur_stat(12) acts as a percentage of damage: dam 40 with stat 25 gives 10, sent to
            // every client through Sendha; zero or negative results send nothing.
            float v_per = dam * owner.p_sta.cur_stat(12) * 0.01f;
            if(v_per > 0) {
                owner.p_sta.photonView.RPC("Sendha", PhotonTargets.All, v_per);
            }
        }

        int soundtype = -1;
        // hsw limits this block to the first hit per activation. The qanim checks match the exact
        // values this code assigns: 0 or 0.3 becomes 0.1, and 0.1 or 0.4 becomes 0.2 plus a
        // Sends_0_ready RPC.
        if(hsw == false) {
            hsw = true;
            soundtype = 133;
            if(owner_p_10.qanim == 0 || owner_p_10.qanim == 0.3f) {
                owner_p_10.qanim = 0.1f;
            }
            else if(owner_p_10.qanim == 0.1f || owner_p_10.qanim == 0.4f) {
                owner_p_10.qanim = 0.2f;
                owner.photonView.RPC("Sends_0_ready", PhotonTargets.All, true);
            }
        }

        target.p_sta.func_Hit(dam, owner.view.viewID, soundtype, reason_type.na, true, 1);
    }
}
