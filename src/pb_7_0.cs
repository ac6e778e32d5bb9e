/*
 * Steers a pooled projectile toward its target's first hit position each frame and returns it to
 * the pool 0.7 seconds after enabling or on reaching that target. Only the owner's controlling
 * client deals damage and applies control effect 9. Touching an s_10_1 object makes that client
 * broadcast a removal once.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class pb_7_0 : MonoBehaviour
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
		// removesw limits this RPC to one send per activation, since any later trigger entry would
		// otherwise resend it.
		if(coll.CompareTag("s_10_1") && owner != null && owner.control && !removesw){
			owner.photonView.RPC("Sendremove_s_0", PhotonTargets.All, new object[]{UID, 73, tf.position});
			removesw = true;
			return;
		}

		if(target == null || collsw) return;

		// A matching tag alone is not enough; the collider must belong to this projectile's own
		// target.
		if(coll.CompareTag(target.tag) && target == coll.transform.GetComponent<p_ctr>()){
			collsw = true;
			if(owner.control)
				hitFunc();

			StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 73));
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
		// Cleared on return to the pool so a reused instance keeps no owner, target or hit flags.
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
			tf.Translate(Vector3.forward * 13f*Time.deltaTime);
		}
	}
	//
	IEnumerator delay()
	{
		yield return new WaitForSeconds(0.7f);
		StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 73));
	}
	//
	void hitFunc()
	{
		float atk = owner.p_sta.cur_stat(3);
		float acc = owner.p_sta.cur_stat(11);	// 주문력
		float tDef = target.p_sta.cur_stat(5);
		float tEva = target.p_sta.cur_stat(19);	// 회피력

		// A decoded value below 1 makes the index negative and skips the whole hit.
		int spValue0 = mg_b.GetInst.d_int(owner.p_sta.spValue[0]) - 1;
		if(spValue0 >= 0)
		{
			float sp0 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[1].value0[spValue0]);
			float sp1 = atk * mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[1].value1[spValue0]);
			float buf = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[1].value2[spValue0]);
			// Example: sp0 10, sp1 20, tDef 50, acc 0 and tEva 20 give 30 × 100/150 × 0.8 = 16.
			float Dmg = (sp0 + sp1) * (100f / (tDef-acc+100f)) * ((100f-tEva)*0.01f);
			target.p_sta.func_Hit(Dmg, owner.view.viewID, 169, reason_type.na, true, 1f);

			float[] valueF = new float[2];
			valueF[0] = buf;
			target.p_cc.ccFunc(9, valueF, target, owner);
		}
	}
}
