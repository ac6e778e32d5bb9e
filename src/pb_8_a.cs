/*
 * Moves the object each frame toward its target's first hit position and, when it touches that
 * target, applies damage once and returns itself to the pool. Only the owner's controlling client
 * calculates damage, but every client pools the object. Enabling starts a one-second timer that
 * pools it regardless. Disabling clears every reference and flag, so a reused instance starts
 * fresh.
 */
using UnityEngine;
using System.Collections;

public class pb_8_a : MonoBehaviour
{
	public int UID;
	public Transform tf;
	public p_ctr owner;
	public p_8 owner_p_8;
	public p_ctr target;
	private bool collsw;
	private bool removesw;

	private void OnTriggerEnter (Collider coll)
	{
		// removesw makes only one removal broadcast go out before the disable resets it.
		if (coll.CompareTag ("s_10_1") && owner != null && owner.control && !removesw) {
			owner.photonView.RPC ("Sendremove_a", PhotonTargets.All, UID, 52, tf.position);
			removesw = true;
			return;
		}
		if (target == null || collsw)
			return;
		if (coll.CompareTag (target.tag) && target == coll.transform.GetComponent<p_ctr> ()) {
			// Set before hitting so that another overlap during this life cannot strike twice.
			collsw = true;
			if (owner.control)
				hitFunc ();
			StartCoroutine (mg_g.GetInst.poolOff (gameObject, 0, 52));
		}
	}

	private void OnEnable ()
	{
		StartCoroutine (delay ());
	}

	private void OnDisable ()
	{
		UID = 0;
		owner = null;
		owner_p_8 = null;
		target = null;
		collsw = false;
		removesw = false;
	}

	private void Update ()
	{
		if (target != null) {
			tf.LookAt (target.hitPosition [0]);
			tf.Translate (Vector3.forward * 10 * Time.deltaTime);
		}
	}

	private IEnumerator delay ()
	{
		yield return new WaitForSeconds (1);
		StartCoroutine (mg_g.GetInst.poolOff (gameObject, 0, 52));
	}

	private void hitFunc ()
	{
		float chance = owner.criCheck (owner, target);
		float dam = owner.p_sta.cur_stat (2) * chance;
		float def = owner.p_sta.cur_stat (10);
		float tdef = target.p_sta.cur_stat (4);
		float miss = target.p_sta.cur_stat (18);
		// Example: dam 100, tdef 30, def 10 and miss 20 give 100 × 100/120 × 0.8 ≈ 66.7.
		float fdam = dam * (100 / (tdef - def + 100)) * ((100 - miss) * 0.01f);
		target.p_sta.func_Hit (fdam, owner.view.viewID, 107, reason_type.na, true, chance);
		if (target.objectType != objectType.Tw && target.objectType != objectType.Nx) {
			// The heal is the stat-12 percentage of the final damage, so with zero damage or a
			// zero stat no RPC is sent.
			float hdam = fdam * owner.p_sta.cur_stat (12) * 0.01f;
			if (hdam > 0)
				owner.p_sta.photonView.RPC ("Sendha", PhotonTargets.All, hdam);
		}
	}
}
