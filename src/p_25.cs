/*
 * Drives one hero on every client. The controlling client reads button presses, checks animator
 * state and cooldowns, picks a target and broadcasts each action as a Photon RPC to all players.
 * Every client, the sender included, then replays that action: it faces the hero, plays an
 * animator state and spawns pooled objects after short delays. Each projectile carries a random
 * UID that all clients share, so the remove and off RPCs can find the same object on each client.
 * The psw flag, set by any skill, turns the next normal attack into a two-shot volley.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class p_25 : Photon.MonoBehaviour
{
	public p_ctr p_ctr;
	/// <summary>
	/// Cached in Awake. tf.position is the position sent in the RPCs and the origin of every target
	/// search.
	/// </summary>
	public Transform tf;

	/// <summary>
	/// Handlers copied by index into mg_key's shared buttons. It must hold at least as many entries
	/// as mg_key.GetInst.btnScript, or setBtnFunc indexes out of range.
	/// </summary>
	public UIEventTrigger[] btnScript;
	/// <summary>
	/// Written only by the search methods on the controlling client. A search that finds nothing
	/// sets it to null.
	/// </summary>
	public p_ctr target;

	public bool buttonMoving;
	/// <summary>
	/// Ends the setBtn polling loop. setBtnFunc sets it locally and Sendstop_sb sets it on every
	/// client.
	/// </summary>
	public bool btnCheck;
	public GameObject[] sObjList;
	[System.Serializable]
	public class bpClass
	{
		public Transform[] tf;
	}
	public bpClass[] bpTf;

	/// <summary>
	/// Set to true on every client by Sends_0, Sends_1, Sends_2 and the opening Sends_3. btn_0
	/// reads and clears it on the controlling client to choose the volley.
	/// </summary>
	public bool psw;
	

	/// <summary>
	/// Live projectiles, grouped by skill and matched by UID. wList and rList are scanned by the
	/// off RPCs. The bulletList lists are scanned by the Sendremove RPCs, which also drop the
	/// entries they match.
	/// </summary>
	public List<pb_25_a> bulletList_a = new List<pb_25_a>();
	public List<pb_25_1> wList = new List<pb_25_1>();
	public List<pb_25_1> bulletList_s_1 = new List<pb_25_1>();
	public List<pb_16_2> eList = new List<pb_16_2>();
	public List<pb_16_2> bulletList_s_2 = new List<pb_16_2>();
	public List<pb_25_3> rList = new List<pb_25_3>();
	public List<pb_25_3> bulletList_s_3 = new List<pb_25_3>();

	void Awake()
	{
		tf = transform;
	}

	void OnEnable()
	{
		// Restarted on every enable. Once btnCheck is true the loop body never runs.
		StartCoroutine(setBtn());
	}

	IEnumerator setBtn()
	{
		while (!btnCheck)
		{
			// The wait comes before each attempt, so wiring happens no earlier than one second
			// after enable. It repeats every second while this client does not control the hero.
			yield return new WaitForSeconds(1f);
			setBtnFunc();
		}
	}

	void setBtnFunc()
	{
		// Only the controlling client rewires the shared buttons. Other copies keep polling until
		// the Sendstop_sb RPC sets btnCheck.
		if (p_ctr.control)
		{
			for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++)
			{
				mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
			}
			mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
			mg_key.GetInst.barList[1].skillSprite.spriteName = "s_25_0";
			mg_key.GetInst.barList[2].skillSprite.spriteName = "s_25_1";
			mg_key.GetInst.barList[3].skillSprite.spriteName = "s_25_2";
			mg_key.GetInst.barList[4].skillSprite.spriteName = "s_25_3";
			btnCheck = true;
			// Broadcast so that every remote copy of this hero also leaves its polling loop.
			photonView.RPC("Sendstop_sb", PhotonTargets.All);
		}
	}

	[PunRPC]
	void Sendstop_sb()
	{
		btnCheck = true;
	}

	//-------------------------------------------------------------

	/// <summary>
	/// 일반공격
	/// </summary>
	public void btn_0()
	{
		// State 13 is the animator state that Sends_3 sets for the ultimate. None of btn_0 to
		// btn_4 acts while that state lasts.
		if (p_ctr.anim.GetInteger("state") == 13)
		{
			return;
		}

		// A true result from btnEnableCheck aborts the attack. The current Navi enabled flag is
		// passed in.
		if (p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
		{
			return;
		}

		// Searches within 5 units. An enemy Cp is preferred, and any other enemy type is the
		// fallback.
		searchTargetFunc_seq_cp(5f);
		if (target != null)
		{
			// The attack interval is the inverse of stat 8: a value of 2 gives 0.5 s. It is stored
			// as an absolute network time in btnTime[0].
			float cTime = 1f / p_ctr.p_sta.cur_stat(8);
			p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + cTime;
			StartCoroutine(p_ctr.p_sta.coolView(0, cTime));
			float temp = 0f;

			// A pending psw from a skill turns this attack into Sendpa's volley with sub_2 at 0.2.
			// The flag is consumed here.
			if (psw)
			{
				temp = 0.2f;
				psw = false;
				// Random.Range with int arguments excludes the upper bound, so the UID lies
				// between 1 and 999998. It is sent to all clients.
				photonView.RPC("Sendpa", PhotonTargets.All, target.view.viewID, temp, tf.position, Random.Range(1, 999999));
			}
			else
			{
				// Otherwise sub_2 alternates: 0 becomes 0.1, and any other value becomes 0,
				// including the 0.2 left behind by a volley.
				if (p_ctr.anim.GetFloat("sub_2") == 0f)
				{
					temp = 0.1f;
				}
				else
				{
					temp = 0f;
				}
				photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, temp, tf.position, Random.Range(1, 999999));
			}
		}
	}
	[PunRPC]
	void Senda(int value, float value2, Vector3 value3, int value4)
	{
		// Runs on every client. The target is looked up by its PhotonView ID, and if this client
		// cannot resolve it, the whole attack is skipped on this client.
		p_ctr p_ctrTemp = null;
		p_ctrTemp = mg_g.GetInst.searchTarget(value);
		if (p_ctrTemp == null)
		{
			return;
		}

		if (p_ctr.Navi.enabled)
		{
			// Points the agent at the caster's position at send time, which on the sender is the
			// spot where it already stands.
			p_ctr.Navi.SetDestination(value3);
		}
		// The look point keeps the caster's own height, so the facing stays level.
		p_ctr.LooAtPosition(new Vector3(p_ctrTemp.tf.position.x, p_ctr.tf.position.y, p_ctrTemp.tf.position.z));
		p_ctr.animLock = false;
		p_ctr.rotLock = false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("attack");
		p_ctr.anim.SetInteger("state", 2);
		p_ctr.anim.SetFloat("sub_2", value2);
		// The reset clears state 2 after 0.3 s, but only if nothing else changed the state first.
		// The projectile follows 0.2 s after the start.
		StartCoroutine(animReseta(p_ctr, 2, 0.3f));
		StartCoroutine(bulletFunc_a(p_ctrTemp, value2, value3, value4));
	}
	IEnumerator bulletFunc_a(p_ctr p_ctrTemp, float value2, Vector3 value3, int value4)
	{
		yield return new WaitForSeconds(0.2f);
		mg_g.GetInst.cpAudioPlay(p_ctr, 185);
		// Takes an object from pool slot 83 and places it at the first muzzle point as that point
		// stands when the delay ends.
		GameObject temp = mg_g.GetInst.sObjPool[83].poolTemp.NewItem(mg_g.GetInst.sObjList[83]);
		temp.transform.position = p_ctr.bulletPosition[0].position;
        pb_25_a scriptTemp = temp.GetComponent<pb_25_a>();
        // The shared UID lets Sendremove_a find this same object on every client.
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_25 = this;
		scriptTemp.target = p_ctrTemp;
        bulletList_a.Add(scriptTemp);
	}
	/// <summary>
	/// Volley variant of Senda. The facing and animation are identical, but it launches
	/// bulletFunc_pa.
	/// </summary>
	[PunRPC]
	void Sendpa(int value, float value2, Vector3 value3, int value4)
	{
		p_ctr p_ctrTemp = null;
		p_ctrTemp = mg_g.GetInst.searchTarget(value);
		if (p_ctrTemp == null)
		{
			return;
		}

		if (p_ctr.Navi.enabled)
		{
			p_ctr.Navi.SetDestination(value3);
		}
		p_ctr.LooAtPosition(new Vector3(p_ctrTemp.tf.position.x, p_ctr.tf.position.y, p_ctrTemp.tf.position.z));
		p_ctr.animLock = false;
		p_ctr.rotLock = false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("attack");
		p_ctr.anim.SetInteger("state", 2);
		p_ctr.anim.SetFloat("sub_2", value2);
		StartCoroutine(animReseta(p_ctr, 2, 0.3f));
		StartCoroutine(bulletFunc_pa(p_ctrTemp, value2, value3, value4));
	}
	IEnumerator bulletFunc_pa(p_ctr p_ctrTemp, float value2, Vector3 value3, int value4)
	{
		yield return new WaitForSeconds(0.2f);
		mg_g.GetInst.cpAudioPlay(p_ctr, 185);
		GameObject temp = mg_g.GetInst.sObjPool[83].poolTemp.NewItem(mg_g.GetInst.sObjList[83]);
		temp.transform.position = p_ctr.bulletPosition[0].position;
        pb_25_a scriptTemp = temp.GetComponent<pb_25_a>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_25 = this;
		scriptTemp.target = p_ctrTemp;
		// Both shots share one UID and differ only in psw, 1 and then 2, and they fire 0.1 s
		// apart.
		scriptTemp.psw = 1;
        bulletList_a.Add(scriptTemp);

		yield return new WaitForSeconds(0.1f);
		mg_g.GetInst.cpAudioPlay(p_ctr, 185);
		temp = mg_g.GetInst.sObjPool[83].poolTemp.NewItem(mg_g.GetInst.sObjList[83]);
		temp.transform.position = p_ctr.bulletPosition[0].position;
		scriptTemp = temp.GetComponent<pb_25_a>();
		scriptTemp.UID = value4;
		scriptTemp.owner = p_ctr;
		scriptTemp.owner_p_25 = this;
		scriptTemp.target = p_ctrTemp;
		scriptTemp.psw = 2;
		bulletList_a.Add(scriptTemp);
	}
	/// <summary>
	/// Returns the animator to state 0 after the delay, but only if it is still in the given state,
	/// so an action started in the meantime is not cut off.
	/// </summary>
	public IEnumerator animReseta(p_ctr value, int state, float time)
	{
		yield return new WaitForSeconds(time);
		if (value.anim.GetInteger("state") == state)
		{
			value.anim.SetInteger("state", 0);
		}
	}
	[PunRPC]
	void Sendremove_a(int uid, int index, Vector3 pos)
	{
		// Each matching projectile is handed back at once to the pool slot given by index and
		// dropped from the list.
		for (int i = 0; i < bulletList_a.Count; i++)
		{
			if (bulletList_a[i].UID == uid)
			{
				StartCoroutine(mg_g.GetInst.poolOff(bulletList_a[i].gameObject, 0f, index));
				bulletList_a.RemoveAt(i);
				i--;
			}
		}
		// Whether or not a match was found, an object from pool slot 64 appears at pos and goes
		// back to the pool after 1 s.
		GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
		temp.transform.position = pos;
		StartCoroutine(mg_g.GetInst.poolOff(temp, 1f, 64));
	}

	//-------------------------------------------------------------

	/// <summary>
	/// 스킬
	/// </summary>
	public void btn_1()
	{
		if (p_ctr.anim.GetInteger("state") == 13)
		{
			return;
		}

		if (p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled))
		{
			return;
		}

		// spValue[0] gives the skill level. A result of -1 means the skill is not learned, and
		// then neither the cooldown nor the RPC happens.
		int level = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
		if (level >= 0)
		{
			// The base cooldown for the level is cut by stat 7 read as a percentage: a base of 10
			// s with stat 7 at 20 gives 10 * 0.8 = 8 s.
			float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[1].cValue[level]) * (1f - p_ctr.p_sta.cur_stat(7) * .01f);
			p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + cTime;
			StartCoroutine(p_ctr.p_sta.coolView(1, cTime));

			// The aim point 8.8 units ahead is fixed on the sender, so every client faces the same
			// spot.
			photonView.RPC("Sends_0", PhotonTargets.All,tf.position+tf.forward*8.8f, Random.Range(1, 999999));
		}
	}
	[PunRPC]
	void Sends_0(Vector3 value, int value2)
	{
		mg_g.GetInst.cpAudioPlay(p_ctr, 188);			
		if (p_ctr.Navi.enabled)
		{
			// Uses this client's own tf.position, not a sent value, to set the agent's
			// destination.
			p_ctr.Navi.SetDestination(tf.position);
		}
		p_ctr.LooAtPosition(new Vector3(value.x, p_ctr.tf.position.y, value.z));
		p_ctr.animLock = false;
		p_ctr.rotLock = false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_0");
		p_ctr.anim.SetInteger("state", 10);
		StartCoroutine(animResets_3(p_ctr, 10, 0.5f));

		// The object from pool slot 84 starts at the caster and faces the sent aim point.
		GameObject temp = mg_g.GetInst.sObjPool[84].poolTemp.NewItem(mg_g.GetInst.sObjList[84]);
		temp.transform.position = tf.position;
		temp.transform.LookAt(value);
		pb_25_0 tempScript = temp.GetComponent<pb_25_0>();
		tempScript.UID = value2;
		tempScript.team = p_ctr.team;
		tempScript.owner = p_ctr;
		tempScript.owner_p_25 = this;
		// Delays_0 plays the second sound 0.35 s after the start.
		StartCoroutine(Delays_0());

		psw = true;
	}
	IEnumerator Delays_0()
	{
		yield return new WaitForSeconds(0.35f);
		mg_g.GetInst.cpAudioPlay(p_ctr, 189);
	}

	//-------------------------------------------------------------

	/// <summary>
	/// 원거리 스킬
	/// </summary>
	public void btn_2()
	{
		if (p_ctr.anim.GetInteger("state") == 13)
		{
			return;
		}

		if (p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled))
		{
			return;
		}

		int level = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
		if (level >= 0)
		{
			float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[2].cValue[level]) * (1f - p_ctr.p_sta.cur_stat(7) * .01f);
			p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + cTime;
			StartCoroutine(p_ctr.p_sta.coolView(2, cTime));

			// Origin, facing and muzzle point are captured on the sender, so all clients launch
			// from identical values.
			photonView.RPC("Sends_1", PhotonTargets.All, tf.position, tf.forward, p_ctr.bulletPosition[0].position, Random.Range(1, 999999));
		}
	}
	[PunRPC]
	void Sends_1(Vector3 value, Vector3 value2, Vector3 value3, int value4)
	{			
		if (p_ctr.Navi.enabled)
		{
			p_ctr.Navi.SetDestination(value);
		}
		// value + value2 is the point one unit ahead along the sent forward direction, used as the
		// look target.
		p_ctr.LooAtPosition(value + value2);
		p_ctr.animLock = false;
		p_ctr.rotLock = false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_1");
		p_ctr.anim.SetInteger("state", 11);
		StartCoroutine(animReseta(p_ctr, 11, 0.4f));
			
		StartCoroutine(bulletFunc_s_1(value, value2, value3, value4));
		psw = true;
	}
	IEnumerator bulletFunc_s_1(Vector3 value, Vector3 value2, Vector3 value3, int value4)
	{
		yield return new WaitForSeconds(0.2f);
		mg_g.GetInst.cpAudioPlay(p_ctr, 190);
		GameObject temp = mg_g.GetInst.sObjPool[85].poolTemp.NewItem(mg_g.GetInst.sObjList[85]);
		// Spawns at the sent muzzle point, not at this client's, 0.2 s after the animation starts.
		temp.transform.position = value3;
		pb_25_1 scriptTemp = temp.GetComponent<pb_25_1>();
		scriptTemp.UID = value4;
		scriptTemp.owner = p_ctr;
		scriptTemp.owner_p_25 = this;
		scriptTemp.team = p_ctr.team;
		Vector3 dirTemp = value + value2;
		// The look target is flattened to the projectile's own height, so it turns only around the
		// vertical axis.
		scriptTemp.tf.LookAt(new Vector3(dirTemp.x, scriptTemp.tf.position.y, dirTemp.z));
		// Registered in wList for Sends_1_off and in bulletList_s_1 for Sendremove_s_1.
		wList.Add(scriptTemp);
		bulletList_s_1.Add(scriptTemp);
	}
	[PunRPC]
	public void Sends_1_off(int value)
	{
		for (int i = 0; i < wList.Count; i++)
		{
			// Null and already inactive entries are skipped, so an object that is back in the pool
			// is not pooled a second time. Matched entries stay in wList.
			if (wList[i] != null && wList[i].gameObject.GetActive() && wList[i].UID == value)
			{
				StartCoroutine(mg_g.GetInst.poolOff(wList[i].gameObject, 0f, 85));
			}
		}
	}
	[PunRPC]
	void Sends_1_hit(Vector3 value, float value2)
	{
		mg_g.GetInst.cpAudioPlay(p_ctr, 191);
		GameObject temp = mg_g.GetInst.sObjPool[86].poolTemp.NewItem(mg_g.GetInst.sObjList[86]);
		temp.transform.position = value;
		// value2 is a yaw in degrees. The object from pool slot 86 then receives the owner, this
		// script and the team.
		temp.transform.rotation = Quaternion.Euler(0f, value2, 0f);
		pb_25_1_1 tempScript = temp.GetComponent<pb_25_1_1>();
		tempScript.owner = p_ctr;
		tempScript.owner_p_25 = this;
		tempScript.team = p_ctr.team;
	}
	[PunRPC]
	void Sendremove_s_1(int uid, int index, Vector3 pos)
	{
		// Does the same as Sendremove_a for the ranged projectile list, with the same slot 64
		// object.
		for (int i = 0; i < bulletList_s_1.Count; i++)
		{
			if (bulletList_s_1[i].UID == uid)
			{
				StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_1[i].gameObject, 0f, index));
				bulletList_s_1.RemoveAt(i);
			}
		}
		GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
		temp.transform.position = pos;
		StartCoroutine(mg_g.GetInst.poolOff(temp, 1f, 64));
	}

	//-------------------------------------------------------------

	/// <summary>
	/// 이동 스킬
	/// </summary>
	public void btn_3()
	{
		if (p_ctr.anim.GetInteger("state") == 13)
		{
			return;
		}

		if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
		{
			return;
		}

		int level = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
		if (level >= 0)
		{
			// Finds the dash length. Starting 3.5 units ahead at ground height, each try tests a
			// sphere of radius 0.5 for Wall-tagged colliders and shortens the distance by 0.1 on a
			// hit, for at most 35 tries.
			float temp = 3.5f;
			for (int i = 0; i < 35; i++)
			{
				Collider[] hitCollider = Physics.OverlapSphere(new Vector3(p_ctr.tf.position.x, 0f, p_ctr.tf.position.z) + p_ctr.tf.forward * temp, 0.5f);
				bool pswA = false;
				for (int j = 0; j < hitCollider.GetLength(0); j++)
				{
					if (hitCollider[j] != null)
					{
						if (hitCollider[j].CompareTag("Wall"))
						{
							pswA = true;
							// Moving j past the end stops the scan at the first wall found.
							j = hitCollider.GetLength(0);
						}
					}
				}
				if (!pswA)
				{
					// The first clear spot ends the search. For example, walls at 3.5 and 3.4 but
					// none at 3.3 leave temp near 3.3.
					i = 35;
				}
				else
				{
					// If all 35 tries hit walls, temp ends near 0 and the dash gets almost no
					// force.
					temp -= 0.1f;
				}
			}

			float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[3].cValue[level]) * (1f - p_ctr.p_sta.cur_stat(7) * .01f);
			p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + cTime;
			StartCoroutine(p_ctr.p_sta.coolView(3, cTime));
			// The impulse scales with the distance: the full 3.5 gives 3.5 * 3.16 = 11.06.
			photonView.RPC("Sends_2", PhotonTargets.All, tf.position, p_ctr.tf.forward * temp, temp * 3.16f);
		}

	}
	[PunRPC]
	void Sends_2(Vector3 value, Vector3 value2, float value3)
	{
		// The agent is turned off so that the rigidbody, now dynamic and under gravity, carries
		// the dash.
		p_ctr.Navi.enabled = false;
		mg_g.GetInst.cpAudioPlay(p_ctr, 192);
		mg_g.GetInst.cpAudioPlay(p_ctr, 193);
		p_ctr.LooAtPosition(new Vector3((value + value2).x, p_ctr.tf.position.y, (value + value2).z));
		p_ctr.animLock = false;
		p_ctr.rotLock = false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_2");
		p_ctr.anim.SetInteger("state", 12);
		StartCoroutine(animResets_3(p_ctr, 12, 0.35f));

		p_ctr.Navi.enabled = false;
		p_ctr.rigid.isKinematic = false;
		p_ctr.rigid.useGravity = true;
		// Zeroing the velocity first means the impulse alone sets the dash speed.
		p_ctr.rigid.velocity = Vector3.zero;
		// The direction is this client's tf.forward after LooAtPosition, not the sent offset.
		p_ctr.rigid.AddForce(tf.forward * value3, ForceMode.Impulse);

		// Any running ccEnd coroutine is stopped and replaced, so only the newest one stays alive.
		// Its handle is kept in p_cc for the next caller.
		if (p_ctr.p_cc.ccEndCoroutine != null)
		{
			StopCoroutine(p_ctr.p_cc.ccEndCoroutine);
		}
		p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd(1, 0.32f);
		StartCoroutine(p_ctr.p_cc.ccEndCoroutine);

		StartCoroutine(Delays_2());
		psw = true;
	}
	IEnumerator Delays_2()
	{
		yield return new WaitForSeconds(0.7f);
	}
	/// <summary>
	/// Used by the ultimate. After the delay, if the state is unchanged, it unlocks animation and
	/// rotation and switches to run or idle depending on whether the joystick is held. If the state
	/// has already dropped to 0 or 1, it only clears the locks.
	/// </summary>
	public IEnumerator animResets_2(p_ctr value, int state, float time)
	{
		yield return new WaitForSeconds(time);
		if (value.anim.GetInteger("state") == state)
		{
			p_ctr.animLock = false;
			p_ctr.rotLock = false;
			p_ctr.anim.SetTime(0);
			if (value.control && UIJoystick.GetInst().mPressed)
			{
				value.anim.SetInteger("state", 1);
				p_ctr.anim.Play("run");
			}
			else
			{
				value.anim.SetInteger("state", 0);
				p_ctr.anim.Play("idle");
			}
		}
		else if (value.anim.GetInteger("state") == 0 || value.anim.GetInteger("state") == 1)
		{
			p_ctr.animLock = false;
			p_ctr.rotLock = false;
		}
	}

	//-------------------------------------------------------------

	/// <summary>
	/// 궁극기
	/// </summary>
	public void btn_4()
	{
		if (p_ctr.anim.GetInteger("state") == 13)
		{
			return;
		}

		if (p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled))
		{
			return;
		}

		// spValue[3] gives the ultimate's level, with -1 meaning it is not learned.
		int level = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
		if (level >= 0)
		{
			float cTime = mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[4].cValue[level]) * (1f - p_ctr.p_sta.cur_stat(7) * .01f);
			p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + cTime;
			StartCoroutine(p_ctr.p_sta.coolView(4, cTime));

			// value0[level] sets how many follow-up shots creates_3 fires after the opening one.
			StartCoroutine(creates_3(mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[4].value0[level])));
		}

	}
	IEnumerator creates_3(float value)
	{
		// Runs only on the controlling client and sends one Sends_3 per shot. The first call
		// passes true to start the animation.
		float pTemp = 0.3f;
		p_ctr.bulletPosition[1].localPosition = new Vector3(pTemp, 1.82f, 1.4f);
		photonView.RPC("Sends_3", PhotonTargets.All, tf.position, tf.forward, p_ctr.bulletPosition[1].position, Random.Range(1, 999999), true);

		float count = 0f;
		// Follow-ups are spread over 3 s: a value of 6 gives 6 shots 0.5 s apart, 7 in all with
		// the opener. With a value of 0 the interval is infinite, but the loop never runs, so only
		// the opener fires.
		float timeTemp = 3f/value;
		while (count < value)
		{
			yield return new WaitForSeconds(timeTemp);
			// The muzzle alternates between local x 0.3 and -0.3, so the shots come from each side
			// in turn.
			if (pTemp == 0.3f)
			{
				pTemp = -0.3f;
			}
			else
			{
				pTemp = 0.3f;
			}
			p_ctr.bulletPosition[1].localPosition = new Vector3(pTemp, 1.82f, 1.4f);
			photonView.RPC("Sends_3", PhotonTargets.All, tf.position, tf.forward, p_ctr.bulletPosition[1].position, Random.Range(1, 999999),false);
			count++;
		}
	}

	[PunRPC]
	void Sends_3(Vector3 value, Vector3 value2, Vector3 value3, int value4,bool value5)
	{
		// Only the opening call turns the hero, locks animation and rotation, and enters state 13
		// for 3.5 s. Follow-up calls only spawn projectiles.
		if (value5)
		{
			mg_g.GetInst.cpAudioPlay(p_ctr, 196);
			if (p_ctr.Navi.enabled)
			{
				p_ctr.Navi.SetDestination(value);
			}
			p_ctr.LooAtPosition(value + value2);
			p_ctr.animLock = true;
			p_ctr.rotLock = true;
			p_ctr.anim.SetTime(0);
			p_ctr.anim.Play("skill_3");
			p_ctr.anim.SetInteger("state", 13);
			StartCoroutine(animResets_2(p_ctr, 13, 3.5f));
			psw = true;
		}
		StartCoroutine(bulletFunc_s_3(value, value2, value3, value4));
	}
	IEnumerator bulletFunc_s_3(Vector3 value, Vector3 value2, Vector3 value3, int value4)
	{
		// The zero-second wait still defers the spawn to a later frame.
		yield return new WaitForSeconds(0f);
		mg_g.GetInst.cpAudioPlay(p_ctr, 194);
		GameObject temp = mg_g.GetInst.sObjPool[87].poolTemp.NewItem(mg_g.GetInst.sObjList[87]);
		temp.transform.position = value3;
		pb_25_3 scriptTemp = temp.GetComponent<pb_25_3>();
		scriptTemp.UID = value4;
		scriptTemp.owner = p_ctr;
		scriptTemp.owner_p_25 = this;
		scriptTemp.team = p_ctr.team;
		// Unlike the ranged skill, the aim is taken from the muzzle point plus the forward
		// direction.
		Vector3 dirTemp = value3 + value2;
		scriptTemp.tf.LookAt(new Vector3(dirTemp.x, scriptTemp.tf.position.y, dirTemp.z));
		// rList serves Sends_3_off, and bulletList_s_3 serves Sendremove_s_3.
		rList.Add(scriptTemp);
		bulletList_s_3.Add(scriptTemp);
	}
	[PunRPC]
	public void Sends_3_off(int value)
	{
		for (int i = 0; i < rList.Count; i++)
		{
			// Filters the same way as Sends_1_off, using pool slot 87.
			if (rList[i] != null && rList[i].gameObject.GetActive() && rList[i].UID == value)
			{
				StartCoroutine(mg_g.GetInst.poolOff(rList[i].gameObject, 0f, 87));
			}
		}
	}
	[PunRPC]
	void Sends_3_hit(Vector3 value, float value2)
	{
		// Reuses the ranged skill's hit sound and its slot 86 object.
		mg_g.GetInst.cpAudioPlay(p_ctr, 191);
		GameObject temp = mg_g.GetInst.sObjPool[86].poolTemp.NewItem(mg_g.GetInst.sObjList[86]);
		temp.transform.position = value;
		temp.transform.rotation = Quaternion.Euler(0f,value2,0f);
		pb_25_1_1 tempScript = temp.GetComponent<pb_25_1_1>();
		tempScript.owner = p_ctr;
		tempScript.owner_p_25 = this;
		tempScript.team = p_ctr.team;
	}
	[PunRPC]
	void Sendremove_s_3(int uid, int index, Vector3 pos)
	{
		// Removes the same way as Sendremove_a, over the ultimate's list.
		for (int i = 0; i < bulletList_s_3.Count; i++)
		{
			if (bulletList_s_3[i].UID == uid)
			{
				StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_3[i].gameObject, 0f, index));
				bulletList_s_3.RemoveAt(i);
			}
		}
		GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
		temp.transform.position = pos;
		StartCoroutine(mg_g.GetInst.poolOff(temp, 1f, 64));
	}
	public IEnumerator animResets_3(p_ctr value, int state, float time)
	{
		// Works like animReseta: the state is cleared to 0 only if no newer state was set.
		yield return new WaitForSeconds(time);
		if (value.anim.GetInteger("state") == state)
		{
			value.anim.SetInteger("state", 0);
		}
	}

	//-------------------------------------------------------------

	[PunRPC]
	void Sendinfo(Vector3 value)
	{
		// Snaps this copy straight to the sent position.
		tf.position = value;
	}

	//-------------------------------------------------------------

	void searchTargetFunc_near(float value)
	{
		// While stTemp is 0, every search returns at once and leaves target as it was.
		if (mg_g.GetInst.stTemp == 0)
		{
			return;
		}

		// Only the controlling client searches, so other copies never change target here.
		if (p_ctr.control)
		{
			p_ctr p_ctrTemp = null;
			float temp = float.PositiveInfinity;
			RaycastHit hit;

			for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
			{
				// An enemy qualifies when it is non-null, shown with a bodySprite alpha of exactly
				// 1, active, on a real team and not on the caster's team.
				if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && GameObjectExtensions.GetActive(mg_g.GetInst.pList[i].gameObject) && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
				{
					// Distances are measured on the ground plane, with y set to 0.
					Vector3 tValue = new Vector3(tf.position.x, 0, tf.position.z);
					Vector3 tValue2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
					float tempD;
					tempD = Vector3.Distance(tValue, tValue2);
					if (tempD <= value && tempD < temp)
					{
						// The ray runs from the caster toward the candidate, up to the search
						// range. The candidate counts only if the first thing hit is not tagged
						// Wall, and a ray that hits nothing rejects it.
						if (Physics.Raycast(tValue, tValue2 - tValue, out hit, value))
						{
							if (!hit.collider.CompareTag("Wall"))
							{
								temp = tempD;
								p_ctrTemp = mg_g.GetInst.pList[i];
							}
						}
					}
				}
			}
			target = p_ctrTemp;
		}
	}
	void searchTargetFunc_cp_mo(float value)
	{
		if (mg_g.GetInst.stTemp == 0)
		{
			return;
		}

		if (p_ctr.control)
		{
			p_ctr p_ctrTemp = null;
			float temp = float.PositiveInfinity;
			RaycastHit hit;
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
			{
				// The search makes two passes. The nearest visible enemy Cp wins, and only when
				// none qualifies is the nearest Mo taken, under the same checks.
				if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && GameObjectExtensions.GetActive(mg_g.GetInst.pList[i].gameObject) && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
				{
					Vector3 tValue = new Vector3(tf.position.x, 0, tf.position.z);
					Vector3 tValue2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
					float tempD;
					tempD = Vector3.Distance(tValue, tValue2);
					if (tempD <= value && tempD < temp)
					{
						if (Physics.Raycast(tValue, tValue2 - tValue, out hit, value))
						{
							if (!hit.collider.CompareTag("Wall"))
							{
								temp = tempD;
								p_ctrTemp = mg_g.GetInst.pList[i];
							}
						}
					}
				}
			}
			if (p_ctrTemp == null)
			{
				for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
				{
					if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Mo && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && GameObjectExtensions.GetActive(mg_g.GetInst.pList[i].gameObject) && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
					{
						Vector3 tValue = new Vector3(tf.position.x, 0, tf.position.z);
						Vector3 tValue2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
						float tempD;
						tempD = Vector3.Distance(tValue, tValue2);
						if (tempD <= value && tempD < temp)
						{
							if (Physics.Raycast(tValue, tValue2 - tValue, out hit, value))
							{
								if (!hit.collider.CompareTag("Wall"))
								{
									temp = tempD;
									p_ctrTemp = mg_g.GetInst.pList[i];
								}
							}
						}
					}
				}
			}
			target = p_ctrTemp;
		}
	}
	void searchTargetFunc_seq_cp(float value)
	{
		if (mg_g.GetInst.stTemp == 0)
		{
			return;
		}

		if (p_ctr.control)
		{
			p_ctr p_ctrTemp = null;
			float temp = float.PositiveInfinity;
			RaycastHit hit;
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
			{
				if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && GameObjectExtensions.GetActive(mg_g.GetInst.pList[i].gameObject) && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
				{
					Vector3 tValue = new Vector3(tf.position.x, 0, tf.position.z);
					Vector3 tValue2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
					float tempD;
					tempD = Vector3.Distance(tValue, tValue2);
					if (tempD <= value && tempD < temp)
					{
						if (Physics.Raycast(tValue, tValue2 - tValue, out hit, value))
						{
							if (!hit.collider.CompareTag("Wall"))
							{
								temp = tempD;
								p_ctrTemp = mg_g.GetInst.pList[i];
							}
						}
					}
				}
			}
			// The fallback pass covers every type except Cp. temp is still infinite here, because
			// the first pass found nothing.
			if (p_ctrTemp == null)
			{
				for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
				{
					if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType != objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && GameObjectExtensions.GetActive(mg_g.GetInst.pList[i].gameObject) && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
					{
						Vector3 tValue = new Vector3(tf.position.x, 0, tf.position.z);
						Vector3 tValue2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
						float tempD;
						tempD = Vector3.Distance(tValue, tValue2);
						if (tempD <= value && tempD < temp)
						{
							if (Physics.Raycast(tValue, tValue2 - tValue, out hit, value))
							{
								if (!hit.collider.CompareTag("Wall"))
								{
									temp = tempD;
									p_ctrTemp = mg_g.GetInst.pList[i];
								}
							}
						}
					}
				}
			}
			target = p_ctrTemp;
		}
	}
	void searchTargetFuncs_cp(float value)
	{
		if (mg_g.GetInst.stTemp == 0)
		{
			return;
		}

		if (p_ctr.control)
		{
			p_ctr p_ctrTemp = null;
			float temp = float.PositiveInfinity;
			RaycastHit hit;
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
			{
				// Uses the same checks as the other searches, but only Cp objects are considered
				// and there is no fallback.
				if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && GameObjectExtensions.GetActive(mg_g.GetInst.pList[i].gameObject) && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != p_ctr.team)
				{
					Vector3 tValue = new Vector3(tf.position.x, 0, tf.position.z);
					Vector3 tValue2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
					float tempD;
					tempD = Vector3.Distance(tValue, tValue2);
					if (tempD <= value && tempD < temp)
					{
						if (Physics.Raycast(tValue, tValue2 - tValue, out hit, value))
						{
							if (!hit.collider.CompareTag("Wall"))
							{
								temp = tempD;
								p_ctrTemp = mg_g.GetInst.pList[i];
							}
						}
					}
				}
			}
			target = p_ctrTemp;
		}
	}
	void searchTargetFuncs_cp_lowhp(float value, int type)
	{
		if (mg_g.GetInst.stTemp == 0)
		{
			return;
		}

		if (p_ctr.control)
		{
			p_ctr p_ctrTemp = null;
			float temp = float.PositiveInfinity;
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
			{
				// Excludes the caster itself and requires uObjsw. Only the Cp and Mo types count.
				if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i] != p_ctr && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].uObjsw && GameObjectExtensions.GetActive(mg_g.GetInst.pList[i].gameObject))
				{
					if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
					{
						// type 0 accepts any team, 1 only the caster's team, and 2 only other
						// teams.
						if (type == 0 || (type == 1 && mg_g.GetInst.pList[i].team == p_ctr.team) || (type == 2 && mg_g.GetInst.pList[i].team != p_ctr.team))
						{
							Vector3 tValue = new Vector3(tf.position.x, 0, tf.position.z);
							Vector3 tValue2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
							float tempD = Vector3.Distance(tValue, tValue2);
							// Range is checked on the ground plane, but this search casts no wall
							// ray.
							if (tempD <= value)
							{
								// The lowest score wins. The score is cur_stat(0) minus (tValue_0
								// - tValue_0_r): for example, 500 - (100 - 40) = 440.
								float tempC = mg_g.GetInst.pList[i].p_sta.cur_stat(0) - (mg_g.GetInst.pList[i].p_sta.tValue_0 - mg_g.GetInst.pList[i].p_sta.tValue_0_r);
								if (tempC < temp)
								{
									temp = tempC;
									p_ctrTemp = mg_g.GetInst.pList[i];
								}
							}
						}
					}
				}
			}
			target = p_ctrTemp;
		}
	}
}
