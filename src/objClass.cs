/*
 * Holds a plain reference container and a homing projectile that each frame faces its target's
 * first hit position and moves eight units per second, hits only that target's collider, then
 * returns to a pool or deactivates.
 */
using UnityEngine;


public class momp : MonoBehaviour {
	public p_ctr p_ctr;

	public Transform target;
	public Transform tf;
	public UISprite sprite;
}
public class b_tb_0 : MonoBehaviour {
	public int uid;
	public b_t owner;
	public p_ctr target;
	public Transform tf;
	public int poolIndex=999;
	void OnTriggerEnter(Collider coll){
		if(target==null || target.transform!=coll.transform)return;
		if(owner==null || owner.p_ctr.control==false){removeObj();return;}

		float stat_off=owner.p_ctr.p_sta.cur_stat(2);
		float def=target.p_sta.cur_stat(4);
		float def2=target.p_sta.cur_stat(18);

		// For example, attack 50, defence 100 and stat 18 at 20 give 50*(100/200)*0.8 = 20.
		float dam=stat_off*(100/(def+100))*((100-def2)*0.01f);
		if(target.objectType==objectType.Cp)dam*=2;

		target.p_sta.func_Hit(dam,owner.p_ctr.view.viewID,-1);

		removeObj();
	}

	void Awake(){
		tf=transform;
		tf.parent=mg_g.GetInst.managerObject[2];
	}
	void Update(){
		if(target!=null){
			tf.LookAt(target.hitPosition[0]);
			tf.Translate(Vector3.forward*8f*Time.deltaTime);
			if(target.uObjsw==false)
				removeObj();
		}else
			removeObj();
	}
	public void removeObj(){
		if(poolIndex!=999)
			StartCoroutine(mg_g.GetInst.poolOff(gameObject,0f,poolIndex));
		else if(poolIndex==999)
		gameObject.SetActive(false);
	}
}
