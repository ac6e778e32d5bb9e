/*
 * Applies crowd-control effects to the unit in p_ctr. ccFunc picks an RPC by effect index and
 * sends it to value2's p_cc on all clients, together with value3's viewID (the attacker in
 * Sendcc_7). Most handlers switch off navigation, and several hand the rigidbody to physics. These
 * handlers share one ccEndCoroutine that restores both after the duration, so a newer effect
 * cancels the older one's ending. The slow (index 5) instead adds a speed modifier, which the
 * controlling client later removes by RPC.
 */
using UnityEngine;
using System.Collections;

public class p_cc : Photon.MonoBehaviour
{
	/// <summary>
	/// Per-effect flags, sized to 20 in Start; ccEnd clears entry cType, and Sendcc_9 toggles entry
	/// 9.
	/// </summary>
	public int[] ccType;
	public p_ctr p_ctr;

	void Start()
	{
		ccType = new int[20];
	}
	public void ccFunc(int index, float[] value, p_ctr value2, p_ctr value3)
	{
		// The imsw flags checked belong to this component's own p_ctr, not to value2's; index 5
		// also needs imsw[1] to be off.
		if(p_ctr.imsw[0]) return;
		// value needs as many entries as the chosen RPC reads: one for 0, 4 and 9; two for 1 and
		// 5; three for 3, 6 and 8; six for 7. Index 2 and unknown indexes send nothing.
		if(index == 0)
		{
			value2.p_cc.photonView.RPC("Sendcc_0", PhotonTargets.All, value[0], value3.view.viewID);
		}
		else if(index == 1)
		{
			value2.p_cc.photonView.RPC("Sendcc_1", PhotonTargets.All, value3.view.viewID, value[0], value[1]);
		}
		else if(index == 3)
		{
			value2.p_cc.photonView.RPC("Sendcc_3", PhotonTargets.All, value3.view.viewID, value[0], value[1], value[2]);
		}
		else if(index == 4)
		{
			value2.p_cc.photonView.RPC("Sendcc_4", PhotonTargets.All, value3.view.viewID, value[0]);
		}
		else if(index == 5)
		{
			if(!p_ctr.imsw[1])
			{
				// The sender's network time travels with the RPC, so every client computes the
				// same expiry.
				value2.p_cc.photonView.RPC("Sendcc_5", PhotonTargets.All, value3.view.viewID, value[0], value[1], PhotonNetwork.time);
			}
		}
		else if(index == 6)
		{
			value2.p_cc.photonView.RPC("Sendcc_6", PhotonTargets.All, value3.view.viewID, value[0], value[1], value[2]);
		}
		else if(index == 7)
		{
			value2.p_cc.photonView.RPC("Sendcc_7", PhotonTargets.All, value3.view.viewID, value[0], value[1], value[2], value[3], value[4], value[5]);
		}
		else if(index == 8)
		{
			value2.p_cc.photonView.RPC("Sendcc_8", PhotonTargets.All, value3.view.viewID, value[0], value[1], value[2]);
		}
		else if(index == 9)
		{
			value2.p_cc.photonView.RPC("Sendcc_9", PhotonTargets.All, value3.view.viewID, value[0]);
		}
	}

	[PunRPC]
	void Sendcc_0(float value, int value2)
	{
		// Only the client playing this unit adjusts its cooldowns.
		if(mg_g.GetInst.p_ctr != null && mg_g.GetInst.p_ctr == p_ctr)
		{
			double tempNT = PhotonNetwork.time;
			for (int i = 1; i < 5; i++)
			{
				double rTemp = mg_g.GetInst.p_ctr.p_sta.btnTime[i] - tempNT;
				// For slots 1 to 4, an expired cooldown starts fresh and a running one is
				// lengthened. E.g. at now 100 with value 2, btnTime 98 becomes 102 and starts
				// coolView, while btnTime 103 becomes 105.
				if(rTemp <= 0)
				{
					mg_g.GetInst.p_ctr.p_sta.btnTime[i] = tempNT + value;
					StartCoroutine(p_ctr.p_sta.coolView(i,value));
				}
				else
				{
					mg_g.GetInst.p_ctr.p_sta.btnTime[i] += value;
				}
			}
		}
	}

	[PunRPC]
	void Sendcc_1(int value, float value2, float value3)
	{
		p_ctr.Navi.enabled = false;
		p_ctr.rigid.isKinematic = false;
		p_ctr.rigid.useGravity = true;
		p_ctr.rigid.velocity = Vector3.zero;
		// VelocityChange gives an instant upward speed of value3, whatever the body's mass.
		p_ctr.rigid.AddForce(new Vector3(0, value3, 0),ForceMode.VelocityChange);
		p_ctr.shadowObj.SetActive(false);
		// Restarting the shared ending means the latest effect's duration wins; ccEnd later puts y
		// back to 0 and makes the body kinematic again.
		if(ccEndCoroutine != null)StopCoroutine(ccEndCoroutine);
		ccEndCoroutine = ccEnd(1, value2);
		StartCoroutine(ccEndCoroutine);
	}

