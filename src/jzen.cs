/*
 * Respawns a fixed set of p_ctr objects held in the index-aligned arrays jObjList, jGap, jNext and
 * jInitPos. Start records each object's starting position and begins a five-second polling loop.
 * On the master client, that loop finds active objects whose bar[0] value is at or below zero. It
 * first broadcasts a deadline through Sendzt, then on a later tick past that deadline broadcasts
 * Sendzo, which restores the object on every client. setj restores all objects at once and relies
 * on the jInitPos values filled by Start.
 */
using UnityEngine;
using System.Collections;

public class jzen : Photon.MonoBehaviour {

	public p_ctr[] jObjList;
	public string[] jGap;
	/// <summary>
	/// Zero means no respawn is pending; otherwise it holds the PhotonNetwork.time after which
	/// Sendzo is sent.
	/// </summary>
	public double[] jNext;
	public Vector3[] jInitPos;
	public static jzen GetInst=null;
	public void Awake () {
		GetInst=this;
	}

	void Start () {
		for (int i = 0; i < jGap.GetLength(0); i++) {
			jGap[i]=mg_b.GetInst.e(jGap[i]);
		}
		for (int i = 0; i < jObjList.GetLength(0); i++) {
			// jInitPos must already hold at least as many entries as jObjList, or this indexing
			// throws.
			jInitPos [i] = jObjList [i].tf.position;
		}
		StartCoroutine (updateFunc ());
	}

	public void setj () {
		for (int i = 0; i < jObjList.GetLength(0); i++) {
			jObjList [i].gameObject.SetActive (true);
			jNext [i] = 0;
			jObjList [i].uObjsw = true;
			jObjList [i].initPos = jInitPos [i];
			jObjList [i].tf.position =jInitPos [i];
			jObjList [i].p_sta.tValue_0 = 0;
			jObjList [i].p_sta.tValue_0_r= 0;
			jObjList [i].p_sta.setHPbar (reason_type.na);
			jObjList [i].mg_bar.bodySprite.alpha = 1;
			jObjList [i].mg_bar.gameObject.SetActive (true);
			jObjList [i].Navi.enabled = true;
			jObjList [i].collTemp.enabled = true;
			jObjList [i].shadowObj.SetActive (true);
			StartCoroutine (jObjList [i].barFunc ());
			jObjList [i].target = null;
			jObjList [i].moving = false;
			jObjList [i].dessw = false;
			jObjList [i].anim.SetInteger("state",0);
			jObjList [i].anim.Play ("idle");
		}
	}

	IEnumerator updateFunc () {
		while (true) {
			// Deadlines are checked only on these ticks, so a gap of 10 set at time 100 gives 110
			// and fires on the first tick after 110, possibly as late as about 115.
			yield return new WaitForSeconds (5f);
			createFunc ();
		}
	}

	void createFunc () {
		if (PhotonNetwork.room == null) {
			return;
		}
		if (mg_g.GetInst.egsw) {
			return;
		}
		if (PhotonNetwork.isMasterClient == false) {
			return;
		}
		if (mg_g.GetInst.stTemp == 0) {
			return;
		}
		for (int i = 0; i < jObjList.GetLength(0); i++) {
			if (jObjList [i].gameObject.GetActive () && jObjList [i].mg_bar.bar [0].value <= 0) {
				if (jNext [i] == 0) {
					jNext [i] = PhotonNetwork.time + mg_b.GetInst.d_double (jGap [i]);
					photonView.RPC ("Sendzt", PhotonTargets.All, i, jNext [i]);
				} else if (PhotonNetwork.time > jNext [i]) {
					// Clearing to zero lets the same object be scheduled again the next time its
					// bar drops to zero.
					jNext [i] = 0;
					photonView.RPC ("Sendzo", PhotonTargets.All, i);
				}
			}
		}
	}

	[PunRPC]
	void Sendzt (int index, double t) {
		if (index < 0 || index >= jNext.Length) {
			return;
		}
		jNext [index] = t;
	}

	[PunRPC]
	void Sendzo (int index) {
		if (index < 0 || index >= jNext.Length || index >= jObjList.Length) {
			return;
		}
		jNext [index] = 0;
		jObjList [index].uObjsw = true;
		jObjList [index].tf.position =jObjList [index].initPos;
		jObjList [index].p_sta.tValue_0 = 0;
		jObjList [index].p_sta.tValue_0_r= 0;
		jObjList [index].p_sta.setHPbar (reason_type.na);
		jObjList [index].mg_bar.bodySprite.alpha = 1;
		jObjList [index].mg_bar.gameObject.SetActive (true);
		jObjList [index].Navi.enabled = true;
		jObjList [index].collTemp.enabled = true;
		jObjList [index].shadowObj.SetActive (true);
		StartCoroutine (jObjList [index].barFunc ());
		jObjList [index].target = null;
		jObjList [index].moving = false;
		jObjList [index].dessw = false;
		jObjList [index].anim.SetInteger("state",0);
		jObjList [index].anim.Play ("idle");
	}

}
