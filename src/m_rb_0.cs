/*
 * Moves a projectile toward its target at 5 units per second. When it enters the target's
 * collider, only the owner's controlling client applies damage, and the projectile is then
 * returned to its pool.
 */
using UnityEngine;

public class m_rb_0 : MonoBehaviour {
	public int uid;
	public m_r owner;
	public p_ctr target;
	public Transform tf;
	public int poolIndex=999;

	void OnTriggerEnter (Collider coll) {
		if(target==null || coll.transform!=target.transform){
			return;
		}
		if(owner==null || owner.p_ctr.control==false){
			removeObj(0);
		}else{
			float atkTemp=owner.p_ctr.p_sta.cur_stat(2);
			float defTemp=target.p_sta.cur_stat(4);
			float resistTemp=target.p_sta.cur_stat(18);
			// Defense and resistance scale attack down: attack 100, defense 100 and resist 20 give
			// 100 × 0.5 × 0.8 = 40.
			float dmg=atkTemp*(100f/(defTemp+100f))*((100f-resistTemp)*0.01f);
			target.p_sta.func_Hit(dmg,owner.p_ctr.view.viewID,-1,reason_type.na,true,1f);
			removeObj(1);
		}
	}

	void Awake () {
		tf = transform;
		tf.parent=mg_g.GetInst.managerObject [2];
	}

	void Update () {
		if (target != null) {
			tf.LookAt (target.hitPosition [0]);
			tf.Translate (Vector3.forward * 5f * Time.deltaTime);
			if (target.uObjsw == false) {
				removeObj (2);
			}
		} else {
			removeObj (3);
		}
	}

	public void removeObj (int value) {
		if (poolIndex != 999) {
			StartCoroutine(mg_g.GetInst.poolOff(gameObject,0,poolIndex));
		} else if(poolIndex==999){
			gameObject.SetActive(false);
		}
	}

}
