/*
 * Deactivates its GameObject 2 s after each enable, with a fresh timer each time.
 */
using UnityEngine;
using System.Collections;

public class ps_15_2 : MonoBehaviour {

	void OnEnable () {
		StartCoroutine (offFunc ());
	}

	IEnumerator offFunc(){
		yield return new WaitForSeconds (2);
		gameObject.SetActive (false);
	}
}
