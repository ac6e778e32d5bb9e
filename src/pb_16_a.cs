/*
 * Chases its target at 13 units/s, hits only that target once, and pools itself on impact or after
 * 1 s. The owning client computes damage from the owner's stats, passes the criCheck multiplier
 * along, and sends a share of the damage back to the owner through Sendha.
 */
using UnityEngine;

public class pb_16_a : MonoBehaviour {
	
	public int UID;

	public Transform tf;

	public p_ctr owner;
	public p_16 owner_p_16;
	public p_ctr target;


	bool collsw;
	bool removesw;

	void OnTriggerEnter(Collider coll){		// 충돌 체크
		// 파훼기 체크

		if (coll.CompareTag ("s_10_1")) {
			if (owner != null) {
				if (owner.control) {
					if (!removesw) {
						owner.photonView.RPC ("Sendremove_a", PhotonTargets.All, UID , 66, tf.position);
						removesw = true;
						return;
					}
				}
			}
		}

		if (target == null || collsw)
			return;

		if (coll.CompareTag (target.tag) && target == coll.transform.GetComponent<p_ctr>()) {
			collsw = true;
			if(owner.control){
				hitFunc ();
			}
			StartCoroutine (mg_g.GetInst.poolOff (gameObject, 0f , 66));
		}
	}


	void OnEnable(){
		StartCoroutine (mg_g.GetInst.poolOff (gameObject , 1 , 66));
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

		// plusD scales the attack stat and is also passed to func_Hit.
		float plusD = owner.criCheck (owner , target);

		float o_at=owner.p_sta.cur_stat(2) * plusD;

		float o_cp=owner.p_sta.cur_stat (10);
		
		float t_adef = target.p_sta.cur_stat(4);
		float ed_cp = target.p_sta.cur_stat(18);


		
		// Example: o_at 80, t_adef 60, o_cp 20, ed_cp 0 gives 80×100/140 ≈ 57.1.
		float buj = o_at * (100 / (t_adef - o_cp + 100)) * ((100 - ed_cp)*0.01f);
		

		target.p_sta.func_Hit (buj, owner.view.viewID , 147 , reason_type.na , true , plusD);

		if (target.objectType != objectType.Tw) {
			if (target.objectType != objectType.Nx) {

				// The share is stat 12 as a percent of the damage, so 57.1 at 10 gives 5.71.
				// Nothing is sent for Tw or Nx targets or when the share is not positive.
				float ha = buj*owner.p_sta.cur_stat(12) * 0.01f;
				if(ha > 0){
					owner.p_sta.photonView.RPC("Sendha" , PhotonTargets.All , ha);
				}

			}
		}
	}
	
	
}
