/*
 * Runs a networked unit that follows the waypoint route in mRootList, chases enemy p_ctr targets
 * and fires pooled projectiles at them. The master client makes decisions in polling coroutines
 * and broadcasts them as RPCs, which each client applies to its own copy. desIndex, sTemp and
 * p_ctr.target are therefore written both by the polling code and by the RPC handlers. Start
 * claims a map marker and registers the unit with mg_g, and OnEnable resets movement state when
 * the object is enabled again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class m_r : Photon.MonoBehaviour {
	public p_ctr p_ctr;
	public sInfo[] sList;
	public Pool[] sObjectPool;
	public Vector3[] mRootList;
	public int mzenIndex=999;
	public int desIndex;
	/// <summary>
	/// Earliest PhotonNetwork.time for the next attack order; each order pushes it forward by the
	/// reciprocal of p_sta.cur_stat(8).
	/// </summary>
	public double naTime;
	public double naTemp;
	public bool buttonMoving;
	public sInfo sTemp;
	public string sTempName;
	public int sIndexTemp;
	public GameObject[] sObjList;
	public List<GameObject> sObjTemp_0=new List<GameObject>();
	public Transform tf;
	public bool debugsw;

	/// <summary>
	/// Fields are kept as strings. Start passes each one through mg_b.GetInst.e, and later code
	/// reads them back with d_str or d_float.
	/// </summary>
	[System.Serializable]
	public class sInfo{
		public string name;
		public string time;
		public string range;
		public string cool;
		public GameObject[] sObjList;
	}

	[System.Serializable]
	public class Pool{
		public MemoryPool poolTemp=new MemoryPool();
	}

	void Start () {
		tf=transform;
		for (int i = 0; i < sList.GetLength(0); i++) {
			sList[i].name =mg_b.GetInst.e(sList[i].name);
			sList[i].time = mg_b.GetInst.e(sList[i].time);
			sList[i].range = mg_b.GetInst.e(sList[i].range);
			sList[i].cool = mg_b.GetInst.e(sList[i].cool);
		}
		// sw and the jump of i to the array length both end the loop once the first marker with no
		// target is claimed; if no marker is free, the unit gets none.
		bool sw=false;
		for (int i = 0; i < mg_map.GetInst().mompList.GetLength(0); i++) {
			if(sw==false && mg_map.GetInst().mompList[i].target==null){
				sw=true;
				mg_map.GetInst().mompList[i].target=tf;
				if(p_ctr.team==teamType.Blue){
					mg_map.GetInst().mompList[i].sprite.color=new Color(0,0.85f,1,1);
				}else if(p_ctr.team==teamType.Red){
					mg_map.GetInst().mompList[i].sprite.color=new Color(1,0,0,1);
				}
				mg_map.GetInst().mompList[i].gameObject.SetActive(true);
				mg_map.GetInst().mompList[i].sprite.alpha=1;
				mg_map.GetInst().mompList[i].p_ctr=this.p_ctr;
				p_ctr.momp=mg_map.GetInst().mompList[i];
				i=mg_map.GetInst().mompList.GetLength(0);
			}
		}
		mg_g.GetInst.minionList1.Add(this);
	}

	IEnumerator updateCoroutineTemp;
	void OnEnable () {
		if(updateCoroutineTemp!=null){
			StopCoroutine(updateCoroutineTemp);
		}
		updateCoroutineTemp=updateCoroutine();
		if(PhotonNetwork.room == null){
			return;
		}
		if(mg_g.GetInst.egsw){
			return;
		}
		p_ctr.collTemp.enabled=true;
		desIndex=0;
		p_ctr.target=null;
		buttonMoving=false;
		p_ctr.moving=false;
		// Together with desIndex 0, this makes the next update tick send a Senddes order toward
		// the first waypoint.
		p_ctr.dessw=true;
	}

	IEnumerator updateCoroutine () {
		while(true){
			yield return new WaitForSeconds(0.2f);
			if(PhotonNetwork.room != null){
				if(PhotonNetwork.isMasterClient && mg_g.GetInst.egsw==false && mg_g.GetInst.stTemp>0){
					if(p_ctr.mg_bar.bar[0].value>0){
						if(p_ctr.target==null){
							if(p_ctr.dessw==true){
								p_ctr.dessw=false;
								// Within 3 units of the current waypoint, the index skips ahead by
								// two and is clamped to the last entry. With five waypoints, 2
								// becomes 4, while 4 would become 6 and is clamped back to 4.
								if(Vector3.Distance(tf.position,mRootList[desIndex])<=3f){
									desIndex+=2;
									if(mRootList.GetLength(0)<=desIndex){
										desIndex=mRootList.GetLength(0)-1;
									}
									photonView.RPC("Senddes",PhotonTargets.All,tf.position,mzenIndex,desIndex);
								}else{
									photonView.RPC("Senddes",PhotonTargets.All,tf.position,mzenIndex,desIndex);
								}
							}
						}else if(p_ctr.target.gameObject.GetActive()==false
							 	|| p_ctr.target.mg_bar.bar[0].value<=0){
							// A target that is inactive or has no bar[0] value left is dropped,
							// and the change is broadcast as Sendtarget with a zero position and
							// id 0.
							p_ctr.target=null;
							p_ctr.photonView.RPC("Sendtarget",PhotonTargets.All,Vector3.zero,0);
						}else if(p_ctr.Navi.enabled==true && PhotonNetwork.time>naTime){
							// Rate-limits attack orders; func_button(0) always selects the first
							// entry of sList.
							naTime=PhotonNetwork.time+1/p_ctr.p_sta.cur_stat(8);
							p_ctr.targetPointObjTemp=p_ctr.target.transform;
							p_ctr.targetPointObj.gameObject.SetActive(true);
							func_button(0);
						}
					}else{
						desIndex=0;
					}
				}else{
					// Polls more slowly when this client is not master, egsw is set or stTemp is
					// not positive.
					yield return new WaitForSeconds(3);
				}
			}else{
				yield return new WaitForSeconds(10);
			}
		}
	}

	IEnumerator searchTarget () {
		while(true){
			yield return new WaitForSeconds(1);
			searchTargetFunc();
		}
	}

	/// <summary>
	/// Picks the closest enemy within 8 units on the horizontal plane, with both positions
	/// flattened to y = 0. A candidate counts only if a ray toward it within 8 units hits a
	/// collider not tagged Wall. Players whose team is None or matches this unit's team are
	/// skipped.
	/// </summary>
	void searchTargetFunc () {
		if(mg_g.GetInst.stTemp==0){
			return;
		}
		if(PhotonNetwork.isMasterClient){
			p_ctr nearest=null;
			float nearestDis=float.PositiveInfinity;
			for(int i=0;i<mg_g.GetInst.pList.Count;i++){
				if(mg_g.GetInst.pList[i]!=null){
					if(mg_g.GetInst.pList[i].mg_bar.gameObject.GetActive() && mg_g.GetInst.pList[i].gameObject.GetActive()){
						if(mg_g.GetInst.pList[i].team!=teamType.None && mg_g.GetInst.pList[i].team!=p_ctr.team){
							Vector3 pos=new Vector3(tf.position.x,0f,tf.position.z);
							Vector3 pos2=new Vector3(mg_g.GetInst.pList[i].transform.position.x,0f,mg_g.GetInst.pList[i].transform.position.z);
							float dis=Vector3.Distance(pos,pos2);
							if(dis<=8f && dis<nearestDis){
								RaycastHit hitTemp;
								if(Physics.Raycast(pos,pos2-pos,out hitTemp,8f)){
									if(hitTemp.collider.CompareTag("Wall")==false){
										nearestDis=dis;
										nearest=mg_g.GetInst.pList[i];
									}
								}
							}
						}
					}
				}
			}
			if(nearest!=null){
				if(p_ctr.target!=nearest){
					p_ctr.target=nearest;
					p_ctr.photonView.RPC("Sendtarget",PhotonTargets.All,p_ctr.target.transform.position,nearest.view.viewID);
				}
			}
		}
	}

	IEnumerator buttonMove () {
		while(true){
			yield return new WaitForSeconds(0.1f);
			if(buttonMoving){
				buttonMoveFunc();
			}
		}
	}

	/// <summary>
	/// Chases the target until it is within Navi.stoppingDistance, which SendButtonMove set to the
	/// skill range. It then stops, faces the target and, on the controlling client, tries to use
	/// the selected skill.
	/// </summary>
	void buttonMoveFunc () {
		if(mg_g.GetInst.stTemp==0){
			return;
		}
		if(p_ctr.target==null){
			buttonMoving=false;
			p_ctr.anim.SetInteger("state",0);
			if(p_ctr.Navi.enabled){
				p_ctr.Navi.SetDestination(tf.position);
			}
		}else{
			float dis=Vector3.Distance(p_ctr.target.transform.position,tf.position);
			if(dis<=p_ctr.Navi.stoppingDistance){
				buttonMoving=false;
				if(p_ctr.Navi.enabled){
					p_ctr.Navi.SetDestination(tf.position);
				}
				tf.LookAt(p_ctr.target.transform.position);
				if(p_ctr.control==true){
					func_button_excute(sTemp,p_ctr.target.view.viewID);
				}
			}else{
				if(p_ctr.Navi.enabled && p_ctr.Navi.destination!=p_ctr.target.transform.position){
					p_ctr.Navi.SetDestination(p_ctr.target.transform.position);
				}
				Vector3 pos=tf.position+p_ctr.Navi.velocity;
				tf.LookAt(pos);
				if(p_ctr.control==true){
					p_ctr.photonView.RPC("Sendtarget",PhotonTargets.All,Vector3.zero,0);
				}
			}
		}
	}

	[PunRPC]
	void Senddes (Vector3 value1,int index,int index2) {
		if(isRouteIndex(index2)==false){
			return;
		}
		desIndex=index2;
		if(tf!=null){
			// Position is corrected only when this copy has drifted more than 3 units from the
			// sender's.
			if(Vector3.Distance(tf.position,value1)>3f){
				tf.position=value1;
			}
		}
		p_ctr.func_move(mRootList[desIndex]);
	}

	public void func_button (int index) {
		sTemp=sList[index];
		photonView.RPC("SendButtonMove",PhotonTargets.All,index,tf.position,mzenIndex,desIndex);
	}

	[PunRPC]
	void SendButtonMove (int sIndex,Vector3 pos,int index,int index2,PhotonMessageInfo info) {
		if(sIndex<0 || sIndex>=sList.Length || isRouteIndex(index2)==false){
			return;
		}
		desIndex=index2;
		sTemp=sList[sIndex];
		p_ctr.moving=false;
		buttonMoving=true;
		sTempName=mg_b.GetInst.d_str(sList[sIndex].name);
		p_ctr.Navi.stoppingDistance=mg_b.GetInst.d_float(sList[sIndex].range);
		sIndexTemp=sIndex;
		// Position is written while the NavMeshAgent is disabled, so the agent restarts from the
		// sent position rather than holding its own.
		p_ctr.Navi.enabled=false;
		tf.position=pos;
		p_ctr.Navi.enabled=true;
		if(p_ctr.target!=null){
			float dis=Vector3.Distance(p_ctr.target.transform.position,tf.position);
			if(dis>p_ctr.Navi.stoppingDistance){
				p_ctr.anim.SetInteger("state",1);
			}
		}
		buttonMoveFunc();
	}

	/// <summary>
	/// Acts only if the requested skill is still the selected one and the unit has bar[0] value
	/// left; only sList[0] maps to an action.
	/// </summary>
	void func_button_excute (sInfo sValue,int targetId) {
		if(sTemp.Equals(sValue)
		 	&& p_ctr.mg_bar.bar[0].value>0){
			if(sValue.Equals(sList[0])){
				s_a(targetId);
			}
		}
	}

	void s_a (int value) {
		// The random uid is picked once by the sender and passed in the RPC, so every client tags
		// its projectile with the same value.
		photonView.RPC("Sends_a_m_r",PhotonTargets.All,Random.Range(100000,999999),value,mzenIndex,desIndex);
	}

	[PunRPC]
	void Sends_a_m_r (int uid,int targetId,int index,int index2) {
		p_ctr.anim.SetInteger("state",2);
		StartCoroutine(mg_g.GetInst.animReset(p_ctr,2,0.1f));
		StartCoroutine(Delays_a(uid,targetId,index,index2));
	}

	IEnumerator Delays_a (int uid,int targetId,int index,int index2) {
		// The projectile spawns half a second after the attack animation starts; Blue units draw
		// from pool 0 and Red units from pool 1.
		yield return new WaitForSeconds(0.5f);
		if(isRouteIndex(index2)){
			desIndex=index2;
		}
		GameObject temp=null;
		int poolIndex=999;
		if(p_ctr.team==teamType.Blue){
			poolIndex=0;
		}else if(p_ctr.team==teamType.Red){
			poolIndex=1;
		}
		temp=mg_g.GetInst.sObjPool[poolIndex].poolTemp.NewItem(mg_g.GetInst.sObjList[poolIndex]);
		temp.transform.position=p_ctr.bulletPosition[0].position;
		m_rb_0 scTemp=temp.GetComponent<m_rb_0>();
		scTemp.uid=uid;
		scTemp.owner=this;
		scTemp.target=mg_g.GetInst.searchTarget(targetId);
		scTemp.poolIndex=poolIndex;
		sObjTemp_0.Add(temp);
	}

	bool isRouteIndex (int value) {
		return mRootList!=null && value>=0 && value<mRootList.Length;
	}

}
