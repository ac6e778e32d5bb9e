/*
 * Deactivates its own object once the animator's base layer is no longer in the skill_2 state. The
 * check is ignored for the first 0.1 s after each enable.
 */
using UnityEngine;

public class ps_0_2 : MonoBehaviour
{
	public p_ctr p_ctr;
	
	public AudioSource audioTemp;
	
	public bool checksw = false;

	void OnEnable()
	{
		checksw = false;
		Invoke("setCheck", 0.1f);
	}
	
	void setCheck()
	{
		checksw = true;
	}

	void Update()
	{
		if(!checksw)
		{
			return;
		}
		if(p_ctr.anim.GetCurrentAnimatorStateInfo(0).fullPathHash != Animator.StringToHash("Base Layer.skill_2"))
		{
			gameObject.SetActive(false);
		}
	}
}
