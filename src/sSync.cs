/*
 * Carries one champion's accumulated tValue_0 from its controlling client to the others.
 * SendRequest answers only from the client whose p_ctr has control. SendStat adds the value on
 * non-master clients, updates the bar and disables this object. setDie hides the champion with its
 * bar, collider and shadow.
 */
using UnityEngine;

public class sSync : Photon.MonoBehaviour {
	public p_ctr p_ctr;

	void Start(){
		// Once the match has started, only the master keeps this object active.
		if (mg_g.GetInst.stsw) {
			if(!PhotonNetwork.isMasterClient){
				gameObject.SetActive (false);
			}
			return;
		}
	}

	[PunRPC]
	private void SendRequest (PhotonMessageInfo info)
	{
		if(p_ctr.control == false){
			return;
		}
		photonView.RPC("SendStat", PhotonTargets.All ,p_ctr.p_sta.tValue_0, p_ctr.p_sta.tValue_0_last_time , p_ctr.p_sta.tValue_0_last_id);
	}

	[PunRPC]
	private void SendStat (float value, double time, int viewId, PhotonMessageInfo info)
	{
		if (PhotonNetwork.isMasterClient)
			return;
		
		
		p_ctr.p_sta.tValue_0 += value;
		p_ctr.p_sta.tValue_0_last_time = time;
		p_ctr.p_sta.tValue_0_last_id = viewId;
		
		
		float v0 = p_ctr.p_sta.tValue_0;
		float v1 = mg_b.GetInst.d_float( p_ctr.p_sta.statInfo [0].b);
		
		// The remaining value is b minus tValue_0, clamped to the range 0 to b: with b 500 and
		// tValue_0 120 it is 380, a bar of 0.76; a tValue_0 of 500 or more gives 0 and calls
		// setDie.
		float rv = v1 - v0;
		if (rv >= v1) {
			rv = v1;
		} else if (rv <= 0) {
			rv = 0;

			setDie(p_ctr.p_sta.tValue_0_last_id, p_ctr.p_sta.tValue_0_last_time);
		}
		
		if(p_ctr.mg_bar != null)
			p_ctr.mg_bar.bar [0].value = rv / v1;
		
		gameObject.SetActive (false);
	}

	public void setDie(int value, double time){
		if(p_ctr.anim != null){
			p_ctr.anim.SetInteger ("state", 99);
			p_ctr.Navi.enabled = false;
		}
		
		if(p_ctr.mg_bar != null)
			p_ctr.mg_bar.gameObject.SetActive (false);

		p_ctr.collTemp.enabled = false;
		if (p_ctr.shadowObj != null) {
			p_ctr.shadowObj.SetActive (false);
		}

		if (mg_g.GetInst.p_ctr != null && mg_g.GetInst.p_ctr.targetPointObjTemp == p_ctr.transform) {
			mg_g.GetInst.p_ctr.targetPointObjTemp = null;
		}

		p_ctr.gameObject.SetActive (false);
	}
}
