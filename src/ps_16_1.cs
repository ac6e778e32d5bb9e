/*
 * A spinning effect that, for up to 5 s, scans around each active p_16.s2Obj for enemies and fires
 * one shot per object. Only the controlling client searches and sends Sends_1_bullet. Every client
 * restores all s2Obj and calls ct_s_1 when the effect turns off.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ps_16_1 : MonoBehaviour {

	public p_16 p_16;
	public Transform tf;

	void OnEnable () {
		if (p_16.p_ctr.control) {
			StartCoroutine (searchTarget ());
		}
		StartCoroutine (offFunc ());
	}

	IEnumerator offFunc(){
		yield return new WaitForSeconds (5);
		gameObject.SetActive (false);
	}


	void OnDisable(){
		for (int a = 0; a < p_16.s2Obj.GetLength (0); a++) {
			p_16.s2Obj [a].SetActive (true);
		}
		p_16.ct_s_1 ();
	}


	void Update(){
		tf.Rotate (0, 100 * Time.deltaTime , 0);
	}

	List<p_ctr> hitTarget = new List<p_ctr>();

	IEnumerator searchTarget(){
		// hitTarget lasts the whole activation so repeat targets can be spotted. Scanning starts
		// 0.6 s after enable.
		hitTarget.Clear ();
		bool roop = true;
		yield return new WaitForSeconds (0.6f);
		while (roop == true) {
			for (int a = 0; a < p_16.s2Obj.GetLength (0); a++) {
				if (p_16.s2Obj [a].GetActive ()) {
					Collider[] colls = Physics.OverlapSphere (p_16.s2Obj [a].transform.position, 6f);
					p_ctr targetTemp = null;
					bool alreadyCheck = false;
					// Takes the first player or minion within 6 units that is on the other team
					// and of type Cp or Mo; setting b past the end stops the loop.
					for (int b = 0; b < colls.GetLength (0); b++) {
						if(colls[b] != null){
							if(colls[b].CompareTag("minion") || colls[b].CompareTag("player")){						// 대상을 찾아

								targetTemp = colls[b].GetComponent<p_ctr>();									// 대상 태그를 받아오고
								
								if(targetTemp.team != p_16.p_ctr.team){											// 팀이 다르면
									if(targetTemp.objectType == objectType.Cp || targetTemp.objectType == objectType.Mo){						// 미니언이나 캐릭터면

										for(int c=0;c<hitTarget.Count;c++){
											if(hitTarget[c] == targetTemp){
												alreadyCheck = true;
											}
										}

										hitTarget.Add(targetTemp);
										b = colls.GetLength(0);
										
									}	else{targetTemp = null;}																			// 대상이 다르면 null로 둬
								}	else{targetTemp = null;}																			// 팀이 같으면 null로 둬
							}
						}
					}
					
					if(targetTemp != null){					// 대상이 있으면
						
						p_16.s2Obj[a].SetActive(false);		// 본체 내리고
						
						// Hiding the object makes it fire only once. alreadyCheck reports whether
						// this target was already shot in this activation.
						p_16.photonView.RPC("Sends_1_bullet" , PhotonTargets.All , targetTemp.view.viewID , a , Random.Range(1,999999) , alreadyCheck);

					}
				}
				// Waits 0.3 s per slot, active or not, so one pass over n objects takes 0.3n s.
				yield return new WaitForSeconds (0.3f);
			}
			bool offCheck = false;

			for (int c = 0; c < p_16.s2Obj.GetLength (0); c++) {
				if (p_16.s2Obj [c].GetActive ()) {
					offCheck = true;
				}
			}
			// Once every object has fired, the effect turns itself off early.
			if (!offCheck) {
				gameObject.SetActive (false);
			}
		}

	}
}
