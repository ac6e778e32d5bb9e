/*
 * Hides its own GameObject seven seconds after every enable.
 */
using UnityEngine;
using System.Collections;

public class ps_1_3 : MonoBehaviour {

	public p_ctr p_ctr;
	public AudioSource audioTemp;

	void OnEnable(){
		// Each enable starts a fresh countdown.
		StartCoroutine(objOff());
	}

	IEnumerator objOff(){
		yield return new WaitForSeconds(7f);
		gameObject.SetActive (false);
	}

}
