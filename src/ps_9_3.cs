/*
 * When enabled on the controlling client, it charges 20% of a shared label's value. It then sends
 * a per-second amount to all clients 48 times, then turns itself off everywhere.
 */
using UnityEngine;
using System.Collections;

public class ps_9_3 : MonoBehaviour {
	
	public p_9 p_9;

	void OnEnable () {
		if ( p_9.p_ctr.control ) {
			p_9.p_ctr.p_sta.func_Hit ( System.Convert.ToSingle ( mg_g.GetInst.pvLabel[0].text ) * 0.2f, 
			                           p_9.p_ctr.view.viewID, -1, reason_type.na, false, 1f );
			StartCoroutine ( healFunc () );
		}
	}

	IEnumerator healFunc () {
		bool roop = true;
		int rCount = 0;
		float bhTemp = 0f;
		int slTemp = mg_b.GetInst.d_int ( p_9.p_ctr.p_sta.spValue[3] ) - 1;
		if ( slTemp >= 0 ) {
			//슬롯 값
			bhTemp = Mathf.Round ( p_9.p_ctr.p_sta.cur_stat (0) * 
			                      mg_b.GetInst.d_float ( mg_ps.GetInst.ps[9].sList[4].value1[slTemp] ) 
			                      * 0.01f * 0.083f );
			p_9.p_ctr.photonView.RPC ( "Send_bf", PhotonTargets.All, 
			                          1, 12f, mg_b.GetInst.d_float ( mg_ps.GetInst.ps[9].sList[4].value1[slTemp] ), 
			                          PhotonNetwork.time, 9 );
		}
		// With no slot, bhTemp stays 0 and the loop still sends it every second.
		while ( roop ) {
			p_9.p_ctr.p_sta.photonView.RPC ("Sendpu", PhotonTargets.All, bhTemp );
			rCount++;
			// The first send is immediate, so 48 sends span about 47 seconds.
			if ( rCount >= 48 ) {
				roop = false;
				p_9.photonView.RPC ( "Sends_3_off", PhotonTargets.All );
				gameObject.SetActive ( false );
			}
			yield return new WaitForSeconds ( 1.0f );
		}
	}
}
