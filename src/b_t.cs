/*
 * Runs the same auto-attack flow as b_n, but with a 1.3 s cadence, pool slots 4 and 5, and b_tb_0
 * projectiles. The skill RPC carries only the skill index, so each client acts on its own current
 * p_ctr.target. Update shows targetLine toward the target's first hit point while the target is
 * within 6.1 units on the XZ plane, coloured white for the local player's team and red otherwise.
 * When the target leaves that range, the target is dropped. Start claims the first free marker in
 * tmpList.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class b_t : Photon.MonoBehaviour
{
	public int mzenIndex = 999;

	public p_ctr p_ctr;
	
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
	
	public List<GameObject> sObjTemp_0 = new List<GameObject>();
	
	public Vector3[] mRootList;
	public int desIndex;

	public double naTime;
	public double naTemp;
	
	public bool buttonMoving = false;
	
	public sInfo sTemp;
	
	public string sTempName;
	
	// 스킬 관련 인덱스 번호
	public int sIndexTemp;
	
	// 스킬 오브젝트 리스트
	public GameObject[] sObjList;
	
	// 트랜스폼
	public Transform tf;

	/// <summary>
	/// Both ends start at the first bullet point with the line hidden, and Update moves only end 1.
	/// </summary>
	public LineRenderer targetLine;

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

		targetLine.SetPosition(0, p_ctr.bulletPosition[0].position);
		targetLine.SetPosition(1, p_ctr.bulletPosition[0].position);
		targetLine.enabled = false;
		bool swTemp = false;
		// Uses the same claim of the first free marker as b_n, but in tmpList.
		for(int i = 0; i < mg_map.GetInst().tmpList.GetLength(0); i++)
		{
			if(!swTemp && mg_map.GetInst().tmpList[i].target == null)
			{
				swTemp = true;
				mg_map.GetInst().tmpList[i].target = tf;
				if(p_ctr.team == teamType.Blue)
				{
					mg_map.GetInst().tmpList[i].sprite.color = new Color(0f, 0.85f, 1f, 1f);
				}
				else if(p_ctr.team == teamType.Red)
				{
					mg_map.GetInst().tmpList[i].sprite.color = new Color(1f, 0f, 0f, 1f);
				}
				mg_map.GetInst().tmpList[i].gameObject.SetActive(true);
			}
		}
	}
	
	IEnumerator updateCoroutineTemp;
	
	void OnEnable()
	{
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
			if(PhotonNetwork.room != null && PhotonNetwork.isMasterClient)
			{
				if(!mg_g.GetInst.egsw && mg_g.GetInst.stTemp > 0d)
				{
					if(p_ctr.mg_bar.bar[0].value > 0f)
					{
						if(p_ctr.target != null)
						{
							if(!p_ctr.target.gameObject.GetActive() || p_ctr.target.mg_bar.bar[0].value <= 0f)
							{
								p_ctr.target = null;
								p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero, 0);
							}
							else
							{
								if(PhotonNetwork.time > naTime)
								{
									// Example: firing at 20.0 allows the next fire after about
									// 21.3.
									naTime = PhotonNetwork.time + 1.3f;
									func_button(0);
								}
							}
						}
					}
				}
			}
		}
	}

	void Update()
	{
		if(PhotonNetwork.room != null && mg_g.GetInst.p_ctr != null)
		{
			if(p_ctr.target != null)
			{
				// The distance is measured on the XZ plane, so height does not count; 6.1 is
				// shorter than b_n's 7.1 search radius.
				if(Vector3.Distance(new Vector3(tf.position.x, 0f, tf.position.z), new Vector3(p_ctr.target.tf.position.x, 0f, p_ctr.target.tf.position.z)) <= 6.1f)
				{
					// The colour is chosen only when the line turns on, so it keeps that colour
					// while it stays shown.
					if(!targetLine.enabled)
					{
						if(p_ctr.team == mg_g.GetInst.p_ctr.team)
						{
							targetLine.material.color = Color.white;
						}
						else
						{
							targetLine.material.color = Color.red;
						}
						targetLine.enabled = true;
					}
					targetLine.SetPosition(1, p_ctr.target.hitPosition[0].position);
				}
				else
				{
					if(targetLine.enabled)
					{
						// Only the master clears the target over the network, and other clients
						// just hide the line.
						if(PhotonNetwork.isMasterClient)
						{
							p_ctr.target = null;
							p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero, 0);
						}
						targetLine.enabled = false;
					}
				}
			}
			else
			{
				// This branch sends Sendtarget from whichever client runs it, not only the master.
				if(targetLine.enabled)
				{
					p_ctr.target = null;
					p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero, 0);
					targetLine.enabled = false;
				}
			}
		}
	}
	
	[PunRPC]
	void Senddes(Vector3 value, int index, int index2)
	{
		desIndex = index2;
		if(Vector3.Distance(tf.position, value) > 3f)
		{
			tf.position = value;
		}
		p_ctr.func_move(mRootList[desIndex]);
	}
	
	public void func_button(int index)
	{
		sTemp = sList[index];
		// Unlike b_n, no target ID or position is sent.
		photonView.RPC("SendButtonMove", PhotonTargets.All, index);
	}
	
	[PunRPC]
	void SendButtonMove(int sIndex, PhotonMessageInfo info)
	{
		if(sIndex < 0 || sIndex >= sList.Length)
		{
			return;
		}
		sTemp = sList[sIndex];
		p_ctr.moving = false;
		buttonMoving = true;
		
		sTempName = mg_b.GetInst.d_str(sList[sIndex].name);

		sIndexTemp = sIndex;
		
		buttonMoveFunc();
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
			
			if(p_ctr.control)
			{
				func_button_excute(sTemp, p_ctr.target.view.viewID);
			}
		}
		else
		{
			if(p_ctr.control)
			{
				p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero, 0);
			}
		}
	}
	
	void func_button_excute(sInfo value, int targetId)
	{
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
		// The shared uid falls between 100000 and 999998.
		photonView.RPC("Sends_a_b_t", PhotonTargets.All, Random.Range(100000, 999999), value);
	}
	
	[PunRPC]
	void Sends_a_b_t(int uid, int targetId, PhotonMessageInfo info)
	{
		GameObject tmp = null;
		int i = 999;
		
		if(p_ctr.team == teamType.Blue)
		{
			// Blue uses slot 4 of mg_g's pools and prefabs, and Red uses slot 5.
			i = 4;
		}
		else if(p_ctr.team == teamType.Red)
		{
			i = 5;
		}

		tmp = mg_g.GetInst.sObjPool[i].poolTemp.NewItem(mg_g.GetInst.sObjList[i]);
		tmp.transform.position = p_ctr.bulletPosition[0].position;
		
		b_tb_0 tmp2 = tmp.GetComponent<b_tb_0>();
		tmp2.uid = uid;
		tmp2.owner = this;
		tmp2.target = mg_g.GetInst.searchTarget(targetId);
		tmp2.poolIndex = i;
		
		sObjTemp_0.Add(tmp);
	}
	
}
