/*
 * This homing projectile turns toward target.hitPosition[0] every frame and moves 20 units per
 * second. After 1 second it goes back to pool 47. If it touches an s_10_1 object, the controlling
 * client asks once for its removal. If it touches its target, damage is applied only once
 * (collsw), and then it returns to the pool. OnDisable resets every field so a pooled copy starts
 * clean.
 */
using UnityEngine;
using System.Collections;

public class pb_6_a : MonoBehaviour
{
	public int UID;
	public Transform tf;
	public p_ctr owner;
	public p_6 owner_p_6;
	public p_ctr target;
	bool collsw;
	bool removesw;

	void OnTriggerEnter(Collider coll)
	{
		if(coll.CompareTag("s_10_1") && owner != null && owner.control == true && removesw == false)
		{
			owner.photonView.RPC("Sendremove_a", PhotonTargets.All, UID, 47, tf.position);
			removesw = true;
		}
		else if(target != null && collsw == false)
		{
			if(coll.CompareTag(target.tag)
				&& target == coll.transform.GetComponent<p_ctr>())
			{
				collsw = true;
				if(owner.control == true)
					hitFunc();

				StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 47));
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
		owner_p_6 = null;
		target = null;
		collsw = false;
		removesw = false;
	}

	void Update()
	{
		if(target != null)
		{
			tf.LookAt(target.hitPosition[0]);
			tf.Translate(Vector3.forward * 20f * Time.deltaTime);
		}
	}

	IEnumerator delay()
	{
		yield return new WaitForSeconds(1f);
		StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 47));
	}

	void hitFunc()
	{
		float criChk = owner.criCheck(owner, target);
		
		float damage = owner.p_sta.cur_stat(2) * criChk;
		
		float oDelPower = owner.p_sta.cur_stat(10);
		float hDefPower = target.p_sta.cur_stat(4);
		float per = target.p_sta.cur_stat(18);
		
		// Defense minus stat 10 scales the damage, then stat 18 cuts a percent off. For example,
		// damage 100, defense 50, stat 10 = 20 and per 10 give 100 × 100/130 × 0.9 ≈ 69.2.
		float finalDamage = damage * (100f / (hDefPower - oDelPower + 100f)) * ((100f - per) * 0.01f);
		
		target.p_sta.func_Hit(finalDamage, owner.view.viewID, 92, reason_type.na, true, criChk);


		if(target.objectType != objectType.Tw
			&& target.objectType != objectType.Nx)
		{
			// The heal is stat 12 percent of the final damage, so 69.2 at 10 gives 6.92.
			float ha = finalDamage * owner.p_sta.cur_stat(12) * 0.01f;
			if(ha > 0)
				owner.p_sta.photonView.RPC("Sendha", PhotonTargets.All, ha);
		}
	}
}