	[PunRPC]
	void Sendcc_3(int value, float value2, float value3, float value4)
	{
		p_ctr.Navi.enabled = false;
		p_ctr.rigid.isKinematic = false;
		p_ctr.rigid.useGravity = true;
		p_ctr.rigid.velocity = Vector3.zero;
		// Knockback with horizontal speed value3/value4 and a fixed upward 5.
		p_ctr.rigid.AddForce(new Vector3(value3, 5f, value4),ForceMode.VelocityChange);
		if(ccEndCoroutine != null)StopCoroutine(ccEndCoroutine);
		ccEndCoroutine = ccEnd(3, value2);
		StartCoroutine(ccEndCoroutine);
	}

	[PunRPC]
	void Sendcc_4(int value, float value2)
	{
		// No physics change here; the unit just stops navigating until ccEnd runs.
		p_ctr.Navi.enabled = false;
		if(ccEndCoroutine != null)StopCoroutine(ccEndCoroutine);
		ccEndCoroutine = ccEnd(4, value2);
		StartCoroutine(ccEndCoroutine);
	}

	[PunRPC]
	void Sendcc_5(int value, float value2, float value3, double value4)
	{
		bool swTemp = false;
		// statInfo[9] keeps parallel lists decCode, decValue and decTime; an active code-6 entry
		// is refreshed rather than duplicated.
		for(int i = 0; i < p_ctr.p_sta.statInfo[9].decCode.Count; i++)
		{
			if(p_ctr.p_sta.statInfo[9].decCode[i] == 6 && PhotonNetwork.time < p_ctr.p_sta.statInfo[9].decTime[i])
			{
				swTemp = true;
				p_ctr.p_sta.statInfo[9].decValue[i] = mg_b.GetInst.e(value3);
				p_ctr.p_sta.statInfo[9].decTime[i] = value4 + value2;
				p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
				// Only the controlling client schedules the removal, and Sendoffcc_5 then carries
				// it out on all clients.
				if(p_ctr.control)
				{
					if(crt_offcc_5 != null)StopCoroutine(crt_offcc_5);
					crt_offcc_5 = offcc_5(6, value2);
					StartCoroutine(crt_offcc_5);
				}
			}
		}
		if(swTemp == false)
		{
			p_ctr.p_sta.statInfo[9].decValue.Add(mg_b.GetInst.e(value3));
			p_ctr.p_sta.statInfo[9].decCode.Add(6);
			p_ctr.p_sta.statInfo[9].decTime.Add(value4 + value2);
			p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
			if(p_ctr.control)
			{
				if(crt_offcc_5 != null)StopCoroutine(crt_offcc_5);
				crt_offcc_5 = offcc_5(6, value2);
				StartCoroutine(crt_offcc_5);
			}
		}
	}
	IEnumerator crt_offcc_5;

	public IEnumerator offcc_5(int value, float time)
	{
		yield return new WaitForSeconds(time);
		photonView.RPC("Sendoffcc_5", PhotonTargets.All, value);
	}

	[PunRPC]
	void Sendoffcc_5(int value)
	{
		// Walks backwards so that RemoveAt does not shift entries not yet visited; all three lists
		// are trimmed together.
		for(int i = p_ctr.p_sta.statInfo[9].decCode.Count - 1; i >= 0; i--)
		{
			if(p_ctr.p_sta.statInfo[9].decCode[i] == value)
			{
				p_ctr.p_sta.statInfo[9].decCode.RemoveAt(i);
				p_ctr.p_sta.statInfo[9].decValue.RemoveAt(i);
				p_ctr.p_sta.statInfo[9].decTime.RemoveAt(i);
			}
		}
		p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
	}

	[PunRPC]
	void Sendcc_6(int value, float value2, float value3, float value4)
	{
		p_ctr.Navi.enabled = false;
		p_ctr.rigid.isKinematic = false;
		p_ctr.rigid.useGravity = true;
		p_ctr.rigid.velocity = Vector3.zero;
		p_ctr.rigid.AddForce(new Vector3(value3, 5f, value4),ForceMode.VelocityChange);
		if(ccEndCoroutine != null)StopCoroutine(ccEndCoroutine);
		ccEndCoroutine = ccEnd(6, value2);
		StartCoroutine(ccEndCoroutine);
	}

	[PunRPC]
	void Sendcc_7(int value, float value2, float value3, float value4, float value5, float value6, float value7)
	{
		if(value6 > 0)
		{
			// Optional effect from sObjPool when value6 is above 0; Convert.ToInt32 rounds the
			// float to the nearest index.
			GameObject temp = mg_g.GetInst.sObjPool[System.Convert.ToInt32(value6)].poolTemp.NewItem(mg_g.GetInst.sObjList[System.Convert.ToInt32(value6)]);
			temp.transform.position = p_ctr.hitPosition[0].position;
			StartCoroutine(mg_g.GetInst.poolOff(temp,1,System.Convert.ToInt32(value6)));
		}
		p_ctr.Navi.enabled = false;
		if(ccEndCoroutine != null)StopCoroutine(ccEndCoroutine);
		ccEndCoroutine = ccEnd(7, value3);
		StartCoroutine(ccEndCoroutine);
		StartCoroutine(delay_cc_7(value,value2,value3,value4,value5,value7));
	}

