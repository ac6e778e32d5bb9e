/*
 * While enabled, shows the objList entry at p_ctr.skinCode, or the preassigned obj when skinCode
 * is past the end.
 */
using UnityEngine;

public class ps_0_0 : MonoBehaviour
{
	public p_ctr p_ctr;
	
	public GameObject obj;
	
	public GameObject[] objList;

	void OnEnable()
	{
		if(objList.GetLength(0) - 1 >= p_ctr.skinCode)
		{
			obj = objList[p_ctr.skinCode];
		}
		obj.SetActive(true);
	}
	
	void OnDisable()
	{
		obj.SetActive(false);
	}
	
}
