/*
 * When the locally controlled player enables this skill, it works out a heal amount and a buff
 * value from the skill level, then pulses them over the network every half second. It stops after
 * eight pulses, or as soon as the animator leaves the skill state, and both exits call s_1_off.
 */
using UnityEngine;
using System.Collections;

public class ps_11_1 : MonoBehaviour {
	public p_ctr p_ctr;
	public p_11 p_11;
	private int count;

	void OnEnable(){
		if(p_ctr.control){
			count = 0;
			float hTemp = 0;
			float rvTemp = 0;

			// The stored level is 1-based, so subtracting one gives the table index. A level of
			// zero gives -1, which skips the table lookups.
			int s_lv = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1])-1;
			if(s_lv>=0){
				float stat = p_ctr.p_sta.cur_stat(3);
				float value_1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[2].value0[s_lv]);
				float value_2 = stat * mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[2].value1[s_lv]);
				rvTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[2].value2[s_lv]);
				// With value_1 10, stat 20 and value1 0.5, the heal is Round(10 + 10) = 20. At
				// level zero both stay 0, yet the pulses still run.
				hTemp = Mathf.Round(value_1+value_2);
			}
			StartCoroutine(hFunc(hTemp, rvTemp));
		}
	}

	IEnumerator hFunc(float hTemp, float rvTemp){
		bool roop = true;
		while(roop){
			if(p_ctr.anim.GetInteger("state") == 11 || p_ctr.anim.GetCurrentAnimatorStateInfo(0).fullPathHash == Animator.StringToHash("Base Layer.skill_1")){
				count++;
				p_ctr.photonView.RPC("Send_bf",PhotonTargets.All, 11, 0.6f, rvTemp, PhotonNetwork.time, 18);
				p_ctr.photonView.RPC("Send_bf",PhotonTargets.All, 18, 0.6f, rvTemp, PhotonNetwork.time, 19);
				p_ctr.p_sta.photonView.RPC("Sendpu",PhotonTargets.All, hTemp);

				yield return new WaitForSeconds(0.5f);
				// The count is checked after the wait, so at most eight pulses are sent.
				if(count >= 8){
					roop = false;
					p_11.s_1_off();
				}
			}
			else{
				roop = false;
				p_11.s_1_off();
			}
		}
	}
}
