/*
 * Drives a networked unit that stays near its starting position (initPos) and chases a target
 * chosen elsewhere. Every 0.2 seconds, a loop on the master client checks that target; while it
 * stays active with a positive first bar, the loop calls func_button(0), which broadcasts
 * SendButtonMove. Each client then finds the target by view ID, uses skill 0's range as the
 * agent's stopping distance and runs buttonMoveFunc, which either chases or, once in range, calls
 * s_a. Sends_a_j_r plays the attack animation on every client, but only the client with control
 * applies damage, 0.3 seconds later. When the target is lost, or the unit strays more than 5.5
 * units from initPos, Senddes sends every client back to initPos.
 */
using UnityEngine;
using System.Collections;

public class j_r : Photon.MonoBehaviour
{
	public p_ctr p_ctr;

	/// <summary>
	/// Start replaces each string field with mg_b.GetInst.e of itself, so later code reads name and
	/// range back through d_str and d_float.
	/// </summary>
	public sInfo[] sList;
	[System.Serializable]
	public class sInfo
	{
		public string name;
		public string time;
		public string range;
		public string cool;
		public System.Collections.Generic.List<GameObject> sObjList = new System.Collections.Generic.List<GameObject>();
	}

	public Pool[] sObjectPool;
	[System.Serializable]
	public class Pool
	{
		public MemoryPool poolTemp = new MemoryPool();
	}

	/// <summary>
	/// Photon time before which the loop sends no new order: it is set 1.7 seconds ahead per order,
	/// or only 0.2 seconds ahead by buttonMoveFunc while chasing within 5.5 units of initPos.
	/// </summary>
	double naTime = 0;

	public sInfo sTemp;
	public string sTempName;
	public int sIndexTemp = 0;
	public GameObject[] sObjList;
	public float[] sDisList;

	public Transform tf;
	public bool debugsw = false;

	void Start()
	{
		tf = transform;

		for (int i = 0; i < sList.GetLength(0); i++)
		{
			sList[i].name = mg_b.GetInst.e(sList[i].name);
			sList[i].time = mg_b.GetInst.e(sList[i].time);
			sList[i].range = mg_b.GetInst.e(sList[i].range);
			sList[i].cool = mg_b.GetInst.e(sList[i].cool);
		}

		// Only skill 0's range is cached, so sList needs at least one entry or this line throws.
		sDisList = new float[1];
		sDisList[0] = mg_b.GetInst.d_float(sList[0].range);

		// Home point: Senddes walks back to it, and buttonMoveFunc steers to it when there is no
		// target.
		p_ctr.initPos = tf.position;
	}

	/// <summary>
	/// Set on the first loop pass during a running game, so the activation block below runs only
	/// while this is false.
	/// </summary>
	public bool setInfo = false;

	public GameObject buffObj;

	#region AI
	private IEnumerator updateCoroutineTemp = null;

	private void OnEnable()
	{
		// Stops the previous loop before starting a new one, so only the newest loop keeps running
		// after re-enabling.
		if (updateCoroutineTemp != null)
		{
			StopCoroutine(updateCoroutineTemp);
		}
		updateCoroutineTemp = updateCoroutine();
		StartCoroutine(updateCoroutineTemp);

		if (PhotonNetwork.room == null)
			return;
		if (mg_g.GetInst.egsw)
			return;
	}

