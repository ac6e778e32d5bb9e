/*
 * Moves a pooled projectile out to desPos and then back to its owner, hitting enemy players and
 * minions on the way. Only the client where owner.control is set deals damage or sends network
 * calls. OnEnable arms a 1.7 s pool timeout, and OnDisable clears every field so the reused object
 * starts clean.
 */
using UnityEngine;

public class pb_16_0 : MonoBehaviour {
	
	public int UID;
	
	public Vector3 desPos = Vector3.zero;
	
	public Transform tf;
	
	public teamType team;
	
	public p_ctr owner;
	public p_16 owner_p_16;

	public bool dessw;

	bool removesw;

	int pCount;

	void OnTriggerEnter(Collider coll){		// 충돌 체크
		// 파훼기 체크
		if (coll.CompareTag("s_10_1")) {
			if (owner != null) {
				if (owner.control) {
					// removesw makes the removal call go out only once, even if several s_10_1
					// colliders touch the object.
					if (!removesw) {
						owner.photonView.RPC ("Sendremove_s_0", PhotonTargets.All, UID , 67, tf.position);
						removesw = true;
						return;
					}
				}
			}
		}

		if (!owner.control || team == teamType.None) {
			return;
		}
		// Each trigger entry by a player or minion collider is a hit, except objectType Tw and Nx;
		// hitFunc then drops same-team targets.
		if (coll.CompareTag ("player") || coll.CompareTag ("minion")) {
			p_ctr target = coll.transform.GetComponent<p_ctr> ();
			if(target.objectType != objectType.Tw){
				if (target.objectType != objectType.Nx) {
					hitFunc (target);	// 타격대상
				}
			}
		}
	}


	void OnEnable(){
		StartCoroutine (mg_g.GetInst.poolOff (gameObject, 1.7f , 67));
	}

	void OnDisable(){
		UID = 0;
		desPos = Vector3.zero;
		owner = null;
		owner_p_16 = null;
		removesw = false;
		dessw = false;
		pCount = 0;
	}

	void Update(){
		if (!dessw) {
			// A zero desPos means no destination yet. Lerp closes 3.65×deltaTime of the remaining
			// gap each frame, so the object slows near the point; within 0.2 units the return
			// phase starts.
			if (desPos != Vector3.zero) {
				tf.position = Vector3.Lerp (tf.position, desPos, Time.deltaTime * 3.65f);
				if (Vector3.Distance (tf.position, desPos) < 0.2f) {
					dessw = true;
				}
			}
		} else {
			Vector3 temp = (owner.tf.position - tf.position).normalized;
			transform.Translate (temp.x * 19f * Time.deltaTime, temp.y * 19f * Time.deltaTime , temp.z * 19f * Time.deltaTime , Space.World);
			if (Vector3.Distance (tf.position, owner.tf.position) < 0.3f) {
				StartCoroutine (mg_g.GetInst.poolOff (gameObject, 0 , 67));
			}
		}
	}

	void hitFunc(p_ctr target){

		if (team != teamType.None) {
			if (team != target.team) {

				// 스텟
				float o_at=owner.p_sta.cur_stat(3);
				float o_cp=owner.p_sta.cur_stat (11);
				
				float t_pdef = target.p_sta.cur_stat(5);
				float ed_cp = target.p_sta.cur_stat(19);

				float d_basic = 0;
				float d_at = 0;

				// spValue[0] is a 1-based level, so 0 gives sPos -1 and no damage.
				int sPos = mg_b.GetInst.d_int (owner.p_sta.spValue [0] )- 1;
				
				
				if (sPos >= 0) {
					d_basic = mg_b.GetInst.d_float (mg_ps.GetInst.ps[16].sList[1].value0[sPos]);
					d_at = o_at * mg_b.GetInst.d_float (mg_ps.GetInst.ps[16].sList[1].value1[sPos]);
					float buj;
					// Outward phase example: 200 base plus scaling, t_pdef 50, o_cp 10, ed_cp 20
					// gives 200×100/140×0.8 ≈ 114.3. The return phase skips this reduction and
					// deals 0 only when ed_cp is 100 or more.
					if(!dessw){
						buj = (d_basic + d_at) * (100 / (t_pdef - o_cp + 100)) * ((100 - ed_cp)*0.01f);
					}else{
						if(ed_cp >= 100){
							buj = 0f;
						}else{
							buj = d_basic + d_at;
						}
					}
					
					target.p_sta.func_Hit (buj, owner.view.viewID , 151 , reason_type.na , true);

					// pFunc runs for at most the first three hits of each activation.
					if (pCount < 3) {
						pCount++;
						owner_p_16.pFunc ();
					}

					if(owner_p_16.pState[0]){
					
						// The owner's level picks the table column: 1–5→0, 6–10→1, 11–15→2, 16 and
						// up→3.
						int ix = 0;
						int lv = owner.p_sta.cLvFunc ();
						if(lv >= 16){
							ix = 3;
						}else if(lv >= 11){
							ix = 2;
						}else if(lv >= 6){
							ix = 1;
						}

						float value = mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[0].value0[ix]) + o_at * mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[0].value1[ix]);
						owner.p_sta.photonView.RPC("Sendpu" , PhotonTargets.All , Mathf.Round(value));

					}

				}
			}
		}
	}
	
	
}
