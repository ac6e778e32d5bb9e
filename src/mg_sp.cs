/*
 * A team's trigger zone: only the local champion reacts on entering. In its own team's zone it
 * sends Sendsp_army and calls use_mana with -umValue; in another team's zone it sends
 * Sendsp_enermy.
 */
using UnityEngine;

public class mg_sp : MonoBehaviour {
	public teamType team = teamType.None;

	void OnTriggerEnter(Collider coll){
		if (PhotonNetwork.room == null)
			return;
		if (coll.CompareTag ("player") == false)
			return;
		
		p_ctr rTarget = coll.GetComponent<p_ctr> ();

		if (mg_g.GetInst.p_ctr == null || rTarget != mg_g.GetInst.p_ctr)
			return;

		if (rTarget.team == team) {
			rTarget.photonView.RPC ("Sendsp_army",PhotonTargets.All);
			rTarget.p_sta.use_mana (-rTarget.p_sta.umValue);
		} else {
			rTarget.photonView.RPC ("Sendsp_enermy",PhotonTargets.All);
		}
	}
}
