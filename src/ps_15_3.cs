/*
 * On each enable, turns on every object in obj; after 15 s it turns them all off and deactivates
 * itself.
 */
using UnityEngine;
using System.Collections;

public class ps_15_3 : MonoBehaviour {

	public p_ctr p_ctr;
	public GameObject[] obj;

	void OnEnable () {
		StartCoroutine (offFunc ());
	}

	IEnumerator offFunc(){
		for (int a = 0 ; a < obj.GetLength (0); a++) {
			obj [a].SetActive (true);
		}

		yield return new WaitForSeconds (15);

		for (int a = 0 ; a < obj.GetLength (0); a++) {
			obj [a].SetActive (false);
		}

		gameObject.SetActive (false);
	}
}
