/*
 * Runs an area effect while the controlling client owns the character. Every half second it
 * charges the owner an amount parsed from a shared label and hits nearby enemies. It stops once
 * that label's value no longer exceeds the charge. On stopping it starts the skill's cooldown and
 * turns the effect off locally and on other clients. Update keeps one transform unrotated while
 * spinning another.
 */
using UnityEngine;
using System.Collections;

public class ps_9_1 : MonoBehaviour {
	
	public Transform tf, tf2;
	public p_9 p_9;

	void OnEnable () {
		// Only the controlling client runs the loop, so hits and the cooldown are applied once and
		// not by every copy of the character.
		if ( p_9.p_ctr.control ) {
			StartCoroutine ( hitFunc () );
		}
	}

	IEnumerator hitFunc() {
		bool roop = true;
		float temp3 = p_9.p_ctr.p_sta.cur_stat (3);
		float temp5 = p_9.p_ctr.p_sta.cur_stat (11);
		float bhTemp = 0f, ahTemp = 0f, lhTemp = 0f;
		// A decoded slot value of 0 gives -1 here. The three amounts then stay at zero.
		int slTemp = mg_b.GetInst.d_int ( p_9.p_ctr.p_sta.spValue[1] ) - 1;
		if ( slTemp >= 0 ) {
			//슬롯 값
			bhTemp = mg_b.GetInst.d_float ( mg_ps.GetInst.ps[9].sList[2].value0[slTemp] );
			ahTemp = temp3 * mg_b.GetInst.d_float ( mg_ps.GetInst.ps[9].sList[2].value1[slTemp] );
			lhTemp = mg_b.GetInst.d_float ( mg_ps.GetInst.ps[9].sList[2].mValue[slTemp] ) * 0.5f;
		}
		while ( roop ) {
			// The loop continues only while the label's value is strictly greater than the
			// per-tick charge.
			if ( System.Convert.ToSingle ( mg_g.GetInst.pvLabel[0].text ) > lhTemp ) {
				p_9.p_ctr.p_sta.func_Hit ( lhTemp, p_9.p_ctr.view.viewID, -1, reason_type.na, false, 1f );
				for ( int i = 0; i < mg_g.GetInst.pList.Count; i++ ) {
					if ( mg_g.GetInst.pList[i] != null ) {
						if ( mg_g.GetInst.pList[i].objectType == objectType.Cp || 
						     mg_g.GetInst.pList[i].objectType == objectType.Mo ) {
							if ( mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f &&
							    mg_g.GetInst.pList[i].gameObject.GetActive () &&
							    	mg_g.GetInst.pList[i].team != teamType.None && 
							    mg_g.GetInst.pList[i].team != p_9.p_ctr.team ) {
								Vector3 pos0 = new Vector3 ( tf.position.x, 0f, tf.position.z );
								Vector3 pos1 = new Vector3 ( mg_g.GetInst.pList[i].transform.position.x, 0f, mg_g.GetInst.pList[i].transform.position.z );
								// Y is zeroed on both points, so the range check is horizontal
								// only.
								float targetDis = Vector3.Distance ( pos0, pos1 );
								if ( targetDis <= 3 ) {
									float temp6 = mg_g.GetInst.pList[i].p_sta.cur_stat (5);
									float temp7 = mg_g.GetInst.pList[i].p_sta.cur_stat (19);
									// 100f / (...) divides as float because the stats are floats.
									// Example: bh 10, ah 20, temp6 50, temp5 10, temp7 20 gives 15
									// * 100/140 * 0.8 ≈ 8.57.
									float rs = ( bhTemp + ahTemp ) * 0.5f * ( 100 / ( temp6 - temp5 + 100 ) ) * ( ( 100 - temp7 ) * 0.01f );
									mg_g.GetInst.pList[i].p_sta.func_Hit ( rs, p_9.p_ctr.view.viewID, -1, reason_type.na, true, 1f );
								} //targetdis if
							} //target state if
						} //Objects type if
					} //!null if
				} //plist for
			} else {
				//종료
				roop = false;
				float cTemp = mg_b.GetInst.d_float ( mg_ps.GetInst.ps[9].sList[2].cValue[slTemp] );
				// Cooldown end is stored in network time, so it uses the same clock as the other
				// clients.
				p_9.p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + cTemp;
				StartCoroutine ( p_9.p_ctr.p_sta.coolView ( 2, cTemp ) );
				p_9.sObjList[1].SetActive ( false );
				p_9.photonView.RPC ( "Sends_1_off", PhotonTargets.Others );
			}
			yield return new WaitForSeconds ( 0.5f );
		}
	}

	void Update () {
		// Resetting every frame cancels any rotation inherited from the parent.
		tf.rotation = Quaternion.Euler ( 0f, 0f, 0f );
		tf2.Rotate ( 0, 300f * Time.deltaTime, 0 );
	}
}