	/// <summary>
	/// Arguments map to attack=value, dtime=value2, ctime=value3, dValue=value4, sIndex=value5 and
	/// pIndex=value7.
	/// </summary>
	IEnumerator delay_cc_7(int attack, float dtime, float ctime, float dValue, float sIndex, float pIndex)
	{
		yield return new WaitForSeconds(dtime+0.1f);
		// Only the attacker's client applies the hit.
		if(mg_g.GetInst.p_ctr != null && mg_g.GetInst.p_ctr.view.viewID == attack)
		{
			p_ctr.p_sta.func_Hit(dValue,attack,System.Convert.ToInt32(sIndex),reason_type.na, true);
		}
		if(pIndex > 0)
		{
			GameObject temp = mg_g.GetInst.sObjPool[System.Convert.ToInt32(pIndex)].poolTemp.NewItem(mg_g.GetInst.sObjList[System.Convert.ToInt32(pIndex)]);
			temp.transform.position = p_ctr.hitPosition[0].position;
			StartCoroutine(mg_g.GetInst.poolOff(temp,1,System.Convert.ToInt32(pIndex)));
		}
	}

	[PunRPC]
	void Sendcc_8(int value, float value2, float value3, float value4)
	{
		p_ctr.Navi.enabled = false;
		p_ctr.rigid.isKinematic = false;
		p_ctr.rigid.useGravity = true;
		p_ctr.rigid.velocity = Vector3.zero;
		// Forced walk toward (value3, value4) for value2 seconds, ended at the same time by ccEnd.
		if(delay_cc_8_Coroutine != null)StopCoroutine(delay_cc_8_Coroutine);
		delay_cc_8_Coroutine = delay_cc_8(value2,value3,value4);
		StartCoroutine(delay_cc_8_Coroutine);
		if(ccEndCoroutine != null)StopCoroutine(ccEndCoroutine);
		ccEndCoroutine = ccEnd(8, value2);
		StartCoroutine(ccEndCoroutine);
	}
	public IEnumerator delay_cc_8_Coroutine;

	IEnumerator delay_cc_8(float value2, float value3,float value4)
	{
		float temp = 0;
		while(temp < value2)
		{
			temp += 0.1f;
			p_ctr.anim.SetInteger("state",1);
			p_ctr.tf.LookAt(new Vector3(value3,p_ctr.tf.position.y,value4));
			if(!p_ctr.Navi.enabled)
			{
				Vector3 directionOfTravel = (new Vector3(value3,0,value4) - p_ctr.tf.position);
				directionOfTravel.Normalize();
				// Each 0.1-second step moves this component's transform by 1.5 × the last frame's
				// deltaTime, and only while navigation stays off.
				transform.Translate(directionOfTravel.x * 1.5f *  Time.deltaTime,directionOfTravel.y * 1.5f *  Time.deltaTime,directionOfTravel.z * 1.5f *  Time.deltaTime, Space.World);
			}
			yield return new WaitForSeconds(0.1f);
		}
	}

	[PunRPC]
	void Sendcc_9(int value, float value2)
	{
		// Only sets flag 9 for value2 seconds; a repeat restarts that timer and leaves
		// ccEndCoroutine alone.
		ccType[9] = 1;
		if(delay_cc_9_Coroutine != null)StopCoroutine(delay_cc_9_Coroutine);
		delay_cc_9_Coroutine = delay_cc_9(value2);
		StartCoroutine(delay_cc_9_Coroutine);
	}
	public IEnumerator delay_cc_9_Coroutine;

	IEnumerator delay_cc_9(float value2)
	{
		yield return new WaitForSeconds(value2);
		ccType[9] = 0;
	}

	public IEnumerator ccEndCoroutine;
	public IEnumerator ccEnd(int cType, float time)
	{
		yield return new WaitForSeconds(time);
		ccType[cType] = 0;
		p_ctr.tf.position = new Vector3(p_ctr.tf.position.x,0,p_ctr.tf.position.z);
		p_ctr.Navi.enabled = true;
		p_ctr.rigid.isKinematic = true;
		p_ctr.rigid.useGravity = false;
		p_ctr.shadowObj.SetActive(true);
		// A Mo unit on teamType.Mob that has no target walks back to initPos.
		if(p_ctr.objectType == objectType.Mo && p_ctr.team == teamType.Mob && p_ctr.target == null)
		{
			p_ctr.func_move(p_ctr.initPos);
		}
	}
}
