/*
 * Homing projectile fired by j_e_b: it turns toward its target's hit point and moves 8 units per
 * second. On touching that target it applies damage only on the owner's controlling client, then
 * returns itself to the pool.
 */
using UnityEngine;

public class j_e_bb_0 : MonoBehaviour {

	public int uid;
	public j_e_b owner;
	public p_ctr target;
	
	public Transform tf;
	
    public int poolIndex = 999;
    
	void OnTriggerEnter(Collider coll)
	{	
		if( target == null ) return;
		
		if( coll.transform != target.transform ) return;
		
		if( owner == null || owner.p_ctr.control == false )
		{
			removeObj( 0 );
			return;
		}
		
		float atkTemp = owner.p_ctr.p_sta.cur_stat(2);
		float defenseTemp = target.p_sta.cur_stat(4);
		float resistTemp = target.p_sta.cur_stat(18);
		
		// Example: attack 50, defence 100, resist 20 gives 50 × 0.5 × 0.8 = 20.
		float hit = ( atkTemp * ( 100 / ( defenseTemp + 100 ) ) ) * ( ( 100 - resistTemp ) * 0.01f );
		target.p_sta.func_Hit( hit, owner.p_ctr.view.viewID, -1, reason_type.na, true, 1.0f );
		
		removeObj( 1 );
	}
	
	void Awake ()
	{
		tf = transform;
		
		tf.parent = mg_g.GetInst.managerObject[2];
	}

	// Update is called once per frame
	void Update () {
		
		if( target != null )
		{
			tf.LookAt( target.hitPosition[0] );

			tf.Translate( Vector3.forward * 8 * Time.deltaTime );
			
			if( target.uObjsw == false )
			{
				removeObj( 2 );
			}
		}
		else
		{
			removeObj( 3 );
		}
	}
	
	
	public void removeObj(int value)
	{
		// 999 marks an unpooled object, which is simply deactivated.
		if( poolIndex != 999 )
		{
			StartCoroutine( mg_g.GetInst.poolOff( gameObject, 0, poolIndex ) );
		}
		else if( poolIndex == 999 )
		{
			gameObject.SetActive( false );
		}
	}
}
