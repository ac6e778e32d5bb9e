/*
 * Drives a networked unit through Photon. On the master client a 0.2 s polling coroutine checks
 * the current target and, at most every 2 s, calls func_button(0). Its SendButtonMove RPC makes
 * each client resolve the target, snap to the sender's position and run buttonMoveFunc. In range,
 * the client holding control fires s_a, whose RPC plays the attack animation everywhere and after
 * 0.5 s spawns a pooled j_e_bb_0 projectile. Out of range, that client picks the nearest
 * qualifying unit within 7 units.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class j_e_b : Photon.MonoBehaviour {
	
	public p_ctr p_ctr;

	/// <summary>
	/// One skill entry. Start passes its four strings through mg_b.GetInst.e once, and
	/// SendButtonMove reads name and range back with d_str and d_float.
	/// </summary>
	[System.Serializable]
	public class sInfo
	{
		public string name;
		
		public string time;
		public string range;
		public string cool;
		
		public GameObject[] sObjList;
	}
	public sInfo[] sList;
	
	/// <summary>
	/// Photon time before which no new func_button is issued; each issue sets it to now plus 2 s.
	/// </summary>
	public double naTime = 0;
	
	public sInfo sTemp;
	public string sTempName;
	public int sIndexTemp = 0;
	
	public Transform tf;
	
	public bool debugsw = false;
	
	public bool setInfo = false;
	
	IEnumerator updateCoroutineTemp;
	
	void Start () 
    {	
		tf = transform;
		
		for( int i = 0; i < sList.GetLength(0); i++ )
		{
			sList[i].name = mg_b.GetInst.e(sList[i].name);
			sList[i].time = mg_b.GetInst.e(sList[i].time);
			sList[i].range = mg_b.GetInst.e(sList[i].range);
			sList[i].cool = mg_b.GetInst.e(sList[i].cool);
		}
		
		p_ctr.initPos = tf.position;
	}
	
	void OnEnable () 
    {
		if( updateCoroutineTemp != null ) StopCoroutine( updateCoroutineTemp );
		updateCoroutineTemp = updateCoroutine();
		StartCoroutine( updateCoroutineTemp );
		
		if( PhotonNetwork.room == null ) return;
		if( mg_g.GetInst.egsw ) return;
		
	}
	
	IEnumerator updateCoroutine ()
	{
		while (true) 
		{
			yield return new WaitForSeconds ( 0.2f );

			// With no room each cycle lasts 10.2 s in total; while egsw is set or stTemp is not
			// positive, 3.2 s.
			if( PhotonNetwork.room != null )
			{
				if( !mg_g.GetInst.egsw )
				if( mg_g.GetInst.stTemp > 0 )
				{
					if( PhotonNetwork.isMasterClient )
					if( p_ctr.mg_bar.bar[0].value > 0.0f )
					if( p_ctr.target != null )
					{
						// An inactive or zero-health target is dropped: every client clears it,
						// Senddes sends the unit home and p_sta is reset.
						if( p_ctr.target.gameObject.GetActive() == false || p_ctr.target.mg_bar.bar[0].value <= 0.0f )
						{
							p_ctr.target = null;
							p_ctr.photonView.RPC( "Sendtarget", PhotonTargets.All, new object[]{ Vector3.zero , 0 } );
							
							photonView.RPC( "Senddes", PhotonTargets.All, new object[]{ tf.position } );
							
							p_ctr.p_sta.photonView.RPC( "Sendreset", PhotonTargets.All );
						}
						else if( PhotonNetwork.time > naTime )
						{
							naTime = PhotonNetwork.time + 2;
							
							func_button(0);
						}
					}
					
					// Runs once per instance on every client, not only the master, since setInfo
					// is not cleared here; it sets the unit's height to 0 and turns on its bar,
					// navigation, collider and shadow.
					if( !setInfo )
					{
						setInfo = true;

						p_ctr.uObjsw = true;
						
						p_ctr.tf.position = new Vector3( p_ctr.tf.position.x , 0, p_ctr.tf.position.z);
						
						p_ctr.p_sta.setHPbar( reason_type.na );
						p_ctr.mg_bar.bodySprite.alpha = 1.0f;
						p_ctr.Navi.enabled = true;
						p_ctr.collTemp.enabled = true;
						p_ctr.shadowObj.SetActive(true);
						
						StartCoroutine( p_ctr.barFunc() );
						
						p_ctr.target = null;
						
						p_ctr.moving = false;
						
						p_ctr.dessw = true;
					}
				}
				else
				{
					yield return new WaitForSeconds ( 3.0f );
				}
			}
			else
			{
				yield return new WaitForSeconds ( 10.0f );
			}
		}
	}
	
	void buttonMoveFunc ()
	{
		if( mg_g.GetInst.stTemp == 0 ) return;

		if( p_ctr.target == null )
		{
			p_ctr.anim.SetInteger( "state" , 0 );
			
			if( p_ctr.Navi.enabled )
			{
				p_ctr.Navi.SetDestination( tf.position );
			}
			
			return;
		}
		
		float distancetemp = Vector3.Distance( p_ctr.target.transform.position, tf.position );
		
		// stoppingDistance holds the skill range set by SendButtonMove, so this is the range test.
		if( distancetemp <= p_ctr.Navi.stoppingDistance )
		{
			if( p_ctr.Navi.enabled )
			{
				p_ctr.Navi.SetDestination( tf.position );
			}
			tf.LookAt( p_ctr.target.transform.position );
			
			if( p_ctr.control ) func_button_excute( sTemp , p_ctr.target.view.viewID );
		}
		else
		{
			Vector3 temp = tf.position + p_ctr.Navi.velocity;
				tf.LookAt( temp );
				
			if( p_ctr.control )
			{
				p_ctr T = null;
				
				float bestTargetDist = float.PositiveInfinity;
				
				for (int i = 0; i < mg_g.GetInst.pList.Count ; i++)
				{
					if( mg_g.GetInst.pList[i] != null )
					if( mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f )
					if( mg_g.GetInst.pList[i].objectType == objectType.Cp )
					if( mg_g.GetInst.pList[i].gameObject.GetActive() )
					if( mg_g.GetInst.pList[i].team != teamType.Mob )
					{
						float candidateDist = Vector3.Distance( mg_g.GetInst.pList[i].transform.position, tf.position );
						
						// Example: units at 4 and 6 both qualify and 4 wins; one at 8 is ignored;
						// with equal distances the earlier list entry stays, as the test is
						// strict.
						if( candidateDist <= 7f && candidateDist < bestTargetDist )
						{
							bestTargetDist = candidateDist;
							T = mg_g.GetInst.pList[i];
						}
					}
				}
				
				p_ctr.target = T;
				
				if( p_ctr.target != null )
				{
					p_ctr.photonView.RPC( "Sendtarget", PhotonTargets.All, new object[]{ p_ctr.target.transform.position , p_ctr.target.view.viewID } );
				}
				else
				{
					p_ctr.photonView.RPC( "Sendtarget", PhotonTargets.All, new object[]{ Vector3.zero , 0 } );
					p_ctr.p_sta.photonView.RPC( "Sendreset", PhotonTargets.All );
				}
			}
		}
	}
	
	[PunRPC]
	void Senddes ( Vector3 value )
	{
		// Gaps up to 3 units are tolerated; larger ones snap before the unit walks home.
		if( Vector3.Distance( tf.position , value ) > 3.0f )
		{
			tf.position = value;
		}
		
		p_ctr.func_move( p_ctr.initPos );
	}
	
	public void func_button(int index)
	{

			sTemp = sList[index];
			
			photonView.RPC("SendButtonMove", PhotonTargets.All ,  new object[]{ p_ctr.target.view.viewID , index , tf.position } );
	}
	
	[PunRPC]
	void SendButtonMove(int value, int sIndex, Vector3 pos, PhotonMessageInfo info)
	{
		if( sList == null || sIndex < 0 || sIndex >= sList.Length ) return;
		
		p_ctr.target = null;
		// The viewID is matched against pList on each client; with no match the target stays null
		// and buttonMoveFunc stops the unit.
		for (int i = 0; i < mg_g.GetInst.pList.Count ; i++)
		{
			if( mg_g.GetInst.pList[i] != null )
			if( mg_g.GetInst.pList[i].view.viewID == value )
			{
				p_ctr.target = mg_g.GetInst.pList[i];
			}
		}
		
		sTemp = sList[sIndex];
		
		p_ctr.moving = false;
		
		sTempName = mg_b.GetInst.d_str(sList[sIndex].name);
		p_ctr.Navi.stoppingDistance = mg_b.GetInst.d_float(sList[sIndex].range);
		
		sIndexTemp = sIndex;

		// The agent is off during the position write so the unit lands on the synced position and
		// restarts from there.
		p_ctr.Navi.enabled = false;

		tf.position = pos;

		p_ctr.Navi.enabled = true;
		
		buttonMoveFunc ();
	}
	
	
	void func_button_excute( sInfo value , int targetId )
	{
		// Reference comparisons: only the first list entry, while it is the current sTemp and the
		// first bar is above zero, leads to an attack.
		if( (sInfo)sTemp == value )
		{
			if( p_ctr.mg_bar.bar[0].value > 0 )
			{
				if( (sInfo)value == sList[0] )
				{
					s_a( targetId );
				}
			}
		}
	}

	
	public List<GameObject> sObjTemp_0 = new List<GameObject> ();
	
	void s_a (int value)
	{
		// Integer Random.Range excludes its upper bound, so uid is 100000 to 999998; it is passed
		// on to the projectile.
		photonView.RPC("Sends_a_j_e_b", PhotonTargets.All , new object[]{ Random.Range( 100000 , 999999 ), value } );
	}
		
	[PunRPC]
	void Sends_a_j_e_b (int uid, int targetId)
	{
		p_ctr.anim.SetInteger( "state" , 2 );
		
		StartCoroutine( mg_g.GetInst.animReset( p_ctr , 2 , 0.1f ) );
		
		StartCoroutine( Delays_a ( uid, targetId ) );
	}
	
	IEnumerator Delays_a (int uid, int targetId)
	{
		// Runs on every client; only the copy whose owner has control deals damage.
		yield return new WaitForSeconds( 0.5f );
		
		GameObject temp = null;
		int poolIndex = 15;
		temp = mg_g.GetInst.sObjPool[poolIndex].poolTemp.NewItem ( mg_g.GetInst.sObjList[poolIndex] );
		temp.transform.position = p_ctr.bulletPosition[0].position;
		j_e_bb_0 scTemp = temp.GetComponent<j_e_bb_0>() as j_e_bb_0;
		scTemp.uid = uid;
		scTemp.owner = this;
		scTemp.target = mg_g.GetInst.searchTarget( targetId );
		scTemp.poolIndex = poolIndex;
		sObjTemp_0.Add (temp);
		
		mg_g.GetInst.cpAudioPlay( p_ctr, 15 );
	}
	
	void OnPhotonPlayerConnected ()
	{
		// Only the master broadcasts, so joining players get the same position as everyone else.
		if( PhotonNetwork.isMasterClient )
		{
			photonView.RPC( "Sendinfo_m_r", PhotonTargets.All , new object[]{ tf.position } );
		}
	}
	
	[PunRPC]
	void Sendinfo_m_r ( Vector3 value )
	{
		tf.position = value;
	}


}
