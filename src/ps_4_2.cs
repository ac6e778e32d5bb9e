/*
 * Deactivates its own GameObject one second after each enable, so every reactivation restarts the
 * timer.
 */
using UnityEngine;
using System.Collections;

public class ps_4_2 : MonoBehaviour {

	void OnEnable () {
		StartCoroutine(objOff());
	}

	IEnumerator objOff() {
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}
}
