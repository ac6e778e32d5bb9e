/*
 * Homing projectile spawned by b_n that each frame faces the target's first hit point and moves 8
 * units per second. It removes itself once the target is null or uObjsw is false. On touching the
 * target, only a copy whose owner has control deals damage.
 */
using UnityEngine;

public class b_nb_0 : MonoBehaviour
{
	public b_n owner;
	
	public p_ctr target;
	
	public Transform tf;
	
	public int poolIndex = 999;
	
	public int uid;
	
	// 부딫쳤을 때
	void OnTriggerEnter(Collider coll)
	{
		if(target == null || coll.transform != target.transform)
		{
			return;
		}
		
		if(owner == null || !owner.p_ctr.control)
		{
			removeObj();
			return;
		}
		
		float power = owner.p_ctr.p_sta.cur_stat(2);
		
		float def = target.p_sta.cur_stat(4);

		float per = target.p_sta.cur_stat(18);

		// Example: power 100, def 100 and per 20 give 100 × 0.5 × 0.8 = 40.
		float powerTemp = power * (100f / (def + 100f)) * ((100f - per) * 0.01f);

		target.p_sta.func_Hit(powerTemp, owner.p_ctr.view.viewID, -1, reason_type.na, true, 1f);
		removeObj();
	}
	
	void Awake()
	{
		tf = transform;
		tf.parent = mg_g.GetInst.managerObject[2];
	}
	
	// 업데이트
	void Update()
	{
		if(target != null)
		{
			tf.LookAt(target.hitPosition[0].position);
			tf.Translate(Vector3.forward * 8f * Time.deltaTime);
			if(!target.uObjsw)
			{
				removeObj();
			}
		}
		else
		{
			removeObj();
		}
	}

	public void removeObj()
	{
		// A poolIndex of 999 means the object is simply deactivated instead of handed to
		// mg_g.poolOff.
		if(poolIndex != 999)
		{
			StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, poolIndex));
		}
		else if(poolIndex == 999)
		{
			gameObject.SetActive(false);
		}
	}
}
