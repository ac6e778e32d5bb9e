/*
 * Lets a player place pings that only their own team sees. pingBtn spends one charge and
 * broadcasts SendPing to all clients. Each client whose local player is on the sender's team then
 * spawns a pooled world effect and a minimap marker, and both go back to their pools after four
 * seconds. enCountUpdate resets the charges to eight every 40 seconds. pingFunc places this object
 * over pingObj by carrying its viewport point from the first camera to the second.
 */
using UnityEngine;
using System.Collections;

public class mg_ping : Photon.MonoBehaviour {
	[System.Serializable]
	public class Pool
	{
		public MemoryPool poolTemp = new MemoryPool();
	}

	public Camera[] cmrList;
	public static mg_ping GetInst = null;
	public GameObject pingUIObj;
	public Transform pingObj;
	public TweenPosition[] TP;
	public BoxCollider[] collList;
	/// <summary>
	/// Pool i holds copies of viewPing[i]; SendPing uses slot index for the world effect and slot
	/// index+4 for its minimap marker.
	/// </summary>
	public Pool[] pObjectPool;
	public GameObject[] viewPing;
	public GameObject mapPing;
	public Transform mapPingRoot;

	private int enCount;
	
	void Awake()
	{
		GetInst = this;
	}
	void Start() 
	{
		pingUIObj.SetActive(false);
		for(int i = 0; i < TP.GetLength(0); i++)
		{
			TP[i].transform.localPosition = Vector3.zero;
			collList[i].enabled = false;
		}
		pingObj.parent = null;
		enCount = 6;
		// The coroutine sets enCount to 8 before its first wait, so the 6 set above is replaced at
		// once.
		StartCoroutine(enCountUpdate());
	}

	void pingOff()
	{
		pingUIObj.SetActive(false);
		for(int i = 0; i < TP.GetLength(0); i++)
		{
			TP[i].transform.localPosition = Vector3.zero;
			collList[i].enabled = false;
		}
	}

	public void pingFunc()
	{
		Vector3 screenPos = cmrList[0].WorldToViewportPoint(pingObj.position);
		bool onScreen = screenPos.x > 0f && screenPos.x < 1f && screenPos.y > 0f && screenPos.y < 1f;
		if(onScreen)
		{
			transform.position = cmrList[1].ViewportToWorldPoint(screenPos);
			screenPos = transform.localPosition;
			// Snaps to whole local units, e.g. (12.7, -3.2, 5) becomes (12, -4, 0).
			screenPos.x =  Mathf.FloorToInt(screenPos.x);
			screenPos.y = Mathf.FloorToInt(screenPos.y);
			screenPos.z = 0;
			transform.localPosition = screenPos;
		}
	}

	public void enableBtn(BoxCollider coll)
	{
		coll.enabled = true;
	}

	public void pingBtn(string index)
	{
		if(mg_g.GetInst.p_ctr == null) return;
		if(enCount > 0)
		{
			enCount--;
			Vector3 pos = cmr_ctr.GetInst.tf.position;
			pos.y = 0.01f;
			photonView.RPC("SendPing",PhotonTargets.All, pos,System.Convert.ToInt32(index),(int)mg_g.GetInst.p_ctr.team);
			pingOff();
		}
		else
		{
			mg_msg.GetInst.setMsg_0("너무 많은 신호를 사용하였습니다. 잠시후 이용해 주세요.");
		}
	}

	IEnumerator enCountUpdate()
	{
		while(true)
		{
			// This is a reset, not an increment, so unused charges never build up past 8.
			enCount = 8;
			yield return new WaitForSeconds(40);
		}
	}

	[PunRPC]
	void SendPing(Vector3 pos, int index, int team)
	{
		// Every client gets the RPC, but only the sender's teammates draw the ping.
		if(mg_g.GetInst.p_ctr == null || team != (int)mg_g.GetInst.p_ctr.team)return;
		// Both index and index+4 must exist in both arrays; e.g. index 2 uses slots 2 and 6.
		if(index < 0 || index + 4 >= pObjectPool.Length || index + 4 >= viewPing.Length) return;
		GameObject viewObj0 = pObjectPool[index].poolTemp.NewItem(viewPing[index]);
		GameObject viewObj1 = pObjectPool[index+4].poolTemp.NewItem(viewPing[index+4]);
		viewObj1.transform.parent = mapPingRoot;
		viewObj1.transform.localScale = new Vector3(1,1,1);
		viewObj0.transform.position = pos;
		// Minimap position is the world x and z, each multiplied by 2.75.
		viewObj1.transform.localPosition = new Vector3(pos.x*2.75f,pos.z*2.75f,0);
		Color colorTemp = Color.white;
		if(index == 0)
		{
			colorTemp = Color.yellow;
		}
		else if(index == 1)
		{
			colorTemp = Color.red;
		}
		else if(index == 2)
		{
			colorTemp = Color.green;
		}
		else if(index == 3)
		{
			colorTemp = Color.cyan;
		}
		viewObj0.GetComponent<ParticleSystem>().startColor = colorTemp;
		viewObj1.GetComponent<UISprite>().color = colorTemp;
		viewObj1.transform.GetChild(0).GetComponent<UISprite>().color = colorTemp;
		StartCoroutine(particleOff(viewObj0,4,index));
		StartCoroutine(particleOff(viewObj1,4,index+4));
	}

	public IEnumerator particleOff(GameObject obj, float time, int index)
	{
		yield return new WaitForSeconds(time);
		// Only objects that are still active are handed back to pool index.
		if(obj.gameObject.GetActive())
		{
			pObjectPool[index].poolTemp.RemoveItem(obj);
		}
	}
}
