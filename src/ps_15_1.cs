/*
 * Deactivates its GameObject 1 s after each enable, with a fresh timer each time.
 */
using UnityEngine;
using System.Collections;

public class ps_15_1 : MonoBehaviour {

	void OnEnable () {
		StartCoroutine (offFunc ());
	}

	IEnumerator offFunc(){
		yield return new WaitForSeconds (1f);
		gameObject.SetActive (false);
	}
}
