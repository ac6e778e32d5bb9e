/*
 * Returns a multiplier for value acting on target. It is 1 unless target is a character or monster
 * and the roll succeeds, giving 2, plus 0.5 when an ivList code equals en[66].
 */
using UnityEngine;
using System;


public partial class p_ctr:Photon.MonoBehaviour 
{
	public float criCheck(p_ctr value,p_ctr target=null)
	{
		float rtFloat=1.0f;
		
		if(target==null||(target.objectType!=global::objectType.Cp&&target.objectType!=global::objectType.Mo))
		{
			return rtFloat;
		}

		float rt0=value.p_sta.cur_stat(6);

		// Random.Range over ints yields 0 to 99, so a cur_stat(6) of 25 succeeds on 25 of 100
		// rolls.
		if(rt0>UnityEngine.Random.Range(0,100))
		{
			rtFloat=2.0f;

			for(int a=0;a<value.p_sta.ivList.GetLength(0);a++)
			{
				if(value.p_sta.ivList[a].code.Equals(mg_b.GetInst.en[66]))
				{
					rtFloat+=0.5f;
					a=value.p_sta.ivList.GetLength(0);
				}
			}
		}

		return rtFloat;
	}
}
