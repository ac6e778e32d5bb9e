/*
 * On the master client, trigger contacts from colliders tagged ts look up their m_m_ts unit and
 * check its uObjsw flag and full body alpha.
 */
using UnityEngine;

public class p_fow : MonoBehaviour 
{
	
	public p_ctr p_ctr;
	
	public CapsuleCollider collTemp;
	
	void Awake () 
    {
		collTemp = GetComponent<CapsuleCollider>();
	}
	
	void OnEnable () 
    {
    }
    	
	void OnTriggerEnter ( Collider coll ) 
    {
		if( PhotonNetwork.isMasterClient )
		if( coll.CompareTag("ts") )
		{
			p_ctr scTemp = coll.GetComponent<m_m_ts>().p_ctr;
			
			if( scTemp.uObjsw )
			if( scTemp.mg_bar.bodySprite.alpha == 1f )
			{
			}
		}
	}
}
