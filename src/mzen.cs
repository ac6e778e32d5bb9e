/*
 * On the master client, puts units whose uObjsw is false back into play on a timer, and keeps
 * spawned minions moving along their routes. createM calls createMFunc in a loop. Once ten seconds
 * have passed since mg_g.GetInst.stTemp and zNext has passed, createMFunc pairs each zObjInfo slot
 * with one matching objectType.Mo unit from mg_g.GetInst.pList. It broadcasts the pairs as text to
 * Sendzo, which places and resets those units on every client. managerM polls minionList0 and
 * minionList1 and sends waypoint and target RPCs; zNext travels with the RPCs, so every client
 * holds the same schedule.
 */
using UnityEngine;
using System.Collections;
using System.Text.RegularExpressions;
using System.Text;
using System.Collections.Generic;

public class mzen : Photon.MonoBehaviour
{
	[System.Serializable]
	public class zObject
	{
		public string objectIndex = string.Empty;
		public objectType objectType = objectType.Mo;
		public lineType line;
		public teamType team;
	}
	/// <summary>
	/// Spawn slots: slot i names the objectIndex, objectType, line and team that a unit must match,
	/// and its index also picks zPosList[i] as the spawn point.
	/// </summary>
	public zObject[] zObjInfo;

	public Transform[] zPosList;
	/// <summary>
	/// Holds the viewIDs picked in the current round, indexed by slot; it must be at least as long
	/// as zObjInfo, because createMFunc writes zObjOk[i].
	/// </summary>
	public int[] zObjOk;
	/// <summary>
	/// Network time before which no new round starts; the master sets it, and Sendzo and Sendzo2
	/// copy it on every client.
	/// </summary>
	public double zNext;
	public string zGap = string.Empty;

	void Start() 
	{
		// Converted in place once here; OnEnable runs before Start, but createM's first 5-second
		// wait means this has happened before createMFunc reads zGap.
		zGap = mg_b.GetInst.e(zGap);
		for(int i = 0; i < zObjInfo.GetLength(0); i++)
		{
			zObjInfo[i].objectIndex = mg_b.GetInst.e(zObjInfo[i].objectIndex);
		}
	}

	void OnEnable()
	{
		StartCoroutine(createM());
		StartCoroutine(managerM());
	}
//생성
	IEnumerator createM()
	{
		float timeTemp = 5;
		while(true)
		{
			yield return new WaitForSeconds(timeTemp);
			// Each call returns the delay until the next check: 5 seconds when a round is skipped.
			timeTemp = createMFunc();
		}
	}

	float createMFunc()
	{
		float timeTemp = 5;
		if(PhotonNetwork.room == null) return timeTemp;
		if(mg_g.GetInst.egsw) return timeTemp;
		if(!PhotonNetwork.isMasterClient) return timeTemp;
		if(mg_g.GetInst.stTemp == 0) return timeTemp;
		if(PhotonNetwork.time - mg_g.GetInst.stTemp < 10) return timeTemp;
		if(zNext > PhotonNetwork.time) return timeTemp;
		StringBuilder strTemp = new StringBuilder ();
		zNext = PhotonNetwork.time + mg_b.GetInst.d_double(zGap);
		// After a round, the next check comes one second after the gap taken from zGap.
		timeTemp = mg_b.GetInst.d_float(zGap) + 1;
		for(int j = 0; j < zObjOk.GetLength(0); j++)
		{
			// Cleared every round, so only this round's picks exclude a unit.
			zObjOk[j] = 0;
		}
		for(int i = 0; i < zObjInfo.GetLength(0); i++)
		{
			for(int j = 0; j < mg_g.GetInst.pList.Count; j++)
			{
				if(mg_g.GetInst.pList[j] != null && mg_g.GetInst.pList[j].objectType == objectType.Mo && !mg_g.GetInst.pList[j].uObjsw)
				{
					bool okSw = false;
					for(int k = 0; k < zObjOk.GetLength(0); k++)
					{
						// A unit already picked for an earlier slot in this round is not picked
						// again.
						if(mg_g.GetInst.pList[j].view.viewID == zObjOk[k])
						{
							okSw = true;
						}
					}
					if(!okSw && mg_g.GetInst.pList[j].objectIndex.Equals(zObjInfo[i].objectIndex) &&
					   mg_g.GetInst.pList[j].objectType == zObjInfo[i].objectType &&
					   mg_g.GetInst.pList[j].line == zObjInfo[i].line &&
					   mg_g.GetInst.pList[j].team == zObjInfo[i].team)
					{
						int viewID = mg_g.GetInst.pList[j].view.viewID;
						// Builds entries of the form viewID,slot/; e.g. units 1001 and 1002 for
						// slots 0 and 1 give "1001,0/1002,1/".
						strTemp.Append(viewID.ToString());
						strTemp.Append(",");
						strTemp.Append(i.ToString());
						strTemp.Append("/");
						zObjOk[i] = viewID;

						// Ends the inner search, so each slot takes at most one unit.
						j = mg_g.GetInst.pList.Count;
					}
				}
			}
		}
		// Sent even when nothing matched; receivers then only update zNext.
		photonView.RPC("Sendzo",PhotonTargets.All,zNext,strTemp.ToString());
		return timeTemp;
	}

