/*
 * Steers at its target's first hit position at 13 units/s, hits only that target once, then pools
 * itself; it also pools after 1 s if nothing is hit. Only the owner's controlling client computes
 * damage. Touching an s_10_1 object asks all clients to remove it, once.
 */
using UnityEngine;

public class pb_16_3 : MonoBehaviour {
	
	public int UID;
	
	public Transform tf;

	public p_ctr owner;
	public p_16 owner_p_16;
	public p_ctr target;

	bool collsw;
	bool removesw;
	
	void OnTriggerEnter(Collider coll){		// 충돌 체크
		// 파훼기 체크
		if (coll.CompareTag("s_10_1")) {
			if (owner != null) {
				if (owner.control) {
					if (!removesw) {
						owner.photonView.RPC ("Sendremove_s_3", PhotonTargets.All, UID , 70, tf.position);
						removesw = true;
						return;
					}
				}
			}
		}

		// With no target there is nothing to hit, and collsw blocks a second hit before pooling
		// completes.
		if (target == null || collsw)
			return;
		
		if (coll.CompareTag (target.tag) && target == coll.transform.GetComponent<p_ctr>()) {
			collsw = true;
			if(owner.control){
				hitFunc ();
			}
			StartCoroutine (mg_g.GetInst.poolOff (gameObject, 0f , 70));
		}
	}
	
	
	void OnEnable(){
		StartCoroutine (mg_g.GetInst.poolOff (gameObject , 1 , 70));
	}
	
	void OnDisable(){
		UID = 0;
		owner = null;
		owner_p_16 = null;
		target = null;
		collsw = false;
		removesw = false;
	}
	
	void Update(){
		if (target != null) {
			tf.LookAt(target.hitPosition [0]);
			tf.Translate(Vector3.forward * 13f * Time.deltaTime);
		}
	}
	
	void hitFunc(){
		
		float o_at=owner.p_sta.cur_stat(3);
		
		float o_cp=owner.p_sta.cur_stat (11);
		
		float t_pdef = target.p_sta.cur_stat(5);
		float ed_cp = target.p_sta.cur_stat(19);
		
		
		
		float d_basic = 0;
		float d_at = 0;
		
		// spValue[3] is 1-based, so a value of 0 gives sPos -1 and skips both damage and pFunc.
		int sPos = mg_b.GetInst.d_int (owner.p_sta.spValue [3] )- 1;
		
		if (sPos >= 0) {
			d_basic = mg_b.GetInst.d_float (mg_ps.GetInst.ps[16].sList[4].value0[sPos]);
			d_at = o_at * mg_b.GetInst.d_float (mg_ps.GetInst.ps[16].sList[4].value1[sPos]);
			// Example: 150 base plus scaling, t_pdef 40, o_cp 0, ed_cp 0 gives 150×100/140 ≈
			// 107.1.
			float buj = (d_basic + d_at) * (100 / (t_pdef - o_cp + 100)) * ((100 - ed_cp)*0.01f);
			
			
			target.p_sta.func_Hit (buj, owner.view.viewID , 159 , reason_type.na , true);
			
			owner_p_16.pFunc ();
			
			// pState[3] gates the extra Sendpu amount, which is sized by the owner's level tier
			// (6, 11 and 16 are the steps).
			if (owner_p_16.pState [3]) {
				int ix = 0;
				int lv = owner.p_sta.cLvFunc ();
				if (lv >= 16) {
					ix = 3;
				} else if (lv >= 11) {
					ix = 2;
				} else if (lv >= 6) {
					ix = 1;
				}
				
				float value = mg_b.GetInst.d_float (mg_ps.GetInst.ps [16].sList [0].value0[ix]) + o_at * mg_b.GetInst.d_float (mg_ps.GetInst.ps [16].sList [0].value1[ix]);
				
				owner.p_sta.photonView.RPC ("Sendpu", PhotonTargets.All, Mathf.Round(value));
			}
		}
	}
	
}
