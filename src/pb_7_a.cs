/*
 * Steers a pooled projectile toward its target at 15 units per second and returns it to the pool
 * after 0.7 seconds or on reaching that target. On a hit, the owner's controlling client deals
 * damage from owner stat 2, scaled by a critical multiplier. For targets other than Tw or Nx it
 * may also send healing through Sendha. When spValue[2] is set, it adds a bonus hit and adds or
 * refreshes a timed entry in the owner's hit_ingList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class pb_7_a : MonoBehaviour
{
	public int UID;
	public Transform tf;
	public p_ctr owner;
	public p_7 owner_p_7;
	public p_ctr target;
	private bool collsw;
	private bool removesw;

	//
	void OnTriggerEnter (Collider coll)
	{
		if(coll.CompareTag("s_10_1") && owner != null && owner.control && !removesw){
			owner.photonView.RPC("Sendremove_a", PhotonTargets.All, new object[]{UID, 72, tf.position});
			removesw = true;
			return;
		}

		if(target == null || collsw) return;

		if(coll.CompareTag(target.tag) && target == coll.transform.GetComponent<p_ctr>()){
			collsw = true;
			if(owner.control)
				hitFunc();

			StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 72));
		}
	}
	//
	void OnEnable ()
	{
		StartCoroutine(delay());
	}
	//
	void OnDisable ()
	{
		UID = 0;
		owner = null;
		owner_p_7 = null;
		target = null;
		collsw = false;
		removesw = false;
	}
	//
	void Update () {
		if(target != null){
			tf.LookAt(target.hitPosition[0]);
			tf.Translate(Vector3.forward * 15f*Time.deltaTime);
		}
	}
	//
	IEnumerator delay()
	{
		yield return new WaitForSeconds(0.7f);
		StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 72));
	}
	//
	void hitFunc()
	{
		// cc multiplies atk and is also passed to func_Hit; for example atk 100, cc 1.5, tDef 20,
		// acc 20 and tEva 10 give 150 × 1 × 0.9 = 135.
		float cc = owner.criCheck(owner, target);
		float atk = owner.p_sta.cur_stat(2) * cc;
		float acc = owner.p_sta.cur_stat(10);	// 명중률
		float tDef = target.p_sta.cur_stat(4);
		float tEva = target.p_sta.cur_stat(18);	// 회피력
		float Dmg = atk * (100f / (tDef-acc+100f)) * ((100f-tEva)*0.01f);

		target.p_sta.func_Hit(Dmg, owner.view.viewID, 169, reason_type.na, true, cc);


		if(target.objectType != objectType.Tw && target.objectType != objectType.Nx)
		{
			// 연속 회복
			float h_value = Dmg * owner.p_sta.cur_stat(12) * 0.01f;	// 연속 회복량
			// With 135 damage and stat 12 at 10 this sends 13.5 to all clients; a value of zero or
			// less sends nothing.
			if(h_value > 0) owner.p_sta.photonView.RPC("Sendha", PhotonTargets.All, new object[]{h_value});

			// 스폐셜2
			int spValue2 = mg_b.GetInst.d_int(owner.p_sta.spValue[2]) - 1;
			if(spValue2 >= 0)
			{
				float atk74 = owner.p_sta.cur_stat(3);	// 마력
				float acc74 = owner.p_sta.cur_stat(11);	// 주문력
				float tDef74 = target.p_sta.cur_stat(5);	// 마법피해저항력
				float tEva74 = target.p_sta.cur_stat(19);	// 회피력

				float sp74 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[3].value0[spValue2]);
				float sp741 = atk74 * mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[3].value1[spValue2]);
				float buf74 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[3].value3[spValue2]);
				float buf741 = atk74 * mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[3].value4[spValue2]);

				Dmg = (sp74 + sp741) * (100f / (tDef74-acc74+100f)) * ((100f-tEva74)*0.01f);
				target.p_sta.func_Hit(Dmg, owner.view.viewID, -1, reason_type.na, true, 1f);	// 다른 이펙트가 안나오도록 ehit = -1

				bool datkCheck = false;
				int listNum = 999;
				// The loop scans the whole list, so with duplicates listNum ends on the last entry
				// for this target with uid 74.
				for(int i=0; i<owner_p_7.hit_ingList.Count; i++)
				{
					if(owner_p_7.hit_ingList[i].p_ctr == target && owner_p_7.hit_ingList[i].uid == 74)
					{
						datkCheck = true;
						listNum = i;
					}
				}

				Dmg = (buf74 + buf741) * (100f / (tDef74-acc74+100f)) * ((100f-tEva74)*0.01f);
				// An existing entry is refreshed to expire 4.8 seconds after the current network
				// time only when the new value is positive; otherwise it keeps its old time and
				// value. A new entry is added even when the value is zero or negative.
				if(datkCheck){
					if(listNum != 999 && Dmg > 0){
						owner_p_7.hit_ingList[listNum].time = PhotonNetwork.time + 4.8f;
						owner_p_7.hit_ingList[listNum].value = Dmg * 1f;
					}
				}else{
					p_7.hit_ingClass temp = new p_7.hit_ingClass();
					temp.uid = 74;
					temp.p_ctr = target;
					temp.time = PhotonNetwork.time + 4.8f;
					temp.value = Dmg * 1f;
					owner_p_7.hit_ingList.Add(temp);
				}
			}
		}
	}
}