	private IEnumerator updateCoroutine()
	{
		while (true)
		{
			// Each pass waits 0.2 seconds. The branches below add 3 seconds when egsw is set or
			// stTemp is not positive, and 10 seconds outside a room.
			yield return new WaitForSeconds(0.2f);

			if (PhotonNetwork.room != null)
			{
				if (!mg_g.GetInst.egsw && mg_g.GetInst.stTemp > 0)
				{
					if (p_ctr.mg_bar.bar[0].value > 0)
					{
						// Only the master client decides targeting; other clients just act on the
						// RPCs it sends.
						if (PhotonNetwork.isMasterClient && p_ctr.target)
						{
							// A target that is inactive, or whose first bar is at or below zero,
							// is dropped: all clients clear it, walk home and run p_sta's
							// Sendreset.
							if (!p_ctr.target.gameObject.activeSelf || p_ctr.target.mg_bar.bar[0].value <= 0)
							{
								p_ctr.target = null;
								p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All
														, Vector3.zero
														, 0);
								//navimove back initPos
								photonView.RPC("Senddes", PhotonTargets.All, tf.position);
								p_ctr.p_sta.photonView.RPC("Sendreset", PhotonTargets.All);
							}
							else
							{
								if (p_ctr.Navi.enabled)
								{
									// With naTime at, say, 11.7 after an order at 10.0, the next
									// order waits for the first 0.2-second tick after 11.7.
									if (PhotonNetwork.time > naTime)
									{
										naTime = PhotonNetwork.time + 1.7f;
										func_button(0);
									}
								}
							}
						}
					}
					else
					{
						if (buffObj.activeSelf)
							buffObj.SetActive(false);
					}

					// One-time activation: flattens y to 0, refreshes the HP bar, and turns on the
					// sprite, agent, collider, shadow and buff object, starting with no target.
					if (!setInfo)
					{
						setInfo = true;
						p_ctr.uObjsw = true;

						p_ctr.tf.position = new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z);

						p_ctr.p_sta.setHPbar(reason_type.na);

						p_ctr.mg_bar.bodySprite.alpha = 1;
						p_ctr.Navi.enabled = true;
						p_ctr.collTemp.enabled = true;
						p_ctr.shadowObj.SetActive(true);
						StartCoroutine(p_ctr.barFunc());
						p_ctr.target = null;
						p_ctr.moving = false;
						p_ctr.dessw = true;
						buffObj.SetActive(true);
					}
				}
				else
				{
					yield return new WaitForSeconds(3f);
				}
			}
			else
			{
				yield return new WaitForSeconds(10f);
			}
		}
	}

	[PunRPC]
	void Senddes(Vector3 value)
	{
		// Snaps only when this client has drifted more than 3 units from the sender's position;
		// afterwards every client paths to initPos.
		if (Vector3.Distance(tf.position, value) > 3)
		{
			tf.position = value;
		}

		p_ctr.func_move(p_ctr.initPos);
	}
	#endregion

	#region buttonMove
	void buttonMoveFunc()
	{
		if (mg_g.GetInst.stTemp == 0)
			return;

		if (!p_ctr.target)
		{
			p_ctr.anim.SetInteger("state", 0);

			if (p_ctr.Navi.enabled)
			{
				p_ctr.Navi.SetDestination(p_ctr.initPos);
			}
			return;
		}

		float dis = Vector3.Distance(p_ctr.target.transform.position, tf.position);

		// In range: setting the destination to the current position halts the agent before it
		// faces the target.
		if (dis <= p_ctr.Navi.stoppingDistance)
		{
			if (p_ctr.Navi.enabled)
				p_ctr.Navi.SetDestination(tf.position);
			tf.LookAt(p_ctr.target.transform.position);

			// Only the client with control starts the attack, so the hit RPC goes out once.
			if (p_ctr.control)
				func_button_excute(sTemp, p_ctr.target.view.viewID);
		}
		else
		{
			// Repaths only when the target has moved; facing follows the agent's velocity.
			if (p_ctr.Navi.enabled && p_ctr.Navi.destination != p_ctr.target.transform.position)
				p_ctr.Navi.SetDestination(p_ctr.target.transform.position);

			Vector3 temp2 = tf.position + p_ctr.Navi.velocity;
			tf.LookAt(temp2);

			if (p_ctr.control)
			{
				// Beyond 5.5 units from initPos, the chase is abandoned the same way as when the
				// target dies.
				if (Vector3.Distance(tf.position, p_ctr.initPos) > 5.5f)
				{
					p_ctr.target = null;
					p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All
														, Vector3.zero
														, 0);
					//navimove back initPos
					photonView.RPC("Senddes", PhotonTargets.All, tf.position);
					p_ctr.p_sta.photonView.RPC("Sendreset", PhotonTargets.All);

				}
				else
				{
					naTime = PhotonNetwork.time + .2f;
				}
			}
		}
	}

	public void func_button(int index)
	{
		// Callers must have set a target, because its view ID is sent.
		sTemp = sList[index];

		photonView.RPC("SendButtonMove", PhotonTargets.All
											, p_ctr.target.view.viewID
											, index
											, tf.position);
	}

	[PunRPC]
	void SendButtonMove(int value, int sIndex, Vector3 pos, PhotonMessageInfo info)
	{
		if (sIndex < 0 || sIndex >= sList.Length)
			return;

		p_ctr.target = null;
		// Linear scan of pList: the last entry with a matching view ID wins, and the target stays
		// null if none matches.
		for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
		{
			if (mg_g.GetInst.pList[i] != null)
			{
				if (mg_g.GetInst.pList[i].view.viewID == value)
				{
					p_ctr.target = mg_g.GetInst.pList[i];
				}
			}
		}

		sTemp = sList[sIndex];
		p_ctr.moving = false;

		sTempName = mg_b.GetInst.d_str(sList[sIndex].name);
		p_ctr.Navi.stoppingDistance = mg_b.GetInst.d_float(sList[sIndex].range);
		sIndexTemp = sIndex;

		// The agent is off while the transform moves to the sender's position, then resumes from
		// that synced spot.
		p_ctr.Navi.enabled = false;
		tf.position = pos;
		p_ctr.Navi.enabled = true;

		if (p_ctr.target)
		{
			float dis = Vector3.Distance(p_ctr.target.transform.position, tf.position);
			// The run animation is set only while the target is outside stopping distance.
			if (dis > p_ctr.Navi.stoppingDistance)
			{
				p_ctr.anim.SetInteger("state", 1);
			}
		}

		buttonMoveFunc();
	}

	void func_button_excute(sInfo value, int targetId)
	{
		// Fires only when the given skill is the current one, the first bar is positive and the
		// skill is entry 0.
		if (sTemp == value)
		{
			if (p_ctr.mg_bar.bar[0].value > 0)
			{
				if (value == sList[0])
				{
					s_a(targetId);
				}
			}
		}
	}

	void s_a(int value)
	{
		photonView.RPC("Sends_a_j_r"
						, PhotonTargets.All
						, value
						);
	}

	[PunRPC]
	void Sends_a_j_r(int value)
	{
		p_ctr.anim.SetInteger("state", 2);
		StartCoroutine(mg_g.GetInst.animReset(p_ctr, 2, .1f));

		if (p_ctr.control)
		{
			StartCoroutine(Delays_a(value));
		}
	}

	IEnumerator Delays_a(int value)
	{
		// After the delay, the target is looked up again by view ID; a target that is gone, or is
		// this unit, takes no damage.
		yield return new WaitForSeconds(.3f);

		p_ctr temp = mg_g.GetInst.searchTarget(value);
		if (temp != null)
		{
			if (temp != p_ctr)
			{
				float stat = p_ctr.p_sta.cur_stat(2);
				float temp6 = temp.p_sta.cur_stat(4); ;
				float temp7 = temp.p_sta.cur_stat(18);

				// The attack stat is scaled by 100/(stat 4 + 100) and by (100 - stat 18)%; for
				// example, 50, 100 and 20 give 50 × 0.5 × 0.8 = 20.
				float rs = stat * (100 / (temp6 + 100)) * ((100 - temp7) * .01f);

				temp.p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1f);
			}
		}
	}


	#endregion

	#region RPC

	void OnPhotonPlayerConnected()
	{
	}

	[PunRPC]
	void Sendinfo_m_m(Vector3 value)
	{
		tf.position = value;
	}
	#endregion
}
