/*
 * Moves a pooled projectile forward at 16 units per second and tears it down after 0.5 s through
 * destroyObj. On the controlling client, touching an "s_10_1" collider sends one removal RPC to
 * all clients. Touching a player or minion damages it once, using the hit list held on owner_p_15.
 * That damage grows as the target's bar[0].value falls. Teardown and hits run only where
 * owner.control is true, and the other clients are told by RPC.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pb_15_3 : MonoBehaviour {
    //소스
    public int UID;
    public Transform tf;
    public teamType team;
    public p_ctr owner;
    public p_15 owner_p_15;
    public bool pssw;
    bool removesw = false;
    const float spd = 16f;

    void OnTriggerEnter(Collider coll)
    {
        // removesw limits the removal RPC to one send per activation. Returning here means the
        // contact that triggers removal deals no damage.
        if (coll.CompareTag("s_10_1") && owner != null && owner.control && removesw==false)
        {
            owner.photonView.RPC("Sendremove_s_3", PhotonTargets.All, new object[] { UID, 91,tf.position});
            removesw = true;
            return;
        }
        if (!owner.control || team == teamType.None)
        {
            return;
        }
        if (coll.CompareTag("player") || coll.CompareTag("minion"))
        {
            p_ctr tempTarget = coll.transform.GetComponent<p_ctr>();
            bool hitSw = false;
            // The list lives on owner_p_15, so every projectile sharing that p_15 hits each target
            // at most once. Setting i to 9999 ends the scan early.
            for (int i = 0; i < owner_p_15.rHitList.Count; i++)
            {
                if (owner_p_15.rHitList[i] == tempTarget)
                {
                    hitSw = true;
                    i = 9999;
                }
            }
            if (hitSw == false && tempTarget.objectType != objectType.Tw && tempTarget.objectType != objectType.Nx)
            {
                owner_p_15.rHitList.Add(tempTarget);
                hitFunc(tempTarget);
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
        owner_p_15 = null;
        pssw = false;
        removesw = false;
    }

    void Update()
    {
        // Over the 0.5 s lifetime this covers about 8 units.
        tf.Translate(Vector3.forward * spd * Time.deltaTime);
    }



    private IEnumerator delay()
    {
        yield return new WaitForSeconds(0.5f);
        destroyObj();
    }

    public void destroyObj()
    {
        // Only the controlling client tells the others to turn their copy off, then pools its own
        // copy at once under index 91.
        if (owner.control)
        {
            owner.photonView.RPC("Sends_3_off", PhotonTargets.Others, new object[] { UID });
            StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 91));
        }
    }

    void hitFunc(p_ctr target)
    {
        if (team != teamType.None && team != target.team)
        {
			float aMag = owner.p_sta.cur_stat_add(2);		//14:적힘

			float myRes = owner.p_sta.cur_stat(10);		  	//20:관통력
			float targetRes = target.p_sta.cur_stat(4);   	//16:방어력
			float targetTension = target.p_sta.cur_stat(18); 	//38:텐션

			float scb = 0;
			float adb = 0;
			float mab = 0;

			int level = mg_b.GetInst.d_int(owner.p_sta.spValue[3])-1;	//xml 테이블 레벨
			if (level >= 0)
			{
				scb = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[4].value2[level]);				//xml 테이블 값
				adb = aMag * mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[4].value3[level]);
				// A lower bar[0].value raises the multiplier. Example: value 0.4 with a table
				// value of 0.005 gives 1 + 0.6 * 0.005 * 100 = 1.3.
				mab = 1 + (1-target.mg_bar.bar[0].value) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[4].value4[level]) * 100 ;
			}

			// Same defense and tension scaling as the burst, with mab applied on top.
			float atcDamage = (scb + adb) * mab * (100f/(targetRes-myRes+100f)) * ((100f-targetTension)*0.01f);//최종 데미지
			target.p_sta.func_Hit(atcDamage, owner.view.viewID, 205, reason_type.na, true, 1f);


        }
    }
}
