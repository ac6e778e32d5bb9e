/*
	pb_3_, 영향 관장, 섬멸 광선 WDown 스크립트
*/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ps_3_0 : MonoBehaviour {
	
	public p_ctr p_ctr;
	public p_3 p_3;

	/// <summary>
	/// Deactivates itself six seconds after enabling; any disable, timed or external, calls
	/// `s_0_off` on `p_3`.
	/// </summary>
	void OnEnable(){
		StartCoroutine( off() );
	}
	
	void OnDisable(){
		p_3.s_0_off();
	}
	
	IEnumerator off(){
		yield return new WaitForSeconds( 6f );
		this.gameObject.SetActive(false);
	}

}
