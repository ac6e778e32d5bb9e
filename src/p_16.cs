/*
 * Runs one character's five skill buttons and passive charge over Photon. Each btn_ method runs on
 * the client that presses it: it checks the cooldown, reads the skill level, picks targets or a
 * dash distance, and broadcasts an RPC to all clients. Those RPC handlers play the animation and
 * take projectiles from pools. Each projectile is stored in a per-skill list under a random UID
 * that is shared in the RPC, so the Sendremove_ handlers can find the same object on every client,
 * return it to its pool and show a hit effect from pool 64. pCount charges toward 9, and a skill
 * used with a full charge calls pFuncExcute, which raises a timed pState flag.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class p_16 : Photon.MonoBehaviour {
	public p_ctr p_ctr;
	public Transform tf;
	public UIEventTrigger[] btnScript;
	public p_ctr target;
	public bool buttonMoving;
	public bool btnCheck;
	public GameObject[] sObjList;
	/// <summary>
	/// One flag per passive slot 0..3. pFuncExcute sets a flag to true and its pFuncReset coroutine
	/// clears it after that slot's duration.
	/// </summary>
	public bool[] pState=new bool[4];
	/// <summary>
	/// Holds the running reset coroutine for each slot, so a fresh trigger can stop the old timer
	/// before it clears the flag early.
	/// </summary>
	private IEnumerator[] pFuncResetCoroutine=new IEnumerator[4];
	/// <summary>
	/// Indexed by p_ctr.skinCode. tf[0] is the basic attack spawn point, and Sends_0 and Sends_2
	/// hide it for a short time.
	/// </summary>
	public bpClass[] bpTf;
	/// <summary>
	/// Basic attack projectiles added by bulletFunc_a and looked up by UID in Sendremove_a.
	/// </summary>
	public List<pb_16_a> bulletList_a=new List<pb_16_a>();

	/// <summary>
	/// Passive charge. pFunc adds 1 per call, and the buttons treat 9 or more as full.
	/// </summary>
	public float pCount;
	/// <summary>
	/// Every object spawned by Sends_0 is appended here. Sendremove_s_0 searches bulletList_s_0,
	/// which is a separate list.
	/// </summary>
	public List<pb_16_0> qList=new List<pb_16_0>();
	public List<pb_16_0> bulletList_s_0=new List<pb_16_0>();

	public List<pb_16_1> bulletList_s_1=new List<pb_16_1>();
	public GameObject[] s2Obj;

	/// <summary>
	/// Each skill 2 object goes into both lists. Sends_2_off scans eList, while Sendremove_s_2
	/// removes from bulletList_s_2.
	/// </summary>
	public List<pb_16_2> eList=new List<pb_16_2>();
	public List<pb_16_2> bulletList_s_2=new List<pb_16_2>();

	/// <summary>
	/// Dash recasts left for btn_4. Zero means the dash is idle. The first press sets it to 2,
	/// which allows two more presses.
	/// </summary>
	private int rCount;
	/// <summary>
	/// Network time before which a dash recast is ignored. Each accepted press moves it 0.5 s
	/// ahead.
	/// </summary>
	private double rTimer;
	public List<p_ctr> rList=new List<p_ctr>();
	public List<pb_16_3> bulletList_s_3=new List<pb_16_3>();

	void Awake(){
		// Caches the transform, because the spawn and targeting code reads tf.position many times.
		tf=transform;
	}

	void Start(){
		rCount=0;
	}

	void OnEnable(){
		// Each enable starts a new polling loop. If btnCheck is already true, the loop exits
		// without running.
		StartCoroutine(setBtn());
	}

	/// <summary>
	/// Waits one second before each attempt, so the buttons are wired no sooner than one second
	/// after enable. The loop stops once btnCheck is true, either locally or through Sendstop_sb on
	/// the other copies.
	/// </summary>
	IEnumerator setBtn(){
		while(!btnCheck){
			yield return new WaitForSeconds(1f);
			setBtnFunc();
		}
	}

	/// <summary>
	/// Only the controlling client copies its onClick handlers into the shared key buttons.
	/// btnScript here needs at least as many entries as mg_key's array, or the copy indexes past
	/// its end.
	/// </summary>
	void setBtnFunc(){
		if(p_ctr.control){
			for(int i=0;i<mg_key.GetInst.btnScript.GetLength(0);i++){
				mg_key.GetInst.btnScript[i].onClick=btnScript[i].onClick;
			}
			mg_key.GetInst.barList[0].skillSprite.spriteName="s_1";
			mg_key.GetInst.barList[1].skillSprite.spriteName="s_16_0";
			mg_key.GetInst.barList[2].skillSprite.spriteName="s_16_1";
			mg_key.GetInst.barList[3].skillSprite.spriteName="s_16_2";
			mg_key.GetInst.barList[4].skillSprite.spriteName="s_16_3";

			btnCheck=true;
			// Tells every copy of this object to set btnCheck, so their polling loops stop too.
			photonView.RPC("Sendstop_sb",PhotonTargets.All);
		}
	}

	[PunRPC] void Sendstop_sb(){
		btnCheck=true;
	}

	// 패시브
	public void pFunc(){
		// The bar shows the charge as a fraction of 9. For example, 4 charges give about 0.44 at
		// alpha 0.7, and 9 charges give 1 at full alpha.
		pCount+=1f;
		p_ctr.mg_bar.bar[2].value=pCount/9f;
		if(p_ctr.mg_bar.bar[2].value<1f){
			p_ctr.mg_bar.bar[2].alpha=0.7f;
		}else{
			p_ctr.mg_bar.bar[2].alpha=1f;
		}
	}

	/// <summary>
	/// Empties the charge and raises pState[value] for 2, 5, 2 or 10 seconds for values 0 to 3. A
	/// value outside 0..3 throws at pState[value] before any branch runs.
	/// </summary>
	public void pFuncExcute(int value){
		pCount=0;
		pState[value]=true;

		if(value==0){
			// Stops the previous timer for this slot, so the flag stays on for the whole new
			// duration instead of ending on the old schedule.
			if(pFuncResetCoroutine[0]!=null){
				StopCoroutine(pFuncResetCoroutine[0]);
			}
			pFuncResetCoroutine[0]=pFuncReset(0,2f);
			StartCoroutine(pFuncResetCoroutine[0]);
		}else if(value==1){
			if(pFuncResetCoroutine[1]!=null){
				StopCoroutine(pFuncResetCoroutine[1]);
			}
			pFuncResetCoroutine[1]=pFuncReset(1,5f);
			StartCoroutine(pFuncResetCoroutine[1]);
		}else if(value==2){
			if(pFuncResetCoroutine[2]!=null){
				StopCoroutine(pFuncResetCoroutine[2]);
			}
			pFuncResetCoroutine[2]=pFuncReset(2,2f);
			StartCoroutine(pFuncResetCoroutine[2]);
		}else if(value==3){
			if(pFuncResetCoroutine[3]!=null){
				StopCoroutine(pFuncResetCoroutine[3]);
			}
			pFuncResetCoroutine[3]=pFuncReset(3,10f);
			StartCoroutine(pFuncResetCoroutine[3]);
		}
	}

	/// <summary>
	/// Clears one pState flag after the given number of seconds. Started and stopped only through
	/// pFuncExcute.
	/// </summary>
	IEnumerator pFuncReset(int i, float value){
		yield return new WaitForSeconds(value);
		pState[i]=false;
	}

	/// <summary>
	/// Basic attack. A true result from btnEnableCheck aborts it. The search sets target only on
	/// the controlling client when stTemp is non-zero; otherwise target keeps its previous value.
	/// </summary>
	public void btn_0(){
		if(p_ctr.btnEnableCheck(0,p_ctr.Navi.enabled)){return;}

		searchTargetFunc_seq_cp(5.5f);
		if(target!=null){
			// The cooldown is the inverse of stat 8. For example, a stat of 2 gives 1/2 = 0.5 s
			// between attacks.
			float durationTime=1f/p_ctr.p_sta.cur_stat(8);
			p_ctr.p_sta.btnTime[0]=PhotonNetwork.time+durationTime;
			StartCoroutine(p_ctr.p_sta.coolView(0, durationTime));

			// Random.Range(0,2) returns the integer 0 or 1, so value is 0 or 0.1 and sets the
			// sub_2 animation float. The UID is drawn from 1..999998 and sent, so all clients tag
			// the projectile the same way.
			float value=Convert.ToSingle(UnityEngine.Random.Range(0,2))*0.1f;
			photonView.RPC("Senda",PhotonTargets.All,target.view.viewID,value,tf.position,UnityEngine.Random.Range(1,999999));
		}
	}

	/// <summary>
	/// value is the target viewID, value2 the animation variant, value3 the sender's position and
	/// value4 the projectile UID. If the target can't be found on this client, nothing is played.
	/// </summary>
	[PunRPC] void Senda(int value, float value2, Vector3 value3, int value4){
		p_ctr p_ctrTemp=mg_g.GetInst.searchTarget(value);
		if(p_ctrTemp==null){return;}

		if(p_ctr.Navi.enabled){
			p_ctr.Navi.SetDestination(value3);
		}
		// Uses the target's x and z with the caster's own y, so the turn stays horizontal.
		p_ctr.LooAtPosition(new Vector3(p_ctrTemp.tf.position.x,p_ctr.tf.position.y,p_ctrTemp.tf.position.z));

		// 애니메이션 ---------------------
		p_ctr.animLock=false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("attack");
		p_ctr.anim.SetInteger("state",2);
		p_ctr.anim.SetFloat("sub_2",value2);
		// Returns to state 0 after 0.28 s, but only if the state is still 2, so a newer animation
		// is not cut off.
		StartCoroutine(animReseta(p_ctr,2,0.28f));

		StartCoroutine(bulletFunc_a(p_ctrTemp, value2, value3, value4));
		mg_g.GetInst.cpAudioPlay(p_ctr,146);
	}
	
	/// <summary>
	/// Waits 0.2 s, then takes an object from pool 66 at the skin's spawn point and links it back
	/// to this owner and the target for the later removal RPC.
	/// </summary>
	IEnumerator bulletFunc_a(p_ctr p_ctrTemp, float value2, Vector3 value3, int value4){
		yield return new WaitForSeconds(0.2f);

		int posIndex=0;

		GameObject objTemp=mg_g.GetInst.sObjPool[66].poolTemp.NewItem(mg_g.GetInst.sObjList[66]);
		objTemp.transform.position=bpTf[p_ctr.skinCode].tf[posIndex].position;
		pb_16_a scriptTemp=objTemp.GetComponent<pb_16_a>();
		scriptTemp.UID=value4;
		scriptTemp.owner=p_ctr;
		scriptTemp.owner_p_16=this;
		scriptTemp.target=p_ctrTemp;
		bulletList_a.Add(scriptTemp);
	}

	public IEnumerator animReseta(p_ctr value, int state, float time){
		yield return new WaitForSeconds(time);
		if(value.anim.GetInteger("state")==state){
			value.anim.SetInteger("state",0);
		}
	}

	/// <summary>
	/// Every list entry with this UID goes to poolOff with the given pool index and is removed. A
	/// pool 64 effect then plays at pos and is passed to poolOff with 1.
	/// </summary>
	[PunRPC] void Sendremove_a(int uid, int index, Vector3 pos){
		for(int i=0;i<bulletList_a.Count;i++){
			if(bulletList_a[i].UID==uid){
				StartCoroutine(mg_g.GetInst.poolOff(bulletList_a[i].gameObject,0,index));
				bulletList_a.RemoveAt(i);
			}
		}

		GameObject objTemp=mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
		objTemp.transform.position=pos;
		StartCoroutine(mg_g.GetInst.poolOff(objTemp,1,64));
	}

	/// <summary>
	/// nCode is the skill level read from spValue[0] minus one, so a negative value means the skill
	/// isn't learned and nothing happens.
	/// </summary>
	public void btn_1(){
		if(p_ctr.btnEnableCheck(1,p_ctr.Navi.enabled)){return;}

		int nCode=mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0])-1;
		if(nCode>=0){
			if(pCount>=9f){
				pFuncExcute(0);
			}

			// 패시브 +
			float durationTime=mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[1].cValue[nCode])*(1f-(p_ctr.p_sta.cur_stat(7)*0.01f));
			p_ctr.p_sta.btnTime[1]=PhotonNetwork.time+durationTime;
			StartCoroutine(p_ctr.p_sta.coolView(1, durationTime));

			// The destination point is 8.8 units ahead of the caster, sent with a fresh UID.
			photonView.RPC("Sends_0",PhotonTargets.All,tf.position+tf.forward*8.8f,UnityEngine.Random.Range(1,999999));
		}
	}

	/// <summary>
	/// Setting the navigation destination to the caster's own position keeps the agent in place
	/// while it turns toward the sent point.
	/// </summary>
	[PunRPC] void Sends_0(Vector3 value, int value2){
		mg_g.GetInst.cpAudioPlay(p_ctr,149);
		if(p_ctr.Navi.enabled){
			p_ctr.Navi.SetDestination(tf.position);
		}
		p_ctr.LooAtPosition(new Vector3(value.x,p_ctr.tf.position.y,value.z));

		// 애니메이션 ---------------------
		p_ctr.animLock=false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_0");
		p_ctr.anim.SetInteger("state",10);
		StartCoroutine(animResets_3(p_ctr,10,0.4f));

		// Takes an object from pool 67 at the caster's position, gives it the destination, team
		// and owner, and records it in qList.
		GameObject objTemp=mg_g.GetInst.sObjPool[67].poolTemp.NewItem(mg_g.GetInst.sObjList[67]);
		objTemp.transform.position=tf.position;
		pb_16_0 scriptTemp=objTemp.GetComponent<pb_16_0>();
		scriptTemp.UID=value2;
		scriptTemp.team=p_ctr.team;
		scriptTemp.owner=p_ctr;
		scriptTemp.owner_p_16=this;
		scriptTemp.desPos=value;
		qList.Add(scriptTemp);

		// Hides the spawn point for 1.7 s; Delays_0 shows it again. Delays_0 reads skinCode at
		// that later moment.
		bpTf[p_ctr.skinCode].tf[0].gameObject.SetActive(false);
		StartCoroutine(Delays_0());
	}

	IEnumerator Delays_0(){
		yield return new WaitForSeconds(1.7f);
		bpTf[p_ctr.skinCode].tf[0].gameObject.SetActive(true);
	}

	[PunRPC] void Sendremove_s_0(int uid, int index, Vector3 pos){
		for(int i=0;i<bulletList_s_0.Count;i++){
			if(bulletList_s_0[i].UID==uid){
				StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_0[i].gameObject,0,index));
				bulletList_s_0.RemoveAt(i);
			}
		}

		GameObject objTemp=mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
		objTemp.transform.position=pos;
		StartCoroutine(mg_g.GetInst.poolOff(objTemp,1,64));
	}

	/// <summary>
	/// Sets only a provisional 10 s lock with no cooldown display. ct_s_1 overwrites btnTime[2]
	/// with the table cooldown and starts the display.
	/// </summary>
	public void btn_2(){
		if(p_ctr.btnEnableCheck(2,p_ctr.Navi.enabled)){return;}

		int nCode=mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1])-1;
		if(nCode>=0){
			if(pCount>=9f){
				pFuncExcute(1);
			}

			p_ctr.p_sta.btnTime[2]=PhotonNetwork.time+10;
			photonView.RPC("Sends_1",PhotonTargets.All);
		}
	}

	/// <summary>
	/// Uses the same cooldown formula as btn_1, but with level slot 1 and table entry 2.
	/// </summary>
	public void ct_s_1(){
		// 패시브 +
		int nCode=mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1])-1;
		if(nCode>=0){
			float durationTime=mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[2].cValue[nCode])*(1f-(p_ctr.p_sta.cur_stat(7)*0.01f));
			p_ctr.p_sta.btnTime[2]=PhotonNetwork.time+durationTime;
			StartCoroutine(p_ctr.p_sta.coolView(2, durationTime));
		}
	}

	/// <summary>
	/// Sets animLock to true. animResets_2 clears it 0.7 s later, or sooner if the state has
	/// already gone back to idle or run.
	/// </summary>
	[PunRPC] void Sends_1(){
		mg_g.GetInst.cpAudioPlay(p_ctr, 152);

		// 애니메이션 ---------------------
		p_ctr.animLock=true;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_1");
		p_ctr.anim.SetInteger("state",11);
		StartCoroutine(animResets_2(p_ctr,11,0.7f));

		// Turning sObjList[1] off and on again 0.1 s later re-runs Unity's disable and enable
		// callbacks on that object.
		sObjList[1].SetActive(false);
		StartCoroutine(Delays_1());
	}

	IEnumerator Delays_1(){
		yield return new WaitForSeconds(0.1f);
		sObjList[1].SetActive(true);
	}

	/// <summary>
	/// value is the target viewID, value2 picks the s2Obj whose position is used and which is then
	/// hidden, value3 is the UID, and value4 is copied into alreadyCheck. Pool 68 supplies the
	/// object.
	/// </summary>
	[PunRPC] void Sends_1_bullet(int value, int value2, int value3, bool value4){
		p_ctr target0=mg_g.GetInst.searchTarget(value);
		if(target0==null){return;}

		GameObject objTemp=mg_g.GetInst.sObjPool[68].poolTemp.NewItem(mg_g.GetInst.sObjList[68]);
		objTemp.transform.position=s2Obj[value2].transform.position;
		s2Obj[value2].gameObject.SetActive(false);
		pb_16_1 scriptTemp=objTemp.GetComponent<pb_16_1>();
		scriptTemp.UID=value3;
		scriptTemp.owner=p_ctr;
		scriptTemp.owner_p_16=this;
		scriptTemp.target=target0;
		scriptTemp.alreadyCheck=value4;
		bulletList_s_1.Add(scriptTemp);
		mg_g.GetInst.cpAudioPlay(p_ctr, 153);
	}

	/// <summary>
	/// Same UID removal and pool 64 hit effect as Sendremove_a, for the skill 1 list.
	/// </summary>
	[PunRPC] void Sendremove_s_1(int uid, int index, Vector3 pos){
		for(int i=0;i<bulletList_s_1.Count;i++){
			if(bulletList_s_1[i].UID==uid){
				StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_1[i].gameObject,0,index));
				bulletList_s_1.RemoveAt(i);
			}
		}

		GameObject objTemp=mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
		objTemp.transform.position=pos;
		StartCoroutine(mg_g.GetInst.poolOff(objTemp,1,64));
	}

	/// <summary>
	/// Sends the caster's position, forward direction, first bullet position and a new UID, so
	/// every client builds the skill 2 object from the same data.
	/// </summary>
	public void btn_3(){
		if(p_ctr.btnEnableCheck(3,p_ctr.Navi.enabled)){return;}

		int nCode=mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2])-1;
		if(nCode>=0){
			if(pCount>=9f){
				pFuncExcute(2);
			}

			// 패시브 +
			float durationTime=mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[3].cValue[nCode])*(1f-(p_ctr.p_sta.cur_stat(7)*0.01f));
			p_ctr.p_sta.btnTime[3]=PhotonNetwork.time+durationTime;
			StartCoroutine(p_ctr.p_sta.coolView(3, durationTime));

			photonView.RPC("Sends_2",PhotonTargets.All,tf.position,tf.forward,p_ctr.bulletPosition[0].position,UnityEngine.Random.Range(1,999999));
		}
	}

	[PunRPC] void Sends_2(Vector3 value, Vector3 value2, Vector3 value3, int value4){
		if(p_ctr.Navi.enabled){
			p_ctr.Navi.SetDestination(value);
		}
		// Faces a point one unit ahead along the sent forward direction.
		p_ctr.LooAtPosition(value+value2);

		// 애니메이션 ---------------------
		p_ctr.animLock=false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_2");
		p_ctr.anim.SetInteger("state",12);
		StartCoroutine(animReseta(p_ctr,12,0.4f));

		StartCoroutine(bulletFunc_s_2(value,value2,value3,value4));

		bpTf[p_ctr.skinCode].tf[0].gameObject.SetActive(false);
		StartCoroutine(Delays_2());
		mg_g.GetInst.cpAudioPlay(p_ctr, 156);
	}

	IEnumerator Delays_2(){
		yield return new WaitForSeconds(0.7f);
		bpTf[p_ctr.skinCode].tf[0].gameObject.SetActive(true);
	}
	
	/// <summary>
	/// After 0.2 s, takes an object from pool 69 at the sent position. It turns it toward position
	/// plus forward, keeping the object's own height so the rotation stays flat.
	/// </summary>
	IEnumerator bulletFunc_s_2(Vector3 value, Vector3 value2, Vector3 value3, int value4){
		yield return new WaitForSeconds(0.2f);

		GameObject objTemp=mg_g.GetInst.sObjPool[69].poolTemp.NewItem(mg_g.GetInst.sObjList[69]);
		objTemp.transform.position=value;
		pb_16_2 scriptTemp=objTemp.GetComponent<pb_16_2>();
		scriptTemp.UID=value4;
		scriptTemp.owner=p_ctr;
		scriptTemp.owner_p_16=this;
		scriptTemp.team=p_ctr.team;
		Vector3 dirTemp=value+value2;
		scriptTemp.tf.LookAt(new Vector3(dirTemp.x,scriptTemp.tf.position.y,dirTemp.z));
		eList.Add(scriptTemp);
		bulletList_s_2.Add(scriptTemp);
	}

	/// <summary>
	/// Returns active eList objects with this UID to pool 69. The entries stay in eList, so later
	/// scans skip them by the null and active checks.
	/// </summary>
	[PunRPC] public void Sends_2_off(int value){
		for(int i=0;i<eList.Count;i++){
			if(eList[i]!=null){
				if(eList[i].gameObject.GetActive()){
					if(eList[i].UID==value){
						StartCoroutine(mg_g.GetInst.poolOff(eList[i].gameObject,0,69));
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Same UID removal and hit effect pattern, for the skill 2 list.
	/// </summary>
	[PunRPC] void Sendremove_s_2(int uid, int index, Vector3 pos){
		for(int i=0;i<bulletList_s_2.Count;i++){
			if(bulletList_s_2[i].UID==uid){
				StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_2[i].gameObject,0,index));
				bulletList_s_2.RemoveAt(i);
			}
		}

		GameObject objTemp=mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
		objTemp.transform.position=pos;
		StartCoroutine(mg_g.GetInst.poolOff(objTemp,1,64));
	}

	/// <summary>
	/// If the state is still the one passed in, clears animLock and switches to run (1) when the
	/// controlling client's joystick is pressed, or to idle (0) otherwise. If another skill state
	/// is playing, the lock is left alone.
	/// </summary>
	public IEnumerator animResets_2(p_ctr value, int state, float time){
		yield return new WaitForSeconds(time);
		if(value.anim.GetInteger("state")==state){
			p_ctr.animLock=false;
			p_ctr.anim.SetTime(0);
			if(value.control && UIJoystick.GetInst().mPressed){
				value.anim.SetInteger("state",1);
				p_ctr.anim.Play("run");
			}else{
				value.anim.SetInteger("state",0);
				p_ctr.anim.Play("idle");
			}
		}else if(value.anim.GetInteger("state")==0 || value.anim.GetInteger("state")==1){
			p_ctr.animLock=false;
		}
	}

	/// <summary>
	/// A dash with two recasts. The first press needs btnEnableCheck and a learned level. Later
	/// presses inside the 10 s rtCheck window only have to respect the 0.5 s spacing.
	/// </summary>
	public void btn_4(){
		// 쿨타임 확인
		if(rCount==0){
			if(p_ctr.btnEnableCheck(4,p_ctr.Navi.enabled)){return;}

			int nCode=mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3])-1;
			if(nCode>=0){
				// Recasts are spaced 0.5 s apart. btnTime[4] is set now, but the cooldown display
				// starts only on the last recast.
				rTimer=PhotonNetwork.time+0.5d;
				rCount=2;

				if(pCount>=9f){
					pFuncExcute(3);
				}

				float durationTime=mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[4].cValue[nCode])*(1f-(p_ctr.p_sta.cur_stat(7)*0.01f));
				p_ctr.p_sta.btnTime[4]=PhotonNetwork.time+durationTime;
				// Probes a 0.5 radius sphere at ground level, starting 4 units ahead and pulling
				// back 0.1 each time it touches a Wall, for up to 40 tries. For example, a wall
				// clear only at 3.0 leaves dashDis 3.0 after 10 steps, and a fully blocked path
				// ends near 0.
				float dashDis=4f;
				for(int i=0;i<40;i++){
					Collider[] hitColliders=Physics.OverlapSphere(new Vector3(p_ctr.tf.position.x,0,p_ctr.tf.position.z)+p_ctr.tf.forward*dashDis,0.5f);
					bool check=false;
					for(int j=0;j<hitColliders.GetLength(0);j++){
						if(hitColliders[j]!=null){
							if(hitColliders[j].CompareTag("Wall")){
								check=true;
								j=hitColliders.GetLength(0);
							}
						}
					}
					if(!check){
						i=40;
					}else{
						dashDis-=0.1f;
					}
				}

				// Impulse strength is distance times 3.73, for example 4 gives 14.92. rCount goes
				// out as value4 so Delay_s_2 knows whether this is the last dash.
				photonView.RPC("Sends_3",PhotonTargets.All,tf.position,p_ctr.tf.forward*dashDis,dashDis*3.73f,rCount);

				// Ends the recast window after 10 s.
				StartCoroutine(rtCheck());
			}
		}else{
			// 쿨타임 체크
			if(PhotonNetwork.time<rTimer){
				return;
			}
			rTimer=PhotonNetwork.time+0.5d;
			rCount-=1;

			// 마지막 카운트 시 쿨타임 부여
			if(rCount==0){
				// On the last recast the level is read again to compute and show the full
				// cooldown.
				int nCode=mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3])-1;
				float durationTime=mg_b.GetInst.d_float(mg_ps.GetInst.ps[16].sList[4].cValue[nCode])*(1f-(p_ctr.p_sta.cur_stat(7)*0.01f));
				StartCoroutine(p_ctr.p_sta.coolView(4, durationTime));
			}

			// Same wall probe as the first dash, starting again from the caster's current position
			// and facing.
			float dashDis=4f;
			for(int i=0;i<40;i++){
				Collider[] hitColliders=Physics.OverlapSphere(new Vector3(p_ctr.tf.position.x,0,p_ctr.tf.position.z)+p_ctr.tf.forward*dashDis,0.5f);
				bool check=false;
				for(int j=0;j<hitColliders.GetLength(0);j++){
					if(hitColliders[j]!=null){
						if(hitColliders[j].CompareTag("Wall")){
							check=true;
							j=hitColliders.GetLength(0);
						}
					}
				}
				if(!check){
					i=40;
				}else{
					dashDis-=0.1f;
				}
			}

			photonView.RPC("Sends_3",PhotonTargets.All,tf.position,p_ctr.tf.forward*dashDis,dashDis*3.73f,rCount);
		}
	}

	/// <summary>
	/// Clears the recast state and hides sObjList[3] only on this client, so a third press after 10
	/// s starts a fresh dash.
	/// </summary>
	IEnumerator rtCheck(){
		yield return new WaitForSeconds(10f);
		rCount=0;
		rTimer=0;
		sObjList[3].SetActive(false);
	}

	/// <summary>
	/// Navigation is turned off and the rigidbody is made non-kinematic with gravity, so the
	/// impulse moves the body. Velocity is zeroed first, so leftover motion doesn't add to the
	/// dash.
	/// </summary>
	[PunRPC] void Sends_3(Vector3 value, Vector3 value2, float value3, int value4){
		mg_g.GetInst.cpAudioPlay(p_ctr,158);
		p_ctr.Navi.enabled=false;
		p_ctr.LooAtPosition(new Vector3((value+value2).x,p_ctr.tf.position.y,(value+value2).z));
		p_ctr.Navi.enabled=false;
		p_ctr.rigid.isKinematic=false;
		p_ctr.rigid.useGravity=true;
		p_ctr.rigid.velocity=Vector3.zero;
		// tf.forward is read after LooAtPosition, so the push follows the new facing toward value
		// plus value2.
		p_ctr.rigid.AddForce(tf.forward*value3,ForceMode.Impulse);

		// CC
		if(p_ctr.p_cc.ccEndCoroutine!=null){
			StopCoroutine(p_ctr.p_cc.ccEndCoroutine);
		}
		p_ctr.p_cc.ccEndCoroutine=p_ctr.p_cc.ccEnd(1,0.35f);
		StartCoroutine(p_ctr.p_cc.ccEndCoroutine);

		// 애니메이션 ---------------------
		p_ctr.animLock=false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_3");
		p_ctr.anim.SetInteger("state",13);
		StartCoroutine(animResets_3(p_ctr,13,0.35f));
		sObjList[3].SetActive(false);
		// Passes the remaining recast count, which becomes a float parameter.
		StartCoroutine(Delay_s_2(value4));
	}

	/// <summary>
	/// Re-shows sObjList[3] after 0.05 s, and 0.3 s later the controlling client fires at up to
	/// three enemies within 6 units. With value4 at 0 (the last dash) the object is hidden at the
	/// end; otherwise it stays until rtCheck.
	/// </summary>
	IEnumerator Delay_s_2(float value4){
		yield return new WaitForSeconds(0.05f);
		sObjList[3].SetActive(true);
		yield return new WaitForSeconds(0.3f);
		if(p_ctr.control){
			// The fixed size of 3 caps the targets. Reaching 3 sets i to the count, which ends the
			// loop.
			p_ctr[] targetTemp=new p_ctr[3];
			int targetCount=0;

			// cp 먼저 체크
			for(int i=0;i<mg_g.GetInst.playerList.Count;i++){
				if(mg_g.GetInst.playerList[i]!=null){
					if(mg_g.GetInst.playerList[i].objectType==objectType.Cp){
						// A unit qualifies only at full body alpha, while active, on a team other
						// than None and other than the caster's, and within 6 units in the XZ
						// plane.
						if(mg_g.GetInst.playerList[i].mg_bar.bodySprite.alpha==1){
							if(mg_g.GetInst.playerList[i].gameObject.GetActive()){
								if(mg_g.GetInst.playerList[i].team!=teamType.None && mg_g.GetInst.playerList[i].team!=p_ctr.team){
									Vector3 pos0=new Vector3(tf.position.x,0,tf.position.z);
									Vector3 pos1=new Vector3(mg_g.GetInst.playerList[i].transform.position.x,0,mg_g.GetInst.playerList[i].transform.position.z);
									
									float targetDis=Vector3.Distance(pos0,pos1);
									if(targetDis<=6f){
										targetTemp[targetCount]=mg_g.GetInst.playerList[i];
										targetCount++;
										if(targetCount>=3){
											i=mg_g.GetInst.playerList.Count;
										}
									}
								}
							}
						}
					}
				}
			}

			// mo 체크
			if(targetCount<3){
				// Mo units from pList fill only the slots left after Cp units from playerList, so
				// Cp targets take priority.
				for(int i=0;i<mg_g.GetInst.pList.Count;i++){
					if(mg_g.GetInst.pList[i]!=null){
						if(mg_g.GetInst.pList[i].objectType==objectType.Mo){
							if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha==1){
								if(mg_g.GetInst.pList[i].gameObject.GetActive()){
									if(mg_g.GetInst.pList[i].team!=teamType.None && mg_g.GetInst.pList[i].team!=p_ctr.team){
										Vector3 pos0=new Vector3(tf.position.x,0,tf.position.z);
										Vector3 pos1=new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z);
										
										float targetDis=Vector3.Distance(pos0,pos1);
										if(targetDis<=6f){
											targetTemp[targetCount]=mg_g.GetInst.pList[i];
											targetCount++;
											if(targetCount>=3){
												i=mg_g.GetInst.pList.Count;
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// Unfilled slots stay null and are skipped. Each target gets its own RPC with a fresh
			// UID.
			for(int i=0;i<targetTemp.GetLength(0);i++){
				if(targetTemp[i]!=null){
					photonView.RPC("Sends_3_bullet",PhotonTargets.All,targetTemp[i].view.viewID,0,UnityEngine.Random.Range(1,999999));
				}
			}
		}

		if(value4==0){
			sObjList[3].SetActive(false);
		}
	}

	/// <summary>
	/// Takes an object from pool 70, 1.3 units above the caster, and aims it at the target resolved
	/// from its viewID. If the target can't be found, nothing is spawned.
	/// </summary>
	[PunRPC] void Sends_3_bullet(int value, int value2, int value3){
		p_ctr target0=mg_g.GetInst.searchTarget(value);
		if(target0==null){return;}

		GameObject objTemp=mg_g.GetInst.sObjPool[70].poolTemp.NewItem(mg_g.GetInst.sObjList[70]);
		objTemp.transform.position=p_ctr.tf.position+new Vector3(0,1.3f,0);
		pb_16_3 scriptTemp=objTemp.GetComponent<pb_16_3>();
		scriptTemp.UID=value3;
		scriptTemp.owner=p_ctr;
		scriptTemp.owner_p_16=this;
		scriptTemp.target=target0;
		bulletList_s_3.Add(scriptTemp);
		mg_g.GetInst.cpAudioPlay(p_ctr, 153);
	}

	/// <summary>
	/// Resets to state 0 only if the given state is still playing, and leaves animLock unchanged.
	/// </summary>
	public IEnumerator animResets_3(p_ctr value, int state, float time){
		yield return new WaitForSeconds(time);
		if(value.anim.GetInteger("state")==state){
			value.anim.SetInteger("state",0);
		}
	}

	/// <summary>
	/// Same UID removal and hit effect pattern, for the dash projectiles.
	/// </summary>
	[PunRPC] void Sendremove_s_3(int uid, int index, Vector3 pos){
		for(int i=0;i<bulletList_s_3.Count;i++){
			if(bulletList_s_3[i].UID==uid){
				StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_3[i].gameObject,0,index));
				bulletList_s_3.RemoveAt(i);
			}
		}

		GameObject objTemp=mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
		objTemp.transform.position=pos;
		StartCoroutine(mg_g.GetInst.poolOff(objTemp,1,64));
	}

	/// <summary>
	/// Moves this object to the position sent by the RPC.
	/// </summary>
	[PunRPC] void Sendinfo(Vector3 value){
		tf.position=value;
	}

	// 주인공 팀 몹 > 주인공 적(플레이어, 몹) 탐색
	void searchTargetFunc_near(float value){
		if(mg_g.GetInst.stTemp==0){return;}

		if(p_ctr.control){
			p_ctr target0=null;
			float tempDis=float.PositiveInfinity;

			for(int i=0;i<mg_g.GetInst.pList.Count;i++){
				if(mg_g.GetInst.pList[i]!=null){
					if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha==1){
						if(mg_g.GetInst.pList[i].gameObject.GetActive()){
							if(mg_g.GetInst.pList[i].team!=teamType.None && mg_g.GetInst.pList[i].team!=p_ctr.team){
								Vector3 pos0=new Vector3(tf.position.x,0,tf.position.z);
								Vector3 pos1=new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z);
								
								float targetDis=Vector3.Distance(pos0,pos1);
								if(targetDis<=value && targetDis<tempDis){
									RaycastHit hit;
									if(Physics.Raycast(pos0,pos1-pos0,out hit,value)){
										if(!hit.collider.CompareTag("Wall")){
											tempDis=targetDis;
											target0=mg_g.GetInst.pList[i];
										}
									}
								}
							}
						}
					}
				}
			}

			target=target0;
		}
	}

	// 주인공 팀 몹> 적 본체(플레이어) > 적 펫 (안개 속에 포탑 근처서 owner와 pet을 넘나드는 기현상 방지)
	void searchTargetFunc_cp_mo(float value){
		if(mg_g.GetInst.stTemp==0){return;}

		if(p_ctr.control){
			p_ctr target0=null;
			float tempDis=float.PositiveInfinity;

			for(int i=0;i<mg_g.GetInst.pList.Count;i++){
				if(mg_g.GetInst.pList[i]!=null){
					if(mg_g.GetInst.pList[i].objectType==objectType.Cp){
						if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha==1){
							if(mg_g.GetInst.pList[i].gameObject.GetActive()){
								if(mg_g.GetInst.pList[i].team!=teamType.None && mg_g.GetInst.pList[i].team!=p_ctr.team){
									Vector3 pos0=new Vector3(tf.position.x,0,tf.position.z);
									Vector3 pos1=new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z);
									
									float targetDis=Vector3.Distance(pos0,pos1);
									if(targetDis<=value && targetDis<tempDis){
										RaycastHit hit;
										if(Physics.Raycast(pos0,pos1-pos0,out hit,value)){
											if(!hit.collider.CompareTag("Wall")){

												tempDis=targetDis;
												target0=mg_g.GetInst.pList[i];
											}
										}
									}
								}
							}
						}
					}
				}
			}

			// cp가 없으면 mo 검색
			if(target0==null){
				for(int i=0;i<mg_g.GetInst.pList.Count;i++){
					if(mg_g.GetInst.pList[i]!=null){
						if(mg_g.GetInst.pList[i].objectType==objectType.Mo){
							if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha==1){
								if(mg_g.GetInst.pList[i].gameObject.GetActive()){
									if(mg_g.GetInst.pList[i].team!=teamType.None && mg_g.GetInst.pList[i].team!=p_ctr.team){
										Vector3 pos0=new Vector3(tf.position.x,0,tf.position.z);
										Vector3 pos1=new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z);
										
										float targetDis=Vector3.Distance(pos0,pos1);
										if(targetDis<=value && targetDis<tempDis){
											RaycastHit hit;
											if(Physics.Raycast(pos0,pos1-pos0,out hit,value)){
												if(!hit.collider.CompareTag("Wall")){
													tempDis=targetDis;
													target0=mg_g.GetInst.pList[i];
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			target=target0;
		}
	}

	// 주인공 팀 몹> 적(플레이어) > 적 펫 (한방에 적 캠프 또는 타워를 터뜨리는 것을 방지)
	void searchTargetFunc_seq_cp(float value){
		if(mg_g.GetInst.stTemp==0){return;}

		if(p_ctr.control){
			p_ctr target0=null;
			float tempDis=float.PositiveInfinity;

			for(int i=0;i<mg_g.GetInst.pList.Count;i++){
				if(mg_g.GetInst.pList[i]!=null){
					if(mg_g.GetInst.pList[i].objectType==objectType.Cp){
						if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha==1){
							if(mg_g.GetInst.pList[i].gameObject.GetActive()){
								if(mg_g.GetInst.pList[i].team!=teamType.None && mg_g.GetInst.pList[i].team!=p_ctr.team){
									Vector3 pos0=new Vector3(tf.position.x,0,tf.position.z);
									Vector3 pos1=new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z);
									
									float targetDis=Vector3.Distance(pos0,pos1);
									if(targetDis<=value && targetDis<tempDis){
										RaycastHit hit;
										if(Physics.Raycast(pos0,pos1-pos0,out hit,value)){
											if(!hit.collider.CompareTag("Wall")){

												tempDis=targetDis;
												target0=mg_g.GetInst.pList[i];
											}
										}
									}
								}
							}
						}
					}
				}
			}

			if(target0==null){
				for(int i=0;i<mg_g.GetInst.pList.Count;i++){
					if(mg_g.GetInst.pList[i]!=null){
						if(mg_g.GetInst.pList[i].objectType!=objectType.Cp){
							if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha==1){
								if(mg_g.GetInst.pList[i].gameObject.GetActive()){
									if(mg_g.GetInst.pList[i].team!=teamType.None && mg_g.GetInst.pList[i].team!=p_ctr.team){
										Vector3 pos0=new Vector3(tf.position.x,0,tf.position.z);
										Vector3 pos1=new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z);
										
										float targetDis=Vector3.Distance(pos0,pos1);
										if(targetDis<=value && targetDis<tempDis){
											RaycastHit hit;
											if(Physics.Raycast(pos0,pos1-pos0,out hit,value)){
												if(!hit.collider.CompareTag("Wall")){

													tempDis=targetDis;
													target0=mg_g.GetInst.pList[i];
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}

			target=target0;
		}
	}

	// 주인공 팀 몹> 적 본체(플레이어)
	void searchTargetFuncs_cp(float value){
		if(mg_g.GetInst.stTemp==0){return;}

		if(p_ctr.control){
			p_ctr target0=null;
			float tempDis=float.PositiveInfinity;

			for(int i=0;i<mg_g.GetInst.pList.Count;i++){
				if(mg_g.GetInst.pList[i]!=null){
					if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha==1){
						if(mg_g.GetInst.pList[i].gameObject.GetActive()){
							if(mg_g.GetInst.pList[i].objectType==objectType.Cp){
								if(mg_g.GetInst.pList[i].team!=teamType.None && mg_g.GetInst.pList[i].team!=p_ctr.team){

									Vector3 pos0=new Vector3(tf.position.x,0,tf.position.z);
									Vector3 pos1=new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z);
									
									float targetDis=Vector3.Distance(pos0,pos1);
									if(targetDis<=value && targetDis<tempDis){
										RaycastHit hit;
										if(Physics.Raycast(pos0,pos1-pos0,out hit,value)){
											if(!hit.collider.CompareTag("Wall")){
												tempDis=targetDis;
												target0=mg_g.GetInst.pList[i];
											}
										}
									}
								}
							}
						}
					}
				}
			}

			target=target0;
		}
	}

	// button_script 용
	void searchTargetFuncs_cp_lowhp(float value, int type){
		if(mg_g.GetInst.stTemp==0){return;}

		//(type)0 : 모든 유닛
		//(type)1 : 팀원만
		//(type)2 : 팀원제외 모두

		if(p_ctr.control){
			p_ctr target0=null;
			float curHp=float.PositiveInfinity;

			for(int i=0;i<mg_g.GetInst.pList.Count;i++){
				if(mg_g.GetInst.pList[i]!=null && mg_g.GetInst.pList[i]!=this.p_ctr){
					if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha==1){
						if(mg_g.GetInst.pList[i].uObjsw && mg_g.GetInst.pList[i].gameObject.GetActive()){
							if(mg_g.GetInst.pList[i].objectType==objectType.Cp || mg_g.GetInst.pList[i].objectType==objectType.Mo){
								// 아군 || 적군
								if(type==0
								|| type==1 && mg_g.GetInst.pList[i].team==p_ctr.team
								|| type==2 && mg_g.GetInst.pList[i].team!=p_ctr.team){
								
									Vector3 pos0=new Vector3(tf.position.x,0,tf.position.z);
									Vector3 pos1=new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z);
									
									float targetDis=Vector3.Distance(pos0,pos1);
									if(targetDis<=value){
										float curHpTemp=mg_g.GetInst.pList[i].p_sta.cur_stat(0)-(mg_g.GetInst.pList[i].p_sta.tValue_0-mg_g.GetInst.pList[i].p_sta.tValue_0_r);
										if(curHpTemp<curHp){
											curHp=curHpTemp;
											target0=mg_g.GetInst.pList[i];
										}
									}
								}
							}
						}
					}
				}
			}

			target=target0;
		}
	}

	/// <summary>
	/// Wraps a transform array per skin, because Unity's inspector does not serialize jagged
	/// arrays.
	/// </summary>
	[System.Serializable] public class bpClass{public Transform[] tf;}
}
