/*
 * Deactivates its own game object one second after every enable, so it shows only briefly.
 */
using UnityEngine;
using System.Collections;

public class ps_2_0 : MonoBehaviour {
	public p_ctr p_ctr;
	public AudioSource audioTemp;

	void OnEnable(){
		StartCoroutine(objOff());	
	}

	IEnumerator objOff(){
		yield return new WaitForSeconds(1f);
		gameObject.SetActive(false);
	}
}
