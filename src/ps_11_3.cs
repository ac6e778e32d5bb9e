/*
 * While this skill is enabled under local control, it resends two buffs every half second from
 * level-indexed table values. Update ends the skill through s_3_off once network time reaches
 * duTime.
 */
using UnityEngine;
using System.Collections;

public class ps_11_3 : MonoBehaviour {
	public p_11 p_11;

	void OnEnable(){
		if(p_11.p_ctr.control){
			float value_1 = 0;
			float value_2 = 0;
			int s_lv = mg_b.GetInst.d_int(p_11.p_ctr.p_sta.spValue[3])-1;
			// At level zero the buff loop never starts, but Update still ends the skill when
			// duTime is reached.
			if(s_lv>=0){
				value_1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[4].value3[s_lv]);
				value_2 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[4].value2[s_lv]);
				StartCoroutine (bfFunc (value_1, value_2));
			}
		}
	}

	IEnumerator bfFunc(float value1, float value2){
		bool roop = true;
		// The loop has no exit of its own and repeats every half second.
		while(roop){
			p_11.p_ctr.photonView.RPC("Send_bf",PhotonTargets.All, 22, 1.0f, value1, PhotonNetwork.time, 8);//상승
			p_11.p_ctr.photonView.RPC("Send_bf",PhotonTargets.All, 23, 1.0f, value2, PhotonNetwork.time, 9);//상승
			yield return new WaitForSeconds(0.5f);
		}
	}

	void Update(){
		if(p_11.p_ctr.control){
			if(PhotonNetwork.time >= p_11.duTime){
				p_11.s_3_off();
			}
		}
	}
}
