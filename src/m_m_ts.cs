/*
 * Collects nearby units through a trigger collider and, on the master client, picks the closest
 * one with a clear line as p_ctr's target. OnTriggerEnter adds units tagged "ts" that have uObjsw
 * set and a body alpha of exactly 1. After 0.1 seconds, tFunc or tFunc2 picks from that list,
 * broadcasts Sendtarget, clears the list and turns the collider off. When nothing qualifies, dessw
 * is set.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class m_m_ts : MonoBehaviour
{
	public p_ctr p_ctr;
	public CapsuleCollider collTemp;

	/// <summary>
	/// Filled by trigger hits and emptied by tFunc or tFunc2; the same unit can appear more than
	/// once if it enters again.
	/// </summary>
	public List<p_ctr> collObjList = new List<p_ctr>();
	void Awake()
	{
		collTemp = GetComponent<CapsuleCollider>();
	}

	private void OnEnable()
	{

	}

	private void OnTriggerEnter(Collider coll)
	{
		if (PhotonNetwork.isMasterClient)
		{
			if (coll.CompareTag("ts"))
			{
				// Every collider tagged ts must carry an m_m_ts, or this line throws.
				p_ctr temp = coll.GetComponent<m_m_ts>().p_ctr;

				if (temp.uObjsw)
				{
					// Alpha must be exactly 1, so partly faded units are skipped.
					if (temp.mg_bar.bodySprite.alpha == 1)
					{
						collObjList.Add(temp);
					}
				}
			}
		}
	}

	public IEnumerator tFunc()
	{
		// The wait lets trigger contacts collect before the pick.
		yield return new WaitForSeconds(.1f);

		if (PhotonNetwork.isMasterClient)
		{
			if (collObjList.Count > 0)
			{
				p_ctr targetTemp = null;
				float targetDisTemp = float.PositiveInfinity;

				Vector3 pos0 = Vector3.zero;
				Vector3 pos1 = Vector3.zero;

				for (int i = 0; i < collObjList.Count; i++)
				{
					pos0 = new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z);
					pos1 = new Vector3(collObjList[i].transform.position.x, 0, collObjList[i].transform.position.z);
					float targetDis = Vector3.Distance(pos0, pos1);
					RaycastHit hit;

					// The only distance limit is the 8-unit ray: a candidate counts if the ray
					// hits something not tagged Wall, and a ray that hits nothing rejects it.
					if (targetDis < targetDisTemp)
						if (Physics.Raycast(pos0, (pos1 - pos0), out hit, 8)
											&& !hit.collider.CompareTag("Wall"))
						{
							targetDisTemp = targetDis;
							targetTemp = collObjList[i];
						}
				}

				if (targetTemp != null)
				{
					if (p_ctr.target != targetTemp)
					{
						p_ctr.target = targetTemp;

						p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All
														, p_ctr.target.transform.position
														, p_ctr.target.view.viewID
														);
					}
				}
				else if (targetTemp == null)
				{
					p_ctr.target = null;

					p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All
														, Vector3.zero
														, 0
														);
					p_ctr.dessw = true;
				}
				collObjList.Clear();
			}
			else
			{
				// An empty list leaves the target unchanged and only sets dessw.
				p_ctr.dessw = true;
			}
			// Turning the collider off ends collection, so each pick uses only contacts gathered
			// while it was on.
			collTemp.enabled = false;
		}
	}

	public IEnumerator tFunc2()
	{
		yield return new WaitForSeconds(.1f);

		if (PhotonNetwork.isMasterClient)
		{
			if (collObjList.Count > 0)
			{
				p_ctr targetTemp = null;
				float targetDisTemp = float.PositiveInfinity;

				Vector3 pos0 = Vector3.zero;
				Vector3 pos1 = Vector3.zero;
				RaycastHit hit;

				for (int i = 0; i < collObjList.Count; i++)
				{
					// The first pass considers only Mo units.
					if (collObjList[i].objectType == objectType.Mo)
					{
						pos0 = new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z);
						pos1 = new Vector3(collObjList[i].transform.position.x, 0, collObjList[i].transform.position.z);
						float targetDis = Vector3.Distance(pos0, pos1);

						if (targetDis < targetDisTemp)
							if (Physics.Raycast(pos0, (pos1 - pos0), out hit, 8)
											&& !hit.collider.CompareTag("Wall"))
							{
								targetDisTemp = targetDis;
								targetTemp = collObjList[i];
							}
					}
				}

				// Cp units are considered only when no Mo unit passed. targetDisTemp is still
				// infinity then, so the nearest Cp unit wins.
				if (targetTemp == null)
				{
					for (int i = 0; i < collObjList.Count; i++)
					{
						if (collObjList[i].objectType == objectType.Cp)
						{
							pos0 = new Vector3(p_ctr.tf.position.x, 0, p_ctr.tf.position.z);
							pos1 = new Vector3(collObjList[i].transform.position.x, 0, collObjList[i].transform.position.z);
							float targetDis = Vector3.Distance(pos0, pos1);

							if (targetDis < targetDisTemp)
								if (Physics.Raycast(pos0, (pos1 - pos0), out hit, 8)
												&& !hit.collider.CompareTag("Wall"))
								{
									targetDisTemp = targetDis;
									targetTemp = collObjList[i];
								}
						}
					}
				}


				if (targetTemp != null)
				{
					if (p_ctr.target != targetTemp)
					{
						p_ctr.target = targetTemp;

						p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All
														, p_ctr.target.transform.position
														, p_ctr.target.view.viewID
														);
					}
				}
				else if (targetTemp == null)
				{
					p_ctr.target = null;

					p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All
														, Vector3.zero
														, 0
														);
					p_ctr.dessw = true;
				}
				collObjList.Clear();
			}
			else
			{
				p_ctr.dessw = true;
			}
			collTemp.enabled = false;
		}

	}
}
