/*
 * Deals damage on trigger contact with a player- or minion-tagged collider, skipping object types
 * Tw and Nx, and skipping every hit when the owner is on team 0 or on the target's team. The
 * damage goes through func_Hit, then two Send_dbf RPCs reach every client.
 */
using UnityEngine;
using Holoville.HOTween;

public class pb_5_1 : MonoBehaviour
{
    public Transform tf;
    public p_ctr owner;
    public p_5 owner_p_5;

    private void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("player") || coll.CompareTag("minion"))
        {
            p_ctr p_ctr = coll.transform.GetComponent<p_ctr>();
            if (p_ctr!=null && (p_ctr.objectType != objectType.Tw &&  p_ctr.objectType != objectType.Nx)) 
            {
                hitFunc(p_ctr);
            }
        }
    }

    void hitFunc(p_ctr target)
    {
        if (owner.team != 0 && owner.team != target.team)
        {
            float att = owner.p_sta.cur_stat(3);
            float hitCor = owner.p_sta.cur_stat(11);
            float ddef = target.p_sta.cur_stat(5);
            float sdef = target.p_sta.cur_stat(19);

            float pAtt = 0;
            float pStatAtt = 0;
            // spValue[1] is decoded to a 1-based level. Level 0 gives -1, which leaves both damage
            // terms at zero, so the hit deals 0 but the RPCs still fire.
            int i = mg_b.GetInst.d_int(owner.p_sta.spValue[1])-1;
            if (i > -1)
            {
                pAtt = mg_b.GetInst.d_float(mg_ps.GetInst.ps[5].sList[2].value1[i]);
                pStatAtt = att * mg_b.GetInst.d_float(mg_ps.GetInst.ps[5].sList[2].value2[i]);
            }
            // Example: pAtt 10, pStatAtt 20, ddef 50, hitCor 0 and sdef 20 give 30 × 100/150 × 0.8
            // = 16.
            float calc = (pAtt + pStatAtt) * (100f / (ddef - hitCor + 100f)) * ((100f - sdef) * .01f);
            target.p_sta.func_Hit(calc, owner.view.viewID, -1, reason_type.na, true, 1f);

            target.photonView.RPC("Send_dbf", PhotonTargets.All, 1, 1.50f, 50f, PhotonNetwork.time, 8);
            target.photonView.RPC("Send_dbf", PhotonTargets.All, 2, 1.50f, 50f, PhotonNetwork.time, 9);
        }
    }


}
