/*
 * For 0.2 seconds after being enabled, this object keeps a trigger collider open. On the
 * controlling client, each enemy hero or minion it touches (except Tw and Nx types) is added to
 * owner_p_6.rList and gets two debuffs sent to all players. When the window closes, the list is
 * sent as view IDs through Sends_3_1.
 */
using UnityEngine;
using System.Collections;

public class pb_6_3 : MonoBehaviour
{
	public Transform tf;
	public CapsuleCollider collTemp;
	public teamType  team;
	public p_ctr owner;
	public p_6 owner_p_6;

	void OnTriggerEnter(Collider coll)
	{
		// Only the client where owner.control is true records hits and sends RPCs.
		if(owner.control == false || team == teamType.None)
			return;

		if(coll.CompareTag("player") || coll.CompareTag("minion"))
		{
			p_ctr hit = coll.transform.GetComponent<p_ctr>();
			if(hit.team != teamType.None
				&& team != hit.team
					&& hit.objectType != objectType.Tw
						&& hit.objectType != objectType.Nx)
				hitFunc(hit);
		}
	}

	void OnEnable()
	{
		StartCoroutine(delay());
	}

	void OnDisable()
	{
		owner = null;
		owner_p_6 = null;
		collTemp.enabled = false;
	}

	IEnumerator delay()
	{
		collTemp.enabled = true;
		yield return new WaitForSeconds(0.2f);
		collTemp.enabled = false;

		if(owner != null && owner.control == true)
		{
			// View IDs are joined with a trailing slash, so IDs 1001 and 2005 become "1001/2005/".
			string hTemp = string.Empty;
			for(int i = 0 ; i < owner_p_6.rList.Count ; i++)
			{
				hTemp += owner_p_6.rList[i].view.viewID + "/";
			}
			owner_p_6.photonView.RPC("Sends_3_1", PhotonTargets.All, hTemp);
		}
	}

	void hitFunc(p_ctr target)
	{
		owner_p_6.rList.Add(target);

		target.photonView.RPC("Send_dbf", PhotonTargets.All, 4, 4f, 10f, PhotonNetwork.time, 18);
		target.photonView.RPC("Send_dbf", PhotonTargets.All, 5, 4f, 10f, PhotonNetwork.time, 19);
	}
}
