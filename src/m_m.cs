/*
 * Drives a networked minion that walks a waypoint route, switches to the nearest visible enemy and
 * attacks it at a rate set by a stat. Start claims the first free mompList slot, colors it by team
 * and adds the minion to minionList0. The master client's loop either sends the current waypoint
 * through Senddes, advancing two entries when within 3 units, or, with a live target, calls
 * func_button(0). SendButtonMove then runs buttonMoveFunc on every client, which chases or, once
 * in range, calls s_a. Only the client with control applies the delayed damage in Delays_a.
 */
using UnityEngine;
using System.Collections;

public class m_m : Photon.MonoBehaviour
{
	public p_ctr p_ctr;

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
	/// Route waypoints. desIndex points into this array, and every RPC carrying a waypoint index
	/// outside it is rejected.
	/// </summary>
	public Vector3[] mRootList;
	public int desIndex = 0;

	public int mzenIndex = 999;

	/// <summary>
	/// Photon time of the next allowed attack order, spaced 1 / cur_stat(8) seconds apart.
	/// </summary>
	public double naTime = 0;
	public bool buttonMoving = false;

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

		sDisList = new float[1];
		sDisList[0] = mg_b.GetInst.d_float(sList[0].range);

		bool termSw = false;
		// Claims the first slot whose target is null. Setting i to the length ends the loop, so at
		// most one slot is taken, and none if all are full.
		for (int i = 0; i < mg_map.GetInst().mompList.GetLength(0); i++)
		{
			if (!termSw)
			{
				if (mg_map.GetInst().mompList[i].target == null)
				{
					termSw = true;
					mg_map.GetInst().mompList[i].target = tf;

					// Blue gets light blue and Red gets red; any other team keeps the slot's
					// existing color.
					if (p_ctr.team == teamType.Blue)
					{
						mg_map.GetInst().mompList[i].sprite.color = new Color(0, 0.85f, 1, 1);
					}
					else if (p_ctr.team == teamType.Red)
					{
						mg_map.GetInst().mompList[i].sprite.color = new Color(1, 0, 0, 1);
					}

					mg_map.GetInst().mompList[i].gameObject.SetActive(true);
					mg_map.GetInst().mompList[i].sprite.alpha = 1;
					mg_map.GetInst().mompList[i].p_ctr = p_ctr;
					p_ctr.momp = mg_map.GetInst().mompList[i];

					i = mg_map.GetInst().mompList.GetLength(0);
				}
			}

		}
		// Registered in minionList0 even when no slot was free.
		mg_g.GetInst.minionList0.Add(this);
	}

	#region AI
	private IEnumerator updateCoroutineTemp = null;

	private void OnEnable()
	{
		if (updateCoroutineTemp != null)
		{
			StopCoroutine(updateCoroutineTemp);
		}
		updateCoroutineTemp = updateCoroutine();

		// Outside a room or with egsw set, the collider and movement state keep their old values.
		// Otherwise they reset to the route start with no target, and dessw is set so the loop
		// reissues the route.
		if (PhotonNetwork.room == null)
			return;
		if (mg_g.GetInst.egsw)
			return;

		p_ctr.collTemp.enabled = true;

		desIndex = 0;
		p_ctr.target = null;
		buttonMoving = false;
		p_ctr.moving = false;
		p_ctr.dessw = true;
	}

	private IEnumerator updateCoroutine()
	{
		while (true)
		{
			yield return new WaitForSeconds(0.2f);

			if (PhotonNetwork.room != null)
			{
				if (PhotonNetwork.isMasterClient && !mg_g.GetInst.egsw)
				{
					if (mg_g.GetInst.stTemp > 0)
					{
						if (p_ctr.mg_bar.bar[0].value > 0)
						{
							if (!p_ctr.target)
							{
								// Clearing dessw means the route order goes out once, until
								// something sets it again.
								if (p_ctr.dessw)
								{
									p_ctr.dessw = false;
									//navimove to root
									if (Vector3.Distance(tf.position, mRootList[desIndex]) <= 3)
									{
										desIndex += 2;
										if (mRootList.GetLength(0) <= desIndex)
										{
											desIndex = mRootList.GetLength(0) - 1;
										}
										photonView.RPC("Senddes", PhotonTargets.All, tf.position, mzenIndex, desIndex);
									}
									else
									{
										photonView.RPC("Senddes", PhotonTargets.All, tf.position, mzenIndex, desIndex);
									}
								}

							}
							else
							{
								// Inactive or zero-bar targets are cleared on all clients by
								// sending a zero vector and view ID 0.
								if (!p_ctr.target.gameObject.activeSelf || p_ctr.target.mg_bar.bar[0].value <= 0)
								{
									p_ctr.target = null;
									p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All
														, Vector3.zero
														, 0);
								}
								else
								{
									if (p_ctr.Navi.enabled)
									{
										if (PhotonNetwork.time > naTime)
										{
											// The interval is 1 / stat 8, so a value of 2 gives
											// 0.5 seconds. A value of 0 gives an infinite
											// interval, so no further order is sent.
											naTime = PhotonNetwork.time + (1 / p_ctr.p_sta.cur_stat(8));
											p_ctr.targetPointObjTemp = p_ctr.target.transform;
											p_ctr.targetPointObj.gameObject.SetActive(true);
											func_button(0);
										}
									}
								}
							}
						}
						else
						{
							// While the first bar is zero or below, the route restarts from the
							// first waypoint.
							desIndex = 0;
						}
					}
					else
					{
						yield return new WaitForSeconds(3f);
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


	private IEnumerator searchTarget()
	{
		while (true)
		{
			yield return new WaitForSeconds(1.0f);

			searchTargetFunc();
		}
	}
	/// <summary>
	/// Master-only nearest-enemy pick. Candidates must be non-null, active, with an active bar, and
	/// on a team other than None and this unit's. They must also be within 8 flattened units, with
	/// the ray toward them hitting, within 8 units, something not tagged Wall. Finding nothing
	/// keeps the current target.
	/// </summary>
	void searchTargetFunc()
	{
		if (mg_g.GetInst.stTemp == 0)
			return;

		if (PhotonNetwork.isMasterClient)
		{
			p_ctr target0 = null;
			float targetDisTemp = float.PositiveInfinity;
			RaycastHit hit;

			for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
			{
				if (mg_g.GetInst.pList[i] != null
					&& mg_g.GetInst.pList[i].mg_bar.gameObject.activeSelf
					&& mg_g.GetInst.pList[i].gameObject.activeSelf
					&& mg_g.GetInst.pList[i].team != teamType.None
					&& mg_g.GetInst.pList[i].team != p_ctr.team)
				{
					// y is zeroed, so height differences don't count and the ray runs along y = 0.
					Vector3 pos1 = new Vector3(tf.position.x, 0, tf.position.z);
					Vector3 pos2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

					float targetDis = Vector3.Distance(pos1, pos2);
					if (targetDis <= 8)
						if (targetDis < targetDisTemp)
							if (Physics.Raycast(pos1, (pos2 - pos1), out hit, 8)
								&& !hit.collider.CompareTag("Wall"))
							{
								targetDisTemp = targetDis;
								target0 = mg_g.GetInst.pList[i];
							}
				}
			}

			if (target0 != null)
			{
				// The target RPC is sent only when the pick changes.
				if (p_ctr.target != target0)
				{
					p_ctr.target = target0;

					p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All
														, p_ctr.target.transform.position
														, target0.view.viewID
														);
				}
			}
		}
	}


	[PunRPC]
	void Senddes(Vector3 value, int index, int index2)
	{
		// An out-of-range waypoint index is ignored entirely, including the position sync.
		if (index2 < 0 || index2 >= mRootList.Length)
			return;

		desIndex = index2;
		if (tf != null)
			if (Vector3.Distance(tf.position, value) > 3)
			{
				tf.position = value;
			}
		p_ctr.func_move(mRootList[desIndex]);

	}
	#endregion

	#region buttonMove
	void buttonMoveFunc()
	{
		if (mg_g.GetInst.stTemp == 0)
			return;

		// Without a target, the minion stops in place rather than resuming the route.
		if (!p_ctr.target)
		{
			buttonMoving = false;
			p_ctr.anim.SetInteger("state", 0);

			if (p_ctr.Navi.enabled)
				p_ctr.Navi.SetDestination(tf.position);
			return;
		}

		float dis = Vector3.Distance(p_ctr.target.transform.position, tf.position);

		float tempDis = 0f;
		if (p_ctr.target != null)
		{
			// Nx and Tw targets get one extra unit of reach; for example, a range of 2 attacks
			// them from 3 units.
			if (p_ctr.target.objectType == objectType.Nx || p_ctr.target.objectType == objectType.Tw)
			{
				tempDis = 1f;
			}
		}

		if (dis <= p_ctr.Navi.stoppingDistance + tempDis)
		{
			buttonMoving = false;
			// Halts the agent by targeting its own position.
			if (p_ctr.Navi.enabled)
				p_ctr.Navi.SetDestination(tf.position);
			tf.LookAt(p_ctr.target.transform.position);

			if (p_ctr.control)
				func_button_excute(sTemp, p_ctr.target.view.viewID);
		}
		else
		{
			if (p_ctr.Navi.enabled && p_ctr.Navi.destination != p_ctr.target.transform.position)
				p_ctr.Navi.SetDestination(p_ctr.target.transform.position);

			Vector3 temp2 = tf.position + p_ctr.Navi.velocity;
			tf.LookAt(temp2);

			// While chasing, the client with control broadcasts Sendtarget with a zero vector and
			// view ID 0 on every call.
			if (p_ctr.control)
			{
				p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All
														, Vector3.zero
														, 0);
			}

			// The run animation is set only while the first bar is positive.
			if (p_ctr.mg_bar.bar[0].value > 0)
			{
				p_ctr.anim.SetInteger("state", 1);
			}
		}
	}

	public void func_button(int index)
	{
		sTemp = sList[index];

		photonView.RPC("SendButtonMove", PhotonTargets.All
											, index
											, tf.position
											, mzenIndex
											, desIndex);
	}

	[PunRPC]
	void SendButtonMove(int sIndex, Vector3 pos, int index, int index2, PhotonMessageInfo info)
	{
		// Both indexes are checked before any state changes.
		if (sIndex < 0 || sIndex >= sList.Length)
			return;
		if (index2 < 0 || index2 >= mRootList.Length)
			return;

		desIndex = index2;
		sTemp = sList[sIndex];
		p_ctr.moving = false;
		buttonMoving = true;

		sTempName = mg_b.GetInst.d_str(sList[sIndex].name);
		p_ctr.Navi.stoppingDistance = mg_b.GetInst.d_float(sList[sIndex].range);
		sIndexTemp = sIndex;

		// Snaps to the sender's position only on drift above 2 units; the agent stays enabled
		// throughout.
		if (Vector3.Distance(tf.position, pos) > 2)
		{
			tf.position = pos;
		}

		buttonMoveFunc();
	}

	private IEnumerator posSync()
	{
		bool roop = true;
		while (roop)
		{
			yield return new WaitForSeconds(0.1f);
		}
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
		photonView.RPC("Sends_a_m_m"
						, PhotonTargets.All
						, value
						);
	}

	[PunRPC]
	void Sends_a_m_m(int value)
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
		// After 0.3 seconds, the target is looked up again by view ID and skipped if gone or self.
		yield return new WaitForSeconds(.3f);

		p_ctr temp = mg_g.GetInst.searchTarget(value);
		if (temp != null)
		{
			if (temp != p_ctr)
			{
				float stat = p_ctr.p_sta.cur_stat(2);
				float temp6 = temp.p_sta.cur_stat(4);
				float temp7 = temp.p_sta.cur_stat(18);

				// Damage formula: stats 50, 100 and 20 give 50 × 0.5 × 0.8 = 20.
				float rs = stat * (100 / (temp6 + 100)) * ((100 - temp7) * .01f);

				temp.p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1f);
			}
		}
	}
	#endregion
}
