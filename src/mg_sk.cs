/*
 * On enable, detaches the hit particle from this object and hides it.
 */
using UnityEngine;

public class mg_sk : MonoBehaviour {
	public string[] info = new string[20];
	public GameObject hitParticle;

	public bool control = false;

	void OnEnable(){
		hitParticle.transform.parent = null;
		hitParticle.gameObject.SetActive (false);
	}
}
