/*
 * Deactivates its own GameObject four seconds after each enable, so every reactivation restarts
 * the timer.
 */
using UnityEngine;
using System.Collections;

public class ps_4_1 : MonoBehaviour {

	void OnEnable () {
		StartCoroutine(objOff());
	}

	IEnumerator objOff() {
		yield return new WaitForSeconds(4f);
		gameObject.SetActive(false);
	}
}