	[PunRPC]
	void Sendzo2(double t, int j, int i)
	{
		zNext = t;
		// Unlike Sendzo, j is a position in pList rather than a viewID; out-of-range values are
		// ignored, but only after zNext has been stored.
		if(j < 0 || j >= mg_g.GetInst.pList.Count || i < 0 || i >= zPosList.Length) return;
		mg_g.GetInst.pList[j].uObjsw = true;
		mg_g.GetInst.pList[j].tf.position = zPosList[i].position;
		mg_g.GetInst.pList[j].p_sta.tValue_0 = 0;
		mg_g.GetInst.pList[j].p_sta.tValue_0_r = 0;
		mg_g.GetInst.pList[j].p_sta.setHPbar(reason_type.na);
		mg_g.GetInst.pList[j].mg_bar.bodySprite.alpha = 1;
		mg_g.GetInst.pList[j].Navi.enabled = true;
		mg_g.GetInst.pList[j].collTemp.enabled = true;
		mg_g.GetInst.pList[j].shadowObj.SetActive(true);
		StartCoroutine(mg_g.GetInst.pList[j].barFunc());
		mg_g.GetInst.pList[j].target = null;
		mg_g.GetInst.pList[j].moving = false;
		mg_g.GetInst.pList[j].dessw = true;
		mg_g.GetInst.pList[j].gameObject.SetActive(true);
		mg_g.GetInst.pList[j].anim.SetInteger("state",0);
		mg_g.GetInst.pList[j].anim.Play("idle");
		// Also moves this unit's minimap icon, using the same 2.75 scale on world x and z as
		// mg_ping's markers.
		for(int k = 0; k < mg_map.GetInst().mompList.GetLength(0); k++)
		{
			if(mg_map.GetInst().mompList[k].target == mg_g.GetInst.pList[j].tf)
			{
				mg_map.GetInst().mompList[k].tf.localPosition = new Vector3(zPosList[i].position.x*2.75f,zPosList[i].position.z*2.75f,0f);
			}
		}
	}

