/*
 * Shows the two effect objects for the owner's skin while enabled. It disables itself after five
 * seconds, and disabling hides the same pair again.
 */
using UnityEngine;
using System.Collections;

public class ps_9_2 : MonoBehaviour {
	
	public p_9 p_9;
	public eClass[] eObj;

	void OnEnable () {
		eObj [p_9.p_ctr.skinCode].obj [0].SetActive ( true );
		eObj [p_9.p_ctr.skinCode].obj [1].SetActive ( true );
		StartCoroutine ( offFunc () );
	}

	IEnumerator offFunc () {
		yield return new WaitForSeconds ( 5f );
		gameObject.SetActive ( false );
	}

	/// <summary>
	/// skinCode is read again here. If it changed while enabled, the first pair stays visible.
	/// </summary>
	void OnDisable () {
		eObj [p_9.p_ctr.skinCode].obj [0].SetActive ( false );
		eObj [p_9.p_ctr.skinCode].obj [1].SetActive ( false );
	}

	[System.Serializable]
	public class eClass {
		public GameObject[] obj;
	}
}
