/*
 * Drives a networked unit that auto-attacks its current target. The master client polls every 0.1
 * s and, while mg_g reports egsw false and stTemp above zero and both this unit and its target
 * have health, requests skill 0 at most once per second of network time. That request is an RPC to
 * all clients, and each client resolves the target by view ID and checks the range. A client whose
 * p_ctr.control is true then broadcasts a projectile spawn, which every client builds from a
 * team-specific pool in mg_g. Start also claims the first free minimap marker in nmpList and tints
 * it by team.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class b_n : Photon.MonoBehaviour
{
	public int mzenIndex = 999;

	public p_ctr p_ctr;
	
	/// <summary>
	/// Skill table: Start replaces each string with its mg_b.GetInst.e result, so later reads go
	/// through d_str or d_float.
	/// </summary>
	public sInfo[] sList;
	
	[System.Serializable]
	public class sInfo
	{
		public string name;
		public string time;
		public string range;
		public string cool;
		
		public GameObject[] sObjList;
	}

	[System.Serializable]
	public class Pool
	{
		public MemoryPool poolTemp = new MemoryPool();
	}
	public Pool[] sObjectPool;
	
	/// <summary>
	/// Every projectile built by Sends_a_b_n is appended here, and nothing in this class removes
	/// entries.
	/// </summary>
	public List<GameObject> sObjTemp_0 = new List<GameObject>();
	
	/// <summary>
	/// Waypoints, indexed by the index2 argument of Senddes.
	/// </summary>
	public Vector3[] mRootList;
	public int desIndex;

	/// <summary>
	/// Network time after which the next auto attack may fire.
	/// </summary>
	public double naTime;
	public double naTemp;
	
	/// <summary>
	/// Set when a skill request arrives and cleared once the target is missing or in range.
	/// </summary>
	public bool buttonMoving = false;
	
	public sInfo sTemp;
	
	public string sTempName;
	
	// 스킬 관련 인덱스 번호
	public int sIndexTemp;
	
	// 스킬 오브젝트 리스트
	public GameObject[] sObjList;
	
	// 트랜스폼
	public Transform tf;

	// 첫 실행
	void Start()
	{
		tf = transform;
		
		for(int i = 0; i < sList.GetLength(0); i++)
		{
			sList[i].name = mg_b.GetInst.e(sList[i].name);
			sList[i].time = mg_b.GetInst.e(sList[i].time);
			sList[i].range = mg_b.GetInst.e(sList[i].range);
			sList[i].cool = mg_b.GetInst.e(sList[i].cool);
		}

		bool swTemp = false;
		// swTemp lets only the first marker with a null target be claimed, and if none is free the
		// unit gets no marker.
		for(int i = 0; i < mg_map.GetInst().nmpList.GetLength(0); i++)
		{
			if(!swTemp && mg_map.GetInst().nmpList[i].target == null)
			{
				swTemp = true;
				mg_map.GetInst().nmpList[i].target = tf;
				if(p_ctr.team == teamType.Blue)
				{
					mg_map.GetInst().nmpList[i].sprite.color = new Color(0f, 0.85f, 1f, 1f);
				}
				else if(p_ctr.team == teamType.Red)
				{
					mg_map.GetInst().nmpList[i].sprite.color = new Color(1f, 0f, 0f, 1f);
				}
				mg_map.GetInst().nmpList[i].gameObject.SetActive(true);
			}
		}
	}
	
	IEnumerator updateCoroutineTemp;
	
	void OnEnable()
	{
		// The earlier enumerator is stopped before a new one starts, so re-enabling does not leave
		// two poll loops running from this method.
		if(updateCoroutineTemp != null)
		{
			StopCoroutine(updateCoroutineTemp);
		}
		updateCoroutineTemp = updateCoroutine();
		StartCoroutine(updateCoroutineTemp);
	}
	
	IEnumerator updateCoroutine()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.1f);
			// Only the master client decides when to attack, and the other clients act on the RPCs
			// it sends.
			if(PhotonNetwork.room != null && PhotonNetwork.isMasterClient)
			{
				if(!mg_g.GetInst.egsw && mg_g.GetInst.stTemp > 0d)
				{
					if(p_ctr.mg_bar.bar[0].value > 0f)
					{
						if(p_ctr.target != null)
						{
							// A target that is inactive or at zero health is dropped, and all
							// clients get Sendtarget with a zero vector and view ID 0.
							if(!p_ctr.target.gameObject.GetActive() || p_ctr.target.mg_bar.bar[0].value <= 0f)
							{
								p_ctr.target = null;
								p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero, 0);
							}
							else
							{
								// Example: at network time 50.3 with naTime 50.0 it fires and sets
								// naTime to 51.3, so the next fire needs a time above 51.3.
								if(PhotonNetwork.time > naTime)
								{
									naTime = PhotonNetwork.time + 1d;
									func_button(0);
								}
							}
						}
					}
				}
			}
		}
	}
	
	IEnumerator searchTarget()
	{
		while(true)
		{
			yield return new WaitForSeconds(1f);
			searchTargetFunc();
		}
	}
	
	/// <summary>
	/// On the master, picks the nearest non-Mob enemy whose object and health bar are active,
	/// within 7.1 units on the flat XZ plane and with a clear ray, and sends Sendtarget only when
	/// the choice changes.
	/// </summary>
	void searchTargetFunc()
	{
		if(PhotonNetwork.isMasterClient)
		{
			p_ctr p_ctrTemp = null;
			float distTemp = float.PositiveInfinity;
			
			Vector3 myPos = new Vector3(tf.position.x, 0f, tf.position.z);
			Vector3 partnerPos;
			RaycastHit hit;
			float dist;
			for(int i = 0; i < mg_g.GetInst.pList.Count; i++)
			{
				if(mg_g.GetInst.pList[i] != null)
				{
					if(mg_g.GetInst.pList[i].mg_bar.gameObject.GetActive() && mg_g.GetInst.pList[i].gameObject.GetActive())
					{
						if(mg_g.GetInst.pList[i].team != teamType.Mob)
						{
							if(mg_g.GetInst.pList[i].team != p_ctr.team)
							{
								partnerPos = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0f, mg_g.GetInst.pList[i].transform.position.z);
								dist = Vector3.Distance(myPos, partnerPos);
								if(dist <= 7.1f)
								{
									if(dist < distTemp)
									{
										// The ray starts at height zero, so a candidate counts
										// only if the ray hits some collider and the first hit is
										// not tagged Wall.
										if(Physics.Raycast(myPos, partnerPos - myPos, out hit, 7.1f))
										{
											if(!hit.collider.CompareTag("Wall"))
											{
												distTemp = dist;
												p_ctrTemp = mg_g.GetInst.pList[i];
											}
										}
									}
								}
							}
						}
					}
				}
			}
			
			if(p_ctrTemp != null)
			{
				if(p_ctr.target != p_ctrTemp)
				{
					p_ctr.target = p_ctrTemp;
					p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, p_ctr.target.transform.position, p_ctrTemp.view.viewID);
				}
			}
		}
	}
	
	/// <summary>
	/// Looks up a player by view ID and hits it with this unit's stat 2, skipping
	/// mg_g.GetInst.p_ctr.
	/// </summary>
	public void na(int value)
	{
		p_ctr tmp = mg_g.GetInst.searchTarget(value);
		
		if(tmp != null)
		{
			if(tmp != mg_g.GetInst.p_ctr)
			{
				tmp.p_sta.func_Hit(p_ctr.p_sta.cur_stat(2), p_ctr.view.viewID, -1, reason_type.na, true, 1f);
			}
		}
	}
	
	[PunRPC]
	void Senddes(Vector3 value, int index, int index2)
	{
		desIndex = index2;
		// Snaps to the sent position only when it is more than 3 units off, then walks to the
		// waypoint chosen by index2.
		if(Vector3.Distance(tf.position, value) > 3f)
		{
			tf.position = value;
		}
		p_ctr.func_move(mRootList[desIndex]);
	}
	
	public void func_button(int index)
	{
		sTemp = sList[index];
		// p_ctr.target must be set, because its view ID goes into the RPC.
		photonView.RPC("SendButtonMove", PhotonTargets.All, p_ctr.target.view.viewID, index, tf.position);
	}
	
	[PunRPC]
	void SendButtonMove(int value, int sIndex, Vector3 pos, PhotonMessageInfo info)
	{
		// Skill indices arriving from the network outside sList are ignored.
		if(sIndex < 0 || sIndex >= sList.Length)
		{
			return;
		}
		p_ctr.target = null;
		// Each client resolves the target from the view ID, and if nothing matches the target
		// stays null and buttonMoveFunc stops.
		for(int i = 0; i < mg_g.GetInst.pList.Count; i++)
		{
			if(mg_g.GetInst.pList[i] != null)
			{
				if(mg_g.GetInst.pList[i].view.viewID == value)
				{
					p_ctr.target = mg_g.GetInst.pList[i];
				}
			}
		}

		sTemp = sList[sIndex];
		p_ctr.moving = false;
		buttonMoving = true;
		
		sTempName = mg_b.GetInst.d_str(sList[sIndex].name);

		sIndexTemp = sIndex;
		
		buttonMoveFunc();
	}
	
	IEnumerator buttonMove()
	{
		while(true)
		{
			yield return new WaitForSeconds(0.2f);
			if(buttonMoving)
			{
				buttonMoveFunc();
			}
		}
	}
	
	void buttonMoveFunc()
	{
		if(p_ctr.target == null)
		{
			buttonMoving = false;
			return;
		}
		
		float distTemp = Vector3.Distance(p_ctr.target.transform.position, tf.position);
		
		// The range is read from the first skill entry.
		if(distTemp <= mg_b.GetInst.d_float(sList[0].range))
		{
			buttonMoving = false;
			
			// Only clients where p_ctr.control is true go on to fire.
			if(p_ctr.control)
			{
				func_button_excute(sTemp, p_ctr.target.view.viewID);
			}
		}
		else
		{
			if(p_ctr.control)
			{
				// Sends the same zero-vector Sendtarget call that is used to drop a target.
				p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero, 0);
			}
		}
	}
	
	void func_button_excute(sInfo value, int targetId)
	{
		// Each check is repeated at fire time: the pending skill must still be this one, the unit
		// must be alive and the target must be in range, and only sList[0] has an effect.
		if(sTemp == value)
		{
			if(p_ctr.mg_bar.bar[0].value > 0f)
			{
				if(Vector3.Distance(p_ctr.target.transform.position, tf.position) <= mg_b.GetInst.d_float(value.range))
				{
					if(value == sList[0])
					{
						s_a(targetId);
					}
				}
			}
		}
	}

	void s_a(int value)
	{
		// The uid is picked once here, so all clients share it; Random.Range with ints excludes
		// the maximum, giving 100000 to 999998.
		photonView.RPC("Sends_a_b_n", PhotonTargets.All, Random.Range(100000, 999999), value);
	}
	
	[PunRPC]
	void Sends_a_b_n(int uid, int targetId)
	{
		GameObject tmp = null;
		int i = 999;
		
		if(p_ctr.team == teamType.Blue)
		{
			// Blue uses slot 2 of mg_g's pools and prefabs, and Red uses slot 3.
			i = 2;
		}
		else if(p_ctr.team == teamType.Red)
		{
			i = 3;
		}

		tmp = mg_g.GetInst.sObjPool[i].poolTemp.NewItem(mg_g.GetInst.sObjList[i]);
		tmp.transform.position = p_ctr.bulletPosition[0].position;
		
		b_nb_0 tmp2 = tmp.GetComponent<b_nb_0>();
		tmp2.uid = uid;
		tmp2.owner = this;
		// The target is resolved again on each client from targetId.
		tmp2.target = mg_g.GetInst.searchTarget(targetId);
		tmp2.poolIndex = i;
		
		sObjTemp_0.Add(tmp);
	}

	
	[PunRPC]
	void Sendpos_b_n(Vector3 pos)
	{
		p_ctr.Navi.enabled = false;
		tf.position = pos;
		p_ctr.Navi.enabled = true;
	}
	
	/// <summary>
	/// Does the same Navi-guarded teleport as Sendpos_b_n, but after a 2 s wait.
	/// </summary>
	IEnumerator posDelay(Vector3 pos)
	{
		yield return new WaitForSeconds(2f);
		p_ctr.Navi.enabled = false;
		tf.position = pos;
		p_ctr.Navi.enabled = true;
	}

	
}
