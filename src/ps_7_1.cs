/*
 * Hides its GameObject three seconds after every activation.
 */
using UnityEngine;
using System.Collections;

public class ps_7_1 : MonoBehaviour
{
	//
	void OnEnable ()
	{
		StartCoroutine(offFunc());
	}
	//
	IEnumerator offFunc()
	{
		yield return new WaitForSeconds(3.0f);
		gameObject.SetActive(false);
	}
}
