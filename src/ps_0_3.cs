/*
 * Restarts audioTemp from the beginning each time the object is enabled.
 */
using UnityEngine;

public class ps_0_3 : MonoBehaviour
{
	public p_ctr p_ctr;
	
	public AudioSource audioTemp;

	void OnEnable()
	{
		audioTemp.time = 0f;
		audioTemp.Play();
	}
}