	[PunRPC]
	void Sendzo(double t, string value)
	{
		zNext = t;
		if(value.Length > 0)
		{
			PI pi = mg_g.GetInst.searchPI();
			string[] strCut1 = Regex.Split(value, "/");
			// The trailing "/" leaves an empty last piece, hence Length - 1; pieces that are
			// malformed or name an out-of-range slot are skipped.
			for(int i = 0; i < strCut1.GetLength(0) - 1; i++)
			{
				string[] strCut2 = Regex.Split(strCut1[i], ",");
				int posIndex;
				if(strCut2.Length < 2 || !int.TryParse(strCut2[1], out posIndex) || posIndex < 0 || posIndex >= zPosList.Length) continue;
				for(int j = 0; j < mg_g.GetInst.pList.Count; j++)
				{
					// Compared as text because the viewID arrives inside the string.
					if(mg_g.GetInst.pList[j].view.viewID.ToString().Equals(strCut2[0]))
					{
						// Setting uObjsw makes createMFunc skip this unit in later rounds.
						mg_g.GetInst.pList[j].uObjsw = true;
						mg_g.GetInst.pList[j].tf.position = zPosList[posIndex].position;
						mg_g.GetInst.pList[j].p_sta.tValue_0 = 0;
						mg_g.GetInst.pList[j].p_sta.tValue_0_r = 0;
						mg_g.GetInst.pList[j].mg_bar.bar[0].value = 1;
						mg_g.GetInst.pList[j].mg_bar.bodySprite.alpha = 1;
						mg_g.GetInst.pList[j].Navi.enabled = true;
						mg_g.GetInst.pList[j].collTemp.enabled = true;
						mg_g.GetInst.pList[j].shadowObj.SetActive(true);
						// Sets the health bar colour relative to the local player's team: white
						// for teamType.Mob, green for allies, red otherwise; the colour is left
						// unchanged when searchPI returns null.
						if(pi != null)
						{
							if(mg_g.GetInst.pList[j].team == teamType.Mob)
							{
								mg_g.GetInst.pList[j].mg_bar.barSprite[0].color = Color.white;
							}
							else if(mg_g.GetInst.pList[j].team == pi.team)
							{
								mg_g.GetInst.pList[j].mg_bar.barSprite[0].color = Color.green;
							}
							else if(mg_g.GetInst.pList[j].team != pi.team)
							{
								mg_g.GetInst.pList[j].mg_bar.barSprite[0].color = Color.red;
							}
						}
						mg_g.GetInst.pList[j].target = null;
						mg_g.GetInst.pList[j].moving = false;
						mg_g.GetInst.pList[j].dessw = true;
						mg_g.GetInst.pList[j].momp.sprite.alpha = 1;
						mg_g.GetInst.pList[j].anim.SetInteger("state",0);
						mg_g.GetInst.pList[j].anim.Play("idle");
						mg_g.GetInst.pList[j].momp.sprite.alpha = 1;
					}
				}
			}
		}
	}
//매니저
	IEnumerator managerM()
	{
		while(true)
		{
			// Room, master and egsw checks as in createMFunc, without the ten-second and zNext
			// waits.
			if(PhotonNetwork.room != null && PhotonNetwork.isMasterClient && !mg_g.GetInst.egsw && mg_g.GetInst.stTemp > 0)
			{
				for(int i = 0; i < mg_g.GetInst.minionList0.Count; i++)
				{
					if(mg_g.GetInst.minionList0[i].p_ctr.uObjsw)
					{
						if(mg_g.GetInst.minionList0[i].p_ctr.mg_bar.bar[0].value > 0)
						{
							if(mg_g.GetInst.minionList0[i].p_ctr.target == null)
							{
								// dessw is cleared before sending, so one Senddes goes out per
								// setting of dessw; Sendzo sets it true again.
								if(mg_g.GetInst.minionList0[i].p_ctr.dessw)
								{
									mg_g.GetInst.minionList0[i].p_ctr.dessw = false;
									// Within 3 units of the current waypoint, the index moves on
									// by two, clamped to the last entry; with 5 points, desIndex 2
									// becomes 4 and 4 stays 4. Both branches send the same Senddes
									// and differ only in whether desIndex advanced.
									if(Vector3.Distance(mg_g.GetInst.minionList0[i].tf.position, mg_g.GetInst.minionList0[i].mRootList[mg_g.GetInst.minionList0[i].desIndex]) <= 3)
									{
										mg_g.GetInst.minionList0[i].desIndex += 2;
										if(mg_g.GetInst.minionList0[i].mRootList.GetLength(0) <= mg_g.GetInst.minionList0[i].desIndex)
										{
											mg_g.GetInst.minionList0[i].desIndex = mg_g.GetInst.minionList0[i].mRootList.GetLength(0) - 1;
										}
										mg_g.GetInst.minionList0[i].photonView.RPC("Senddes",PhotonTargets.All,mg_g.GetInst.minionList0[i].tf.position,mg_g.GetInst.minionList0[i].mzenIndex, mg_g.GetInst.minionList0[i].desIndex);
									}
									else
									{
										mg_g.GetInst.minionList0[i].photonView.RPC("Senddes",PhotonTargets.All,mg_g.GetInst.minionList0[i].tf.position, mg_g.GetInst.minionList0[i].mzenIndex, mg_g.GetInst.minionList0[i].desIndex);
									}
								}
							}
							else if(!mg_g.GetInst.minionList0[i].p_ctr.target.gameObject.GetActive() || mg_g.GetInst.minionList0[i].p_ctr.target.mg_bar.bar[0].value <= 0)
							{
								// A target that is inactive or has an empty bar is dropped here
								// and on every client through Sendtarget.
								mg_g.GetInst.minionList0[i].p_ctr.target = null;
								mg_g.GetInst.minionList0[i].p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero,0);
							}
							else if(mg_g.GetInst.minionList0[i].p_ctr.Navi.enabled && PhotonNetwork.time > mg_g.GetInst.minionList0[i].naTime )
							{
								// Throttles func_button(0) to once per 0.9 seconds for
								// minionList0; minionList1 uses 1.2 seconds.
								mg_g.GetInst.minionList0[i].naTime = PhotonNetwork.time + 0.9f;
								mg_g.GetInst.minionList0[i].func_button(0);
							}
						}
						else
						{
							// A minion whose bar is empty has its route index reset to 0.
							mg_g.GetInst.minionList0[i].desIndex = 0;
						}
					}
				}
				// Same logic for minionList1, apart from its 1.2-second throttle.
				for(int i = 0; i < mg_g.GetInst.minionList1.Count; i++)
				{
					if(mg_g.GetInst.minionList1[i].p_ctr.uObjsw)
					{
						if(mg_g.GetInst.minionList1[i].p_ctr.mg_bar.bar[0].value > 0)
						{
							if(mg_g.GetInst.minionList1[i].p_ctr.target == null)
							{
								if(mg_g.GetInst.minionList1[i].p_ctr.dessw)
								{
									mg_g.GetInst.minionList1[i].p_ctr.dessw = false;
									if(Vector3.Distance(mg_g.GetInst.minionList1[i].tf.position, mg_g.GetInst.minionList1[i].mRootList[mg_g.GetInst.minionList1[i].desIndex]) <= 3)
									{
										mg_g.GetInst.minionList1[i].desIndex += 2;
										if(mg_g.GetInst.minionList1[i].mRootList.GetLength(0) <= mg_g.GetInst.minionList1[i].desIndex)
										{
											mg_g.GetInst.minionList1[i].desIndex = mg_g.GetInst.minionList1[i].mRootList.GetLength(0) - 1;
										}
										mg_g.GetInst.minionList1[i].photonView.RPC("Senddes",PhotonTargets.All,mg_g.GetInst.minionList1[i].tf.position,mg_g.GetInst.minionList1[i].mzenIndex, mg_g.GetInst.minionList1[i].desIndex);
									}
									else
									{
										mg_g.GetInst.minionList1[i].photonView.RPC("Senddes",PhotonTargets.All,mg_g.GetInst.minionList1[i].tf.position, mg_g.GetInst.minionList1[i].mzenIndex, mg_g.GetInst.minionList1[i].desIndex);
									}
								}
							}
							else if(!mg_g.GetInst.minionList1[i].p_ctr.target.gameObject.GetActive() || mg_g.GetInst.minionList1[i].p_ctr.target.mg_bar.bar[0].value <= 0)
							{
								mg_g.GetInst.minionList1[i].p_ctr.target = null;
								mg_g.GetInst.minionList1[i].p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, Vector3.zero,0);
							}
							else if(mg_g.GetInst.minionList1[i].p_ctr.Navi.enabled && PhotonNetwork.time > mg_g.GetInst.minionList1[i].naTime )
							{
								mg_g.GetInst.minionList1[i].naTime = PhotonNetwork.time + 1.2f;
								mg_g.GetInst.minionList1[i].func_button(0);
							}
						}
						else
						{
							mg_g.GetInst.minionList1[i].desIndex = 0;
						}
					}
				}
				// Polls every 0.3 seconds while active, and once a second otherwise.
				yield return new WaitForSeconds(0.3f);
			}
			else
			{
				yield return new WaitForSeconds(1);
			}
		}
	}
}
