/*
 * Runs one networked character's five skill buttons over Photon. Each btn_ method runs on the
 * controlling client: it checks availability, sets the cooldown in p_ctr.p_sta.btnTime, and
 * broadcasts a [PunRPC] that plays animation, sound and pooled effects on every client. Damage is
 * computed after short coroutine delays, and only where p_ctr.control is true. It uses a shared
 * mitigation formula plus bonuses from two kinds of pooled markers on enemies: pb_5_p marks placed
 * automatically every three seconds, and pb_5_3 stacks placed by button 4. s2Count carries the
 * button-3 state into the following basic attacks, and the search functions write their pick into
 * target before the caller reads it.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// RPCs are invoked by their name strings through photonView.RPC, so renaming any [PunRPC] method
/// silently breaks the calls that name it.
/// </summary>
public class p_5 : Photon.MonoBehaviour {

	/// <summary>
	/// Owning character; its control flag decides which client owns hits, cooldowns and marker
	/// bookkeeping, and the others only replay visuals.
	/// </summary>
	public p_ctr p_ctr;
	/// <summary>
	/// Cached in Awake; the searches measure from this position, while many other steps read
	/// p_ctr.tf, so both are expected to follow the same body.
	/// </summary>
	public Transform tf;
	/// <summary>
	/// Click handlers copied by index onto the shared mg_key buttons, so this array must be at
	/// least as long as mg_key.GetInst.btnScript.
	/// </summary>
	public UIEventTrigger[] btnScript;
	/// <summary>
	/// Object set for one skin; s2ObjView shows at most one entry at a time, and Awake needs at
	/// least two entries per skin.
	/// </summary>
	[System.Serializable] public class s2Class{ public GameObject[] obj; }
	/// <summary>
	/// Indexed by p_ctr.skinCode, so it needs an entry for every skin code the character can have.
	/// </summary>
	public s2Class[] s2Obj;
	/// <summary>
	/// Written only by the search functions on the controlling client and read right after by btn_0
	/// and btn_4; it is null when nothing qualified.
	/// </summary>
	public p_ctr target;
	public bool buttonMoving;
	/// <summary>
	/// Set once the skill bar is wired, here or through Sendstop_sb, and it stops the setBtn
	/// polling loop.
	/// </summary>
	public bool btnCheck;
	/// <summary>
	/// Only entry 1 is used here: Sends_1 shows it and Delay_s_1_off hides it 0.8 s later.
	/// </summary>
	public GameObject[] sObjList;
	/// <summary>
	/// Marks this caster placed. Entries are never removed; loops skip null and inactive ones, and
	/// on non-controlling clients nothing is added at all.
	/// </summary>
	public System.Collections.Generic.List<pb_5_p>pList = new System.Collections.Generic.List<pb_5_p>();
	/// <summary>
	/// -1 idle, 2 right after button 3 on the controller, 1 after the first empowered basic attack;
	/// the second empowered attack returns it to -1.
	/// </summary>
	public int s2Count = -1;
	/// <summary>
	/// Stacks placed by button 4. Every client adds to it, because Sends_3_off must find an entry
	/// by UID on each client.
	/// </summary>
	public System.Collections.Generic.List<pb_5_3>rList = new System.Collections.Generic.List<pb_5_3>();
	/// <summary>
	/// Handle to the running heal-pulse loop, kept so a new Sends_3_1 can stop the previous loop
	/// before starting its own.
	/// </summary>
	private System.Collections.IEnumerator s_3_1Coroutine;

	/// <summary>
	/// Hides the first two objects of every skin set and resets s2Count, so no button-3 visuals
	/// show at spawn.
	/// </summary>
	void Awake(){

		tf = transform;

		for (int i = 0; i < s2Obj.GetLength (0); i++)
		{
			s2Obj[i].obj[0].SetActive(false);
			s2Obj[i].obj[1].SetActive(false);
		}

		s2Count = -1;

	}

	/// <summary>
	/// Each enable starts fresh copies of both loops; setBtn ends at once if btnCheck is already
	/// true.
	/// </summary>
	void OnEnable() {

		StartCoroutine (setBtn ());
		StartCoroutine (setps());

	}

	/// <summary>
	/// Retries once a second because p_ctr.control may not be set yet on the first frames;
	/// non-controlling clients keep polling until Sendstop_sb arrives.
	/// </summary>
	IEnumerator setBtn(){

		while(!btnCheck){
			yield return new WaitForSeconds(1.0f);
			setBtnFunc();
		}

	}

	/// <summary>
	/// Only the controlling client rewires the global skill bar. It copies this character's click
	/// handlers, sets the five sprite names, then tells every client to stop polling.
	/// </summary>
	void setBtnFunc(){

		if (p_ctr.control) {
			for (int i = 0; i < mg_key.GetInst.btnScript.GetLength (0); i++) {
				mg_key.GetInst.btnScript [i].onClick = btnScript [i].onClick;
			}
			mg_key.GetInst.barList [0].skillSprite.spriteName = "s_1";
			mg_key.GetInst.barList [1].skillSprite.spriteName = "s_5_0";
			mg_key.GetInst.barList [2].skillSprite.spriteName = "s_5_1";
			mg_key.GetInst.barList [3].skillSprite.spriteName = "s_5_2";
			mg_key.GetInst.barList [4].skillSprite.spriteName = "s_5_3";
			btnCheck = true;
			// Sent to All so the loops on remote copies end too, since their p_ctr.control is
			// false and they would otherwise poll forever.
			photonView.RPC ("Sendstop_sb", PhotonTargets.All);
		}

	}

	/// <summary>
	/// Receiving end of setBtnFunc's broadcast; it only ends setBtn on this client.
	/// </summary>
	[PunRPC]
	void Sendstop_sb(){

		btnCheck = true;

	}

	/// <summary>
	/// Never ends by itself because roop is never cleared; it stops only when Unity stops the
	/// object's coroutines. Marks are placed on the controlling client every three seconds.
	/// </summary>
	IEnumerator setps(){
		
		bool roop = true;

		while (roop) {
			yield return new WaitForSeconds (3.0f);
			if (p_ctr.control) {
				psFunc();
			}
		}

	}

	/// <summary>
	/// Places one mark on each nearby enemy champion that lacks one. The mark spawns locally with a
	/// random UID, expiry and facing index, and the same values go to the other clients through
	/// Sends_p so all copies agree.
	/// </summary>
	public void psFunc(){

		Vector3 pTemp = tf.position;
		pTemp.y = 0.0f;
	
		for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
			// Qualifies only enemy Cp objects other than this character; unlike the searches, it
			// does not check team None or health-bar alpha.
			if (mg_g.GetInst.pList [i] != null && mg_g.GetInst.pList [i].team != p_ctr.team && mg_g.GetInst.pList [i].objectType == objectType.Cp && mg_g.GetInst.pList [i] != p_ctr) {
				bool oTemp = false;
				// An enemy already holding an active mark from this caster is skipped, so at most
				// one live mark per target comes from this loop.
				for(int j = 0; j < pList.Count; j++){
					if(pList[j] != null && pList[j].gameObject.GetActive() && pList[j].target == mg_g.GetInst.pList [i]){
						oTemp = true;
					}
				}
				if(!oTemp){
					Vector3 dTemp = mg_g.GetInst.pList [i].tf.position;
					dTemp.y = 0.0f;
					float targetDis = Vector3.Distance(pTemp, dTemp);
					// Distance is measured on the ground plane (y zeroed), so height differences
					// do not count; a target 6.9 units away horizontally qualifies.
					if(targetDis < 7.0f){
						GameObject objTemp = mg_g.GetInst.sObjPool[37].poolTemp.NewItem(mg_g.GetInst.sObjList[37]);
						objTemp.transform.position = new Vector3(mg_g.GetInst.pList [i].tf.position.x, 0.0f, mg_g.GetInst.pList [i].tf.position.z);
						pb_5_p scriptTemp = objTemp.GetComponent<pb_5_p>();
						// Random.Range with ints excludes the upper bound, giving UIDs 1 to
						// 999998.
						scriptTemp.UID = Random.Range(1, 999999);
						scriptTemp.owner = p_ctr;
						scriptTemp.owner_p_5 = this;
						scriptTemp.target = mg_g.GetInst.pList [i];
						// Absolute expiry in shared network time: 15 s from now, identical on
						// every client.
						double tTemp = PhotonNetwork.time + 15.0f;
						// Picks 0 to 3, the side the attacker must later stand on: 0 is +z, 1 is
						// -z, 2 is -x, 3 is +x from the target.
						int dirTemp = Random.Range(0, 4);
						scriptTemp.setInit(tTemp, dirTemp);
						// Sent to Others because the local copy already exists; the target travels
						// as its view ID.
						photonView.RPC("Sends_p", PhotonTargets.Others, mg_g.GetInst.pList [i].view.viewID, tTemp, scriptTemp.UID, dirTemp);
						if(p_ctr.control){
							pList.Add(scriptTemp);
						}
					}
				}
			}
		}

	}

	/// <summary>
	/// Rebuilds a mark from psFunc on a remote client, using the sender's UID, expiry and side so
	/// it matches the owner's copy.
	/// </summary>
	[PunRPC]
	void Sends_p(int value, double value2, int value3, int value4){
	
		p_ctr p_ctrTemp = mg_g.GetInst.searchTarget (value);
		
		// Nothing is spawned if the target's view ID no longer resolves on this client.
		if (p_ctrTemp == null) {
			return;	
		}
		
		GameObject objTemp = mg_g.GetInst.sObjPool[37].poolTemp.NewItem(mg_g.GetInst.sObjList[37]);
		objTemp.transform.position = new Vector3(p_ctrTemp.tf.position.x, 0.0f, p_ctrTemp.tf.position.z);
		pb_5_p scriptTemp = objTemp.GetComponent<pb_5_p>();
		scriptTemp.UID = value3;
		scriptTemp.owner = p_ctr;
		scriptTemp.owner_p_5 = this;
		scriptTemp.target = p_ctrTemp;
		scriptTemp.setInit(value2, value4);

		// Remote clients do not track marks in pList; only the controlling client consumes them in
		// its damage code.
		if (p_ctr.control) {
			pList.Add(scriptTemp);
		}

	}
	
	/// <summary>
	/// Basic attack. It picks a target within 2.3 units, starts a cooldown and broadcasts Senda;
	/// nothing happens when no target is found.
	/// </summary>
	public void btn_0(){

		// A true result blocks the press.
		if (p_ctr.btnEnableCheck (0, p_ctr.Navi.enabled)) {
			return;
		}
		
		// Champions are preferred; any other enemy within range is considered only when no
		// champion qualifies.
		searchTargetFunc_seq_cp (2.3f);

		if (target != null) {

			// Cooldown is the inverse of stat 8: a value of 1.25 gives 0.8 s.
			float cTemp = 1 / (p_ctr.p_sta.cur_stat (8));
			
			p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + cTemp;
			
			StartCoroutine (p_ctr.p_sta.coolView (0, cTemp));

			float animTemp = 0.0f;

			// Switches between 0.1 and 0.0 each attack, so consecutive attacks alternate the sub_2
			// blend value.
			if(p_ctr.anim.GetFloat ("sub_2") == 0.0f){
				animTemp = 0.1f;
			}
			else{
				animTemp = 0.0f;
			}

			// Carries the caster's current s2Count so every client shows the same button-3 visuals
			// for this swing.
			photonView.RPC ("Senda", PhotonTargets.All, target.view.viewID, animTemp, tf.position, target.tf.position, s2Count);

		}
		
	}
	
	/// <summary>
	/// Plays one basic attack on every client and, on the controlling client only, schedules its
	/// damage.
	/// </summary>
	[PunRPC]
	void Senda(int value, float value2, Vector3 value3, Vector3 value4, int value5){
	
		mg_g.GetInst.cpAudioPlay (p_ctr, 64);
		
		if(p_ctr.Navi.enabled){
			// Setting the destination to the caster's own position stops the path it was
			// following.
			p_ctr.Navi.SetDestination (value3);
		}
		
		p_ctr.LooAtPosition (new Vector3 (value4.x, p_ctr.tf.position.y, value4.z));

		p_ctr.animLock = false;
		
		p_ctr.anim.SetTime (0.0);
		
		p_ctr.anim.Play ("attack");
		p_ctr.anim.SetInteger ("state", 2);
		p_ctr.anim.SetFloat ("sub_2", value2);
		
		// Returns the animator to state 0 after 0.35 s, unless another action changed the state
		// meanwhile.
		StartCoroutine (animReseta(p_ctr, 2, 0.35f));

		// 2 reveals the second skin object (the first empowered swing); 1 hides them all (the
		// second); -1 leaves them alone.
		if (value5 == 2) {
			StartCoroutine (wpFunc(1));
		} 
		else if (value5 == 1) {
			StartCoroutine (wpFunc(-1));
		}

		// The damage coroutine reads the controller's own s2Count at this moment, not value5.
		if (p_ctr.control) {
			StartCoroutine (Delaya (value, s2Count));
		}
		
	}

	IEnumerator wpFunc(int value){

		yield return new WaitForSeconds(0.25f);

		s2ObjView (value);
		
	}
	
	/// <summary>
	/// Deals basic-attack damage 0.25 s after the swing. It adds mark and stack bonuses, applies
	/// the s2Count effect, then lifesteal. Self-hits and vanished targets are ignored.
	/// </summary>
	IEnumerator Delaya(int value, int value2){
	
		yield return new WaitForSeconds(0.25f);
		
		p_ctr temp = mg_g.GetInst.searchTarget (value);
		
		if (temp != null && temp != p_ctr) {
			
			float criDmgTemp = p_ctr.criCheck(p_ctr, temp);
			float npTemp = p_ctr.p_sta.cur_stat (2) * criDmgTemp;
			float s1Temp = p_ctr.p_sta.cur_stat (10);
			float s2Temp = temp.p_sta.cur_stat (4);
			float s3Temp = temp.p_sta.cur_stat (18);
			// Example: stat 2 = 200 with a crit factor of 1.5 gives 300; target stat 4 = 60
			// against attacker stat 10 = 20 gives 100/140; target stat 18 = 10 gives 0.9; the
			// result is about 192.9.
			float rs = npTemp * (100 / (s2Temp - s1Temp + 100)) * ((100 - s3Temp) * 0.01f);

			int hitSound = 65;

			// Consumes at most one mark on this target; the loop is ended by setting i to Count
			// once one pays out.
			for(int i = 0; i < pList.Count; i++){
				if(pList[i] != null && pList[i].gameObject.GetActive() && pList[i].target == temp){
					bool pCheck = false;
					// Points from the target toward the attacker, flattened, so the cones below
					// describe which side of the target the attacker stands on.
					Vector3 dirTemp = new Vector3 (p_ctr.tf.position.x, 0.0f, p_ctr.tf.position.z) - new Vector3 (temp.tf.position.x, 0.0f, temp.tf.position.z);
					float angle = Vector3.Angle (new Vector3 (0.0f, 0.0f, 1.0f), dirTemp);
					// A mark pays only if the attacker is within 45° of the axis matching its
					// dirIndex; standing anywhere else leaves the mark in place.
					if(pList[i].dirIndex == 0 && angle <= 45.0f){
						pList[i].offObj();
						pCheck = true;
					}
					else{
						angle = Vector3.Angle (new Vector3 (0.0f, 0.0f, -1.0f), dirTemp);
						if(pList[i].dirIndex == 1 && angle <= 45.0f){
							pList[i].offObj();
							pCheck = true;
						}
						else{
							angle = Vector3.Angle (new Vector3 (-1.0f, 0.0f, 0.0f), dirTemp);
							if(pList[i].dirIndex == 2 && angle <= 45.0f){
								pList[i].offObj();
								pCheck = true;
							}
							else{
								angle = Vector3.Angle (new Vector3 (1.0f, 0.0f, 0.0f), dirTemp);
								if(pList[i].dirIndex == 3 && angle <= 45.0f){
									pList[i].offObj();
									pCheck = true;
								}
							}
						}
					}
					if(pCheck){
						// Bonus is a percentage of the target's stat 0 plus a ratio of the
						// attacker's bonus stat 2, both taken from row 0 of table 5.
						float mhTemp = temp.p_sta.cur_stat(0) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value1[0]) * 0.01f;
						float aaTemp = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value2[0]);
						rs += mhTemp + aaTemp;
						hitSound = 75;
						i = pList.Count;
						float mtTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value3[0]);
						float mvTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value4[0]);
						// Consuming a mark also sends a timed buff and a Sendpu amount, whose flat
						// part grows with cLvFunc.
						p_ctr.photonView.RPC ("Send_bf", PhotonTargets.All, 14, mtTemp, mvTemp, PhotonNetwork.time, 9);
						float bhTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value5[0]);
						float lhTemp = System.Convert.ToSingle(p_ctr.p_sta.cLvFunc ()) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value6[0]);
						p_ctr.p_sta.photonView.RPC("Sendpu",PhotonTargets.All, bhTemp + lhTemp);
					}
				}
			}

			// Uses only the first active stack on this target, and only if button 4 has a level;
			// each hit turns off one side of the stack.
			for(int i = 0; i < rList.Count; i++){
				if(rList[i] != null && rList[i].gameObject.GetActive() && rList[i].target == temp){
					int slTemp4 = mg_b.GetInst.d_int (p_ctr.p_sta.spValue[3]) - 1;
					if(slTemp4 >= 0){
						Vector3 dirTemp = new Vector3 (p_ctr.tf.position.x, 0.0f, p_ctr.tf.position.z) - new Vector3 (temp.tf.position.x, 0.0f, temp.tf.position.z);
						float angle = Vector3.Angle (new Vector3 (0.0f, 0.0f, 1.0f), dirTemp);
						// The four 45° cones together cover every horizontal direction, so exactly
						// one Sends_3_off goes out, with the first matching side winning on a tie.
						if(angle <= 45.0f){
							photonView.RPC("Sends_3_off", PhotonTargets.All, 0, rList[i].UID);
						}
						else{
							angle = Vector3.Angle (new Vector3 (0.0f, 0.0f, -1.0f), dirTemp);
							if(angle <= 45.0f){
								photonView.RPC("Sends_3_off", PhotonTargets.All, 1, rList[i].UID);
							}
							else{
								angle = Vector3.Angle (new Vector3 (-1.0f, 0.0f, 0.0f), dirTemp);
								if(angle <= 45.0f){
									photonView.RPC("Sends_3_off", PhotonTargets.All, 2, rList[i].UID);
								}
								else{
									angle = Vector3.Angle (new Vector3 (1.0f, 0.0f, 0.0f), dirTemp);
									if(angle <= 45.0f){
										photonView.RPC("Sends_3_off", PhotonTargets.All, 3, rList[i].UID);
									}
								}
							}
						}

						// Stack bonus values are looked up by button 4's level index, unlike the
						// mark bonus, which always reads index 0.
						float mhTemp = temp.p_sta.cur_stat(0) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [4].value0[slTemp4]) * 0.01f;
						float aaTemp = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [4].value1[slTemp4]);
						rs += mhTemp + aaTemp;
						hitSound = 75;
						i = rList.Count;
					}
				}
			}

			// Button-3 effects need its level; a stored level of 0 gives -1 and skips them.
			int slTemp = mg_b.GetInst.d_int (p_ctr.p_sta.spValue[2]) - 1;
			
			if (slTemp >= 0) {
				// First empowered swing: applies crowd-control type 5 with a duration and value
				// from table row 3, then moves the state to 1.
				if (value2 == 2) {
					s2Count = 1;
					float mrtTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [3].value1[slTemp]);
					float mrvTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [3].value2[slTemp]);
					float[] cTemp = new float[2];
					cTemp[0] = mrtTemp;
					cTemp[1] = mrvTemp;
					temp.p_cc.ccFunc (5, cTemp, temp, p_ctr);
					hitSound = 72;
				} 
				else if (value2 == 1) {
					s2Count = -1;
					float chTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [3].value4[slTemp]) * 0.01f;
					// Second empowered swing: scales damage by a percentage, e.g. 150 becomes
					// ×1.5, then ends the empowered state.
					rs *= chTemp;
					hitSound = 73;
				}
			}
			
			// Passes the crit factor so the hit can be shown as a critical.
			temp.p_sta.func_Hit (rs, p_ctr.view.viewID, hitSound, reason_type.na, true, criDmgTemp);
			 
			// Lifesteal of stat 12 percent of the damage, skipped for Tw and Nx targets: 200
			// damage at 10 heals 20.
			if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx) {
				float haTemp = rs * p_ctr.p_sta.cur_stat (12) * 0.01f;
				if (haTemp > 0.0f) {
					p_ctr.p_sta.photonView.RPC ("Sendha", PhotonTargets.All, haTemp);		
				}
			}
		
		}
		
	}
	
	/// <summary>
	/// Clears the state only if it still matches, so a newer animation is not overwritten.
	/// </summary>
	public IEnumerator animReseta(p_ctr value, int state, float time){
		
		yield return new WaitForSeconds(time);
		
		if(value.anim.GetInteger("state") == state){
			value.anim.SetInteger("state", 0);
		}
	}

	/// <summary>
	/// Dash. It probes forward for walls, picks a target near the landing point, and broadcasts
	/// Sends_0; the cooldown starts even when no target is found.
	/// </summary>
	public void btn_1(){

		if (p_ctr.btnEnableCheck (1, p_ctr.Navi.enabled)) {
			return;
		}
		
		int slTemp = mg_b.GetInst.d_int (p_ctr.p_sta.spValue [0]) - 1;
		
		if (slTemp >= 0) {
			
			// Table cooldown reduced by stat 7 percent: 10 s with stat 7 = 20 gives 8 s.
			float cTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [1].cValue [slTemp]) * (1 - p_ctr.p_sta.cur_stat (7) * 0.01f);
			
			p_ctr.p_sta.btnTime [1] = PhotonNetwork.time + cTemp;
			
			StartCoroutine (p_ctr.p_sta.coolView (1, cTemp));
			
			float sTemp = 0.0f;
			
			// Walks a 0.5-radius sphere forward in 0.1 steps, up to 30 steps (3.0 units). On the
			// first wall it steps back 0.1 and stops, so a wall at the start gives -0.1.
			for (int i = 0; i < 30; i++) {
				
				Collider[] hitColliders = Physics.OverlapSphere (new Vector3 (p_ctr.tf.position.x, 0.0f, p_ctr.tf.position.z) + p_ctr.tf.forward * sTemp, 0.5f);
				
				bool checkTemp = false;
				
				for (int j = 0; j < hitColliders.GetLength (0); j++) {
					if (hitColliders [j] != null && hitColliders [j].CompareTag ("Wall")) {
						checkTemp = true;
						j = hitColliders.GetLength (0);
					}
				}
				
				if (!checkTemp) {
					sTemp += 0.1f;
				} else {
					sTemp -= 0.1f;
					i = 30;
				}
			}
			
			p_ctr targetTemp = null;
			float dsTemp = float.PositiveInfinity;
			
			// Looks for a visible enemy champion within 3.5 units of the landing point, not of the
			// caster; the closest one wins.
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
				if ((mg_g.GetInst.pList [i] != null) && (mg_g.GetInst.pList [i].objectType == objectType.Cp) && (mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1.0f) && (mg_g.GetInst.pList [i].gameObject.GetActive ()) && (mg_g.GetInst.pList [i].team != teamType.None) && (mg_g.GetInst.pList [i].team != p_ctr.team)) {
					Vector3 vTemp = new Vector3 (p_ctr.tf.position.x, 0.0f, p_ctr.tf.position.z) + p_ctr.tf.forward * sTemp;
					Vector3 vTemp2 = new Vector3 (mg_g.GetInst.pList [i].transform.position.x, 0.0f, mg_g.GetInst.pList [i].transform.position.z);
					float targetDis = Vector3.Distance (vTemp, vTemp2);
					if (targetDis <= 3.5f) {
						if (targetDis < dsTemp) {
							dsTemp = targetDis;
							targetTemp = mg_g.GetInst.pList [i];
						}
					}
				}
			}
			
			// Monsters are considered only when no champion was found.
			if (targetTemp == null) {
				for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
					if ((mg_g.GetInst.pList [i] != null) && (mg_g.GetInst.pList [i].objectType == objectType.Mo) && (mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1.0f) && (mg_g.GetInst.pList [i].gameObject.GetActive ()) && (mg_g.GetInst.pList [i].team != teamType.None) && (mg_g.GetInst.pList [i].team != p_ctr.team)) {
						Vector3 vTemp = new Vector3 (p_ctr.tf.position.x, 0.0f, p_ctr.tf.position.z) + p_ctr.tf.forward * sTemp;
						Vector3 vTemp2 = new Vector3 (mg_g.GetInst.pList [i].transform.position.x, 0.0f, mg_g.GetInst.pList [i].transform.position.z);
						float targetDis = Vector3.Distance (vTemp, vTemp2);
						if (targetDis <= 3.5f) {
							if (targetDis < dsTemp) {
								dsTemp = targetDis;
								targetTemp = mg_g.GetInst.pList [i];
							}
						}
					}
				}
			}
			
			// 0 means no target, and Delay_s_0 tests for a value above 0.
			int targetID = 0;
			if (targetTemp != null) {
				targetID = targetTemp.view.viewID;
			}
			
			// The impulse strength is 3.5 times the dash distance, so a full 3.0-unit dash pushes
			// with 10.5.
			photonView.RPC ("Sends_0", PhotonTargets.All, tf.position, p_ctr.tf.forward * sTemp, sTemp * 3.5f, targetID, s2Count);
			
		}

	}
	
	/// <summary>
	/// Runs the dash on every client: it turns off navigation, hands the body to physics with an
	/// impulse, and ends control after 0.35 s through ccEnd.
	/// </summary>
	[PunRPC]
	void Sends_0(Vector3 value, Vector3 value2, float value3, int value4, int value5){
	
		mg_g.GetInst.cpAudioPlay (p_ctr, 67);

		p_ctr.Navi.enabled = false;
		
		p_ctr.LooAtPosition (new Vector3((value + value2).x, p_ctr.tf.position.y, (value + value2).z));
		
		p_ctr.Navi.enabled = false;
		// The impulse uses tf.forward after LooAtPosition has turned the body toward the landing
		// point.
		p_ctr.rigid.isKinematic = false;
		p_ctr.rigid.useGravity = true;
		p_ctr.rigid.velocity = Vector3.zero;
		p_ctr.rigid.AddForce (tf.forward * value3, ForceMode.Impulse);
		
		// Any running ccEnd is stopped first, so an earlier timer cannot end this dash early.
		if (p_ctr.p_cc.ccEndCoroutine != null) {
			StopCoroutine (p_ctr.p_cc.ccEndCoroutine);
		}
		
		p_ctr.p_cc.ccEndCoroutine = p_ctr.p_cc.ccEnd (1, 0.35f);
		StartCoroutine (p_ctr.p_cc.ccEndCoroutine);
		
		p_ctr.animLock = false;
		
		p_ctr.anim.SetTime (0.0);
		
		p_ctr.anim.Play ("skill_0");
		p_ctr.anim.SetInteger ("state", 10);

		StartCoroutine(animResets_3(p_ctr, 10, 0.34f));
		
		StartCoroutine(Delay_s_0(value4, value5));
		
	}
	
	/// <summary>
	/// After 0.25 s it swings at the dash target on every client. The controlling client then waits
	/// another 0.1 s and applies the damage.
	/// </summary>
	IEnumerator Delay_s_0(int value, int value2){
	
		yield return new WaitForSeconds(0.25f);
		
		// Visuals need a real target ID; the damage step below checks for null on its own.
		if (value > 0) {
			
			p_ctr p_ctrTemp = mg_g.GetInst.searchTarget (value);
			
			if (p_ctrTemp != null) {
				
				p_ctr.LooAtPosition (p_ctrTemp.tf.position);
				
				p_ctr.animLock = false;
				
				p_ctr.anim.SetTime (0.0);
				
				p_ctr.anim.Play ("attack");
				p_ctr.anim.SetInteger ("state", 2);
				p_ctr.anim.SetFloat ("sub_2", 0.2f);
				
				StartCoroutine (animResets_3(p_ctr,2, 0.2f));

				if (value2 == 2) {
					StartCoroutine (wpFunc(1));
				} 
				else if (value2 == 1) {
					StartCoroutine (wpFunc(-1));
				}
				
				// Effect from pool 38, aimed along the caster's facing and returned to the pool
				// after 0.5 s.
				GameObject objTemp = mg_g.GetInst.sObjPool[38].poolTemp.NewItem(mg_g.GetInst.sObjList[38]);
				objTemp.transform.position = p_ctr.bulletPosition[0].position;

				Vector3 posTemp = p_ctr.tf.position + p_ctr.tf.forward;
				posTemp.y = objTemp.transform.position.y;
				objTemp.transform.LookAt(posTemp);

				StartCoroutine (mg_g.GetInst.poolOff (objTemp, 0.5f, 38));
				
			}
			
		}
		
		// Only the controlling client computes damage, so each hit is applied once.
		if (p_ctr.control) {
			
			yield return new WaitForSeconds (0.1f);
			
			int slTemp = mg_b.GetInst.d_int (p_ctr.p_sta.spValue [0]) - 1;
			
			if (slTemp >= 0) {
				
				p_ctr temp = mg_g.GetInst.searchTarget (value);
				
				if (temp != null && temp != p_ctr) {
					
					float p1Temp = p_ctr.p_sta.cur_stat (2);
					float p3Temp = p_ctr.p_sta.cur_stat (10);
					float p4Temp = temp.p_sta.cur_stat (4);
					float p5Temp = temp.p_sta.cur_stat (18);
					float bTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [1].value0[slTemp]);
					float aTemp = p1Temp * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [1].value1[slTemp]);
					float cTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [1].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat (7) * 0.01f);
					float cbTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [1].value2[slTemp]);
					// Flat table base plus a ratio of stat 2, mitigated as in Delaya: base 50,
					// stat 2 = 200 and ratio 0.5 give 150 before mitigation.
					float rs = (bTemp + aTemp) * (100 / (p4Temp - p3Temp + 100)) * ((100 - p5Temp) * 0.01f);

					int hitSound = 68;

					// Same mark and stack payout as Delaya, but this hit never crits, so hit sound
					// 68 is replaced by 75 only on a payout.
					for(int i = 0; i < pList.Count; i++){
						if(pList[i] != null && pList[i].gameObject.GetActive() && pList[i].target == temp){
							bool pCheck = false;
							Vector3 dirTemp = new Vector3 (p_ctr.tf.position.x, 0.0f, p_ctr.tf.position.z) - new Vector3 (temp.tf.position.x, 0.0f, temp.tf.position.z);
							float angle = Vector3.Angle (new Vector3 (0.0f, 0.0f, 1.0f), dirTemp);
							if(pList[i].dirIndex == 0 && angle <= 45.0f){
								pList[i].offObj();
								pCheck = true;
							}
							else{
								angle = Vector3.Angle (new Vector3 (0.0f, 0.0f, -1.0f), dirTemp);
								if(pList[i].dirIndex == 1 && angle <= 45.0f){
									pList[i].offObj();
									pCheck = true;
								}
								else{
									angle = Vector3.Angle (new Vector3 (-1.0f, 0.0f, 0.0f), dirTemp);
									if(pList[i].dirIndex == 2 && angle <= 45.0f){
										pList[i].offObj();
										pCheck = true;
									}
									else{
										angle = Vector3.Angle (new Vector3 (1.0f, 0.0f, 0.0f), dirTemp);
										if(pList[i].dirIndex == 3 && angle <= 45.0f){
											pList[i].offObj();
											pCheck = true;
										}
									}
								}
							}
							if(pCheck){
								float mhTemp = temp.p_sta.cur_stat(0) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value1[0]) * 0.01f;
								float aaTemp = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value2[0]);
								rs += mhTemp + aaTemp;
								hitSound = 75;
								i = pList.Count;
								float mtTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value3[0]);
								float mvTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value4[0]);
								p_ctr.photonView.RPC ("Send_bf", PhotonTargets.All, 14, mtTemp, mvTemp, PhotonNetwork.time, 9);
								float bhTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value5[0]);
								float lhTemp = System.Convert.ToSingle(p_ctr.p_sta.cLvFunc ()) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [0].value6[0]);
								p_ctr.p_sta.photonView.RPC("Sendpu",PhotonTargets.All, bhTemp + lhTemp);
							}
						}
					}
					
					for(int i = 0; i < rList.Count; i++){
						if(rList[i] != null && rList[i].gameObject.GetActive() && rList[i].target == temp){
							int slTemp4 = mg_b.GetInst.d_int (p_ctr.p_sta.spValue[3]) - 1;
							if(slTemp4 >= 0){
								Vector3 dirTemp = new Vector3 (p_ctr.tf.position.x, 0.0f, p_ctr.tf.position.z) - new Vector3 (temp.tf.position.x, 0.0f, temp.tf.position.z);
								float angle = Vector3.Angle (new Vector3 (0.0f, 0.0f, 1.0f), dirTemp);
								if(angle <= 45.0f){
									photonView.RPC("Sends_3_off", PhotonTargets.All, 0, rList[i].UID);
								}
								else{
									angle = Vector3.Angle (new Vector3 (0.0f, 0.0f, -1.0f), dirTemp);
									if(angle <= 45.0f){
										photonView.RPC("Sends_3_off", PhotonTargets.All, 1, rList[i].UID);
									}
									else{
										angle = Vector3.Angle (new Vector3 (-1.0f, 0.0f, 0.0f), dirTemp);
										if(angle <= 45.0f){
											photonView.RPC("Sends_3_off", PhotonTargets.All, 2, rList[i].UID);
										}
										else{
											angle = Vector3.Angle (new Vector3 (1.0f, 0.0f, 0.0f), dirTemp);
											if(angle <= 45.0f){
												photonView.RPC("Sends_3_off", PhotonTargets.All, 3, rList[i].UID);
											}
										}
									}
								}
								float mhTemp = temp.p_sta.cur_stat(0) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [4].value0[slTemp4]) * 0.01f;
								float aaTemp = p_ctr.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [4].value1[slTemp4]);
								rs += mhTemp + aaTemp;
								hitSound = 75;
								i = rList.Count;
							}
						}
					}
					
					temp.p_sta.func_Hit (rs, p_ctr.view.viewID, hitSound, reason_type.na, true, 1.0f);
					
					if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx) {
						float haTemp = rs * p_ctr.p_sta.cur_stat (12) * 0.01f;
						if (haTemp > 0.0f) {
							p_ctr.p_sta.photonView.RPC ("Sendha", PhotonTargets.All, haTemp);		
						}
					}
					// On a hit, btnTime[1] is reduced by the reduced cooldown minus table value2:
					// with 8 and 2 the ready time moves 6 s earlier, about 2 s after the cast.
					p_ctr.p_sta.btnTime [1] -= cTemp - cbTemp;
				}
			}
			
		}
		
	}
	
	/// <summary>
	/// Button 2: starts the cooldown, broadcasts Sends_1, and applies two timed buffs (types 11 and
	/// 18, 0.75 s at 100) to the caster.
	/// </summary>
	public void btn_2(){
	
		if (p_ctr.btnEnableCheck (2, p_ctr.Navi.enabled)) {
			return;
		}
		
		int slTemp = mg_b.GetInst.d_int (p_ctr.p_sta.spValue [1]) - 1;
		
		if (slTemp >= 0) {
			
			float cTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [2].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat (7) * 0.01f);
			
			p_ctr.p_sta.btnTime [2] = PhotonNetwork.time + cTemp;
			StartCoroutine (p_ctr.p_sta.coolView (2, cTemp));
			
			photonView.RPC ("Sends_1", PhotonTargets.All, tf.position, tf.forward);
			p_ctr.photonView.RPC ("Send_bf", PhotonTargets.All, 11, 0.75f, 100.0f, PhotonNetwork.time, 18);
			p_ctr.photonView.RPC ("Send_bf", PhotonTargets.All, 18, 0.75f, 100.0f, PhotonNetwork.time, 19);
		}
		
	}

	/// <summary>
	/// Plays button 2's wind-up on every client; Delay_s_1 handles the second phase 0.75 s later.
	/// </summary>
	[PunRPC]
	void Sends_1(Vector3 value, Vector3 value2){
		
		// Shown for 0.8 s, just past the 0.75 s delay of the second phase.
		sObjList [1].SetActive (true);

		StartCoroutine (Delay_s_1_off());		

		mg_g.GetInst.cpAudioPlay (p_ctr, 69);
		
		if (p_ctr.Navi.enabled) {
			p_ctr.Navi.SetDestination (value);
		}
		
		p_ctr.LooAtPosition (new Vector3 ((value + value2).x, p_ctr.tf.position.y, (value + value2).z));
		
		p_ctr.animLock = false;
		
		p_ctr.anim.SetTime (0.0);
		
		p_ctr.anim.Play ("skill_1");
		p_ctr.anim.SetInteger ("state", 11);

		StartCoroutine(animResets_3(p_ctr,11, 0.9f));
		
		StartCoroutine(Delay_s_1(0));
		
	}

	IEnumerator Delay_s_1_off(){

		yield return new WaitForSeconds(0.8f);

		sObjList [1].SetActive (false);		

	}
	
	/// <summary>
	/// Second phase of button 2: sound, the skill_1_1 animation, and a pool-39 effect that lasts
	/// 0.5 s. The controlling client then applies damage from the skill 1 level and table.
	/// </summary>
	IEnumerator Delay_s_1(int value){
		
		yield return new WaitForSeconds(0.75f);
		
		mg_g.GetInst.cpAudioPlay (p_ctr, 70);
		
		p_ctr.animLock = false;
		
		p_ctr.anim.SetTime (0.0);
		
		p_ctr.anim.Play ("skill_1_1");
		p_ctr.anim.SetInteger ("state", 21);
		
		StartCoroutine (animResets_3(p_ctr,21, 0.15f));
		
		GameObject objTemp = mg_g.GetInst.sObjPool[39].poolTemp.NewItem(mg_g.GetInst.sObjList[39]);
		objTemp.transform.position = p_ctr.bulletPosition[0].position;
		

		Vector3 posTemp = p_ctr.tf.position + p_ctr.tf.forward * 1.5f;
		posTemp.y = objTemp.transform.position.y;
		objTemp.transform.LookAt(posTemp);
		
		StartCoroutine (mg_g.GetInst.poolOff (objTemp,0.5f, 39));
		
		if (p_ctr.control) {
			
			yield return new WaitForSeconds (0.1f);
			
			int slTemp = mg_b.GetInst.d_int (p_ctr.p_sta.spValue [0]) - 1;
			
			if (slTemp >= 0) {
				
				// The lookup uses the ID handed over by Sends_1, which is always 0; the null and
				// self checks decide whether damage follows.
				p_ctr temp = mg_g.GetInst.searchTarget (value);
				
				if (temp != null && temp != p_ctr) {
					
					float p1Temp = p_ctr.p_sta.cur_stat (2);
					float p3Temp = p_ctr.p_sta.cur_stat (10);
					float p4Temp = temp.p_sta.cur_stat (4);
					float p5Temp = temp.p_sta.cur_stat (18);
					float bTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [1].value0[slTemp]);
					float aTemp = p1Temp * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [1].value1[slTemp]);
					float cTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [1].cValue[slTemp]);
					float cbTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [1].value2[slTemp]);
					// Here stat 2 is counted twice: once as a flat term and once through the table
					// ratio.
					float rs = (p1Temp + bTemp + aTemp) * (100 / (p4Temp - p3Temp + 100)) * ((100 - p5Temp) * 0.01f);
					
					temp.p_sta.func_Hit (rs, p_ctr.view.viewID, 68, reason_type.na, true, 1.0f);
					
					if (temp.objectType != objectType.Tw && temp.objectType != objectType.Nx) {
						float haTemp = rs * p_ctr.p_sta.cur_stat (12) * 0.01f;
						if (haTemp > 0.0f) {
							p_ctr.p_sta.photonView.RPC ("Sendha", PhotonTargets.All, haTemp);		
						}
					}
					// cTemp here is the unreduced table cooldown, so the adjustment is larger than
					// in Delay_s_0 whenever stat 7 is above zero.
					p_ctr.p_sta.btnTime [1] -= cTemp - cbTemp;
				}
			} 
			
		}
		
	}

	/// <summary>
	/// Button 3: starts its cooldown, broadcasts Sends_2, and gives the caster a 5 s buff of type
	/// 13 whose value comes from the table.
	/// </summary>
	public void btn_3(){

		if (p_ctr.btnEnableCheck (3, p_ctr.Navi.enabled)) {
			return;
		}
		
		int slTemp = mg_b.GetInst.d_int (p_ctr.p_sta.spValue [2]) - 1;
		
		if (slTemp >= 0) {
			float cTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [3].cValue [slTemp]) * (1 - p_ctr.p_sta.cur_stat (7) * 0.01f);
			p_ctr.p_sta.btnTime [3] = PhotonNetwork.time + cTemp;
			StartCoroutine (p_ctr.p_sta.coolView (3, cTemp));
			
			photonView.RPC ("Sends_2", PhotonTargets.All, tf.position, tf.eulerAngles.y);
			
			float s1Temp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [3].value0[slTemp]);
			p_ctr.photonView.RPC ("Send_bf", PhotonTargets.All, 13, 5.0f, s1Temp, PhotonNetwork.time, 8);

		}

	}

	/// <summary>
	/// Shows only the given index of the current skin's objects and hides the rest; -1 hides them
	/// all.
	/// </summary>
	void s2ObjView(int value){

		for (int i = 0; i < s2Obj [p_ctr.skinCode].obj.GetLength (0); i++) {
			if(i == value){
				s2Obj [p_ctr.skinCode].obj[i].SetActive(true);
			}
			else{
				s2Obj [p_ctr.skinCode].obj[i].SetActive(false);
			}
		}

	}
	
	/// <summary>
	/// Starts button 3 on every client. The first skin object appears, the controlling client arms
	/// s2Count = 2, and everything resets after 5 s.
	/// </summary>
	[PunRPC]
	void Sends_2(Vector3 value, float value2){
	
		mg_g.GetInst.cpAudioPlay (p_ctr, 71);

		s2ObjView (0);

		if (p_ctr.control) {
			s2Count = 2;		
		}

		StartCoroutine (Delay_s_2());
		
	}

	/// <summary>
	/// Clears the visuals and s2Count after 5 s whether or not the empowered attacks were used.
	/// </summary>
	IEnumerator Delay_s_2(){
		
		yield return new WaitForSeconds(5.0f);

		s2ObjView (-1);
		s2Count = -1;
		
	}

	/// <summary>
	/// After the delay it leaves the animation if the state still matches: run (state 1) when this
	/// is the controlled character and the joystick is held, idle otherwise. States 0 or 1 only
	/// release animLock.
	/// </summary>
	public IEnumerator animResets_2(p_ctr value, int state, float time){
		
		yield return new WaitForSeconds(time);
		
		if(value.anim.GetInteger("state") == state){
			
			p_ctr.animLock = false;
			
			p_ctr.anim.SetTime (0.0);
			
			if(value.control && UIJoystick.GetInst().mPressed){
				value.anim.SetInteger("state", 1);
				p_ctr.anim.Play ("run");
			}
			else{
				value.anim.SetInteger("state", 0);
				p_ctr.anim.Play ("idle");
			}
			
		}
		else if(value.anim.GetInteger("state") == 0 || value.anim.GetInteger("state") == 1){
			p_ctr.animLock = false;	
		}
	}
	
	/// <summary>
	/// Button 4: puts a stack on the nearest visible enemy champion within the table range, with a
	/// 10 s expiry and a random UID shared by all clients.
	/// </summary>
	public void btn_4(){

		if (p_ctr.btnEnableCheck (4, p_ctr.Navi.enabled)) {
			return;
		}
		
		int slTemp = mg_b.GetInst.d_int (p_ctr.p_sta.spValue [3]) - 1;
		
		if (slTemp >= 0) {
			
			searchTargetFuncs_cp (mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [4].rValue[slTemp]));
			
			if (target != null) {
				
				float cTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [4].cValue [slTemp]) * (1 - p_ctr.p_sta.cur_stat (7) * 0.01f);
				
				p_ctr.p_sta.btnTime [4] = PhotonNetwork.time + cTemp;
				StartCoroutine (p_ctr.p_sta.coolView (4, cTemp));
				
				photonView.RPC ("Sends_3", PhotonTargets.All, target.view.viewID, PhotonNetwork.time + 10, Random.Range(1, 999999));
				
			}
			
		}

	}
	
	/// <summary>
	/// Spawns a stack from pool 35 at the target's feet on every client and records it in rList so
	/// later hits can find it by UID.
	/// </summary>
	[PunRPC]
	void Sends_3(int value, double value2, int value3){
		
		p_ctr p_ctrTemp = mg_g.GetInst.searchTarget (value);
		
		if (p_ctrTemp == null) {
			return;	
		}
		
		mg_g.GetInst.cpAudioPlay (p_ctrTemp, 74);

		GameObject objTemp = mg_g.GetInst.sObjPool[35].poolTemp.NewItem(mg_g.GetInst.sObjList[35]);
		objTemp.transform.position = new Vector3(p_ctrTemp.tf.position.x, 0.0f, p_ctrTemp.tf.position.z);
		pb_5_3 scriptTemp = objTemp.GetComponent<pb_5_3>();
		scriptTemp.UID = value3;
		scriptTemp.owner = p_ctr;
		scriptTemp.owner_p_5 = this;
		scriptTemp.target = p_ctrTemp;
		scriptTemp.setInit(value2);
		
		rList.Add (scriptTemp);
		
	}
	
	/// <summary>
	/// Hides the sector object of the stack with this UID. On the controlling client, once four
	/// sides are hidden, it removes the stack and starts the heal zone.
	/// </summary>
	[PunRPC]
	void Sends_3_off(int value, int value2){
		
		// 999 means no active stack matched; the last match wins if several share a UID.
		int slTemp = 999;
		for (int i = 0; i < rList.Count; i++) {
			if(rList[i] != null && rList[i].gameObject.GetActive() && rList[i].UID == value2){
				slTemp = i;
				rList [i].stackObj [value].SetActive (false);
			}
		}
		
		if (p_ctr.control && slTemp != 999) {
			int countTemp = 0;
			for(int i = 0; i < rList[slTemp].stackObj.GetLength(0); i++){
				if(rList[slTemp].gameObject.GetActive() && !rList[slTemp].stackObj[i].GetActive()){
					countTemp += 1;	
				}
			}
			// Counts hidden stack objects, so hitting the same side twice adds nothing; four
			// different sides are needed.
			if(countTemp >= 4){
				rList[slTemp].offObj();
				photonView.RPC("Sends_3_1", PhotonTargets.All, rList[slTemp].tf.position);
			}
		}
		
	}

	/// <summary>
	/// Spawns the zone effect from pool 36 everywhere. Only the controlling client runs its heal
	/// pulses, and a new zone replaces the loop of the previous one.
	/// </summary>
	[PunRPC]
	void Sends_3_1(Vector3 value){
		
		GameObject objTemp = mg_g.GetInst.sObjPool[36].poolTemp.NewItem(mg_g.GetInst.sObjList[36]);
		objTemp.transform.position = value;

		if (p_ctr.control) {
			if(s_3_1Coroutine != null){
				StopCoroutine(s_3_1Coroutine);	
			}
			s_3_1Coroutine = func_s_3_1(objTemp);
			StartCoroutine (s_3_1Coroutine);
		}

	}

	/// <summary>
	/// Up to five pulses one second apart while the zone object stays active. Each pulse sends a
	/// table amount plus a stat 3 ratio to every visible allied Cp or Mo within 5 units, the caster
	/// included.
	/// </summary>
	IEnumerator func_s_3_1(GameObject obj){

		int slTemp = mg_b.GetInst.d_int (p_ctr.p_sta.spValue [3]) - 1;
		
		if (slTemp >= 0) {
			float hvTemp = mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [4].value3[slTemp]);
			float mvTemp = p_ctr.p_sta.cur_stat(3) * mg_b.GetInst.d_float (mg_ps.GetInst.ps [5].sList [4].value4[slTemp]);
			int countTemp = 0;
			while(countTemp < 5 && obj.GetActive()){
				System.Collections.Generic.List<p_ctr>p_ctrTemp = new System.Collections.Generic.List<p_ctr>();
				for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
					if (mg_g.GetInst.pList [i] != null) {
						if(mg_g.GetInst.pList [i].objectType == objectType.Cp || mg_g.GetInst.pList [i].objectType == objectType.Mo){
							if(mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1.0f && mg_g.GetInst.pList [i].gameObject.GetActive() && mg_g.GetInst.pList [i].team == p_ctr.team){
								float targetDis = Vector3.Distance (new Vector3(obj.transform.position.x, 0.0f, obj.transform.position.z), new Vector3 (mg_g.GetInst.pList [i].transform.position.x, 0.0f, mg_g.GetInst.pList [i].transform.position.z));
								if(targetDis <= 5.0f){
									p_ctrTemp.Add(mg_g.GetInst.pList [i]);
								}
							}
						}
					}
				}
				for(int i = 0; i < p_ctrTemp.Count; i++){
					// Example: table 20 plus stat 3 = 100 at ratio 0.1 gives 30 per pulse, up to
					// 150 over five.
					float rs = hvTemp + mvTemp;
					p_ctrTemp [i].p_sta.photonView.RPC("Sendpu",PhotonTargets.All, rs);
				}
				countTemp += 1;
				yield return new WaitForSeconds(1.0f);
			}
		}
		else{
			yield return new WaitForSeconds(0.0f);
		}
		
	}

	/// <summary>
	/// Same rule as animReseta: the state goes to 0 only if nothing replaced it during the wait.
	/// </summary>
	public IEnumerator animResets_3(p_ctr value, int state, float time){
		
		yield return new WaitForSeconds(time);
		
		if(value.anim.GetInteger("state") == state){
			value.anim.SetInteger("state", 0);	
		}
	}
	
	/// <summary>
	/// Snaps the object to a sent position with no interpolation.
	/// </summary>
	[PunRPC]
	void Sendinfo(Vector3 value){
	
		tf.position = value;
		
	}

	/// <summary>
	/// Nearest visible enemy of any type within range. If stTemp is 0.0, it returns before touching
	/// target, leaving the old value.
	/// </summary>
	void searchTargetFunc_near(float value){
	
		if (mg_g.GetInst.stTemp == 0.0) {
			return;
		}
		
		if (p_ctr.control) {
			
			p_ctr temp = null;
			float dTemp = float.PositiveInfinity;
			
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
				if ((mg_g.GetInst.pList [i] != null)
				    && (mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1.0f)
				    && (mg_g.GetInst.pList [i].gameObject.GetActive())
				    && (mg_g.GetInst.pList [i].team != teamType.None) && (mg_g.GetInst.pList [i].team != p_ctr.team)) {
					
					Vector3 vTemp = new Vector3 (tf.position.x, 0.0f, tf.position.z);
					Vector3 vTemp2 = new Vector3 (mg_g.GetInst.pList [i].transform.position.x, 0.0f, mg_g.GetInst.pList [i].transform.position.z);
					float targetDis = Vector3.Distance (vTemp, vTemp2);
					
					// Range is inclusive, and a strictly closer candidate replaces the current
					// pick, so the first of equal distances is kept.
					if (targetDis <= value && targetDis < dTemp) {
						
						RaycastHit hit;
						// Ray at ground height toward the candidate, limited to the range. The
						// candidate is kept only if the ray hits something not tagged Wall, so a
						// ray that hits nothing rejects it.
						if (Physics.Raycast (vTemp, vTemp2 - vTemp, out hit, value)) {
							if (!hit.collider.CompareTag ("Wall")) {
								dTemp = targetDis;
								temp = mg_g.GetInst.pList [i];
							}
						}						
					}					
				}
			}
			
			target = temp;
			
		}
		
	}

	/// <summary>
	/// Nearest enemy champion in range with line of sight; monsters (Mo) are tried only if no
	/// champion qualifies.
	/// </summary>
	void searchTargetFunc_cp_mo(float value){
		
		if (mg_g.GetInst.stTemp == 0.0) {
			return;
		}
		
		if (p_ctr.control) {
			
			p_ctr temp = null;
			float dTemp = float.PositiveInfinity;
			
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
				if ((mg_g.GetInst.pList [i] != null) 
				    && (mg_g.GetInst.pList [i].objectType == objectType.Cp)
				    && (mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1.0f)
				    && (mg_g.GetInst.pList [i].gameObject.GetActive()) 
				    && (mg_g.GetInst.pList [i].team != teamType.None) && (mg_g.GetInst.pList [i].team != p_ctr.team)) {
					
					Vector3 vTemp = new Vector3 (tf.position.x, 0.0f, tf.position.z);
					Vector3 vTemp2 = new Vector3 (mg_g.GetInst.pList [i].transform.position.x, 0.0f, mg_g.GetInst.pList [i].transform.position.z);
					float targetDis = Vector3.Distance (vTemp, vTemp2);
					
					if (targetDis <= value && targetDis < dTemp) {
						
						RaycastHit hit;
						if (Physics.Raycast (vTemp, vTemp2 - vTemp, out hit, value)) {
							if (!hit.collider.CompareTag ("Wall")) {
								dTemp = targetDis;
								temp = mg_g.GetInst.pList [i];
							}
						}						
					}					
				}
			} 
			
			// The fallback keeps the infinite distance bound, because no champion was chosen.
			if (temp == null) {
				
				for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
					if ((mg_g.GetInst.pList [i] != null) 
					    && (mg_g.GetInst.pList [i].objectType == objectType.Mo)
					    && (mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1.0f)
					    && (mg_g.GetInst.pList [i].gameObject.GetActive())
					    && (mg_g.GetInst.pList [i].team != teamType.None) && (mg_g.GetInst.pList [i].team != p_ctr.team)) {
						
						Vector3 vTemp = new Vector3 (tf.position.x, 0.0f, tf.position.z);
						Vector3 vTemp2 = new Vector3 (mg_g.GetInst.pList [i].transform.position.x, 0.0f, mg_g.GetInst.pList [i].transform.position.z);
						float targetDis = Vector3.Distance (vTemp, vTemp2);
						
						if (targetDis <= value && targetDis < dTemp) {
							
							RaycastHit hit;
							if (Physics.Raycast (vTemp, vTemp2 - vTemp, out hit, value)) {
								if (!hit.collider.CompareTag ("Wall")) {
									dTemp = targetDis;
									temp = mg_g.GetInst.pList [i];
								}
							}						
						}					
					}
				} 
				
			} 
			
			target = temp;
			
		}
		
	}

	/// <summary>
	/// Same as searchTargetFunc_cp_mo, except the fallback accepts any type other than Cp, not only
	/// Mo.
	/// </summary>
	void searchTargetFunc_seq_cp(float value){
		
		if (mg_g.GetInst.stTemp == 0.0) {
			return;
		}
		
		if (p_ctr.control) {
			
			p_ctr temp = null;
			float dTemp = float.PositiveInfinity;
			
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
				if ((mg_g.GetInst.pList [i] != null) 
				    && (mg_g.GetInst.pList [i].objectType == objectType.Cp)
				    && (mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1.0f)
				    && (mg_g.GetInst.pList [i].gameObject.GetActive()) 
				    && (mg_g.GetInst.pList [i].team != teamType.None) && (mg_g.GetInst.pList [i].team != p_ctr.team)) {
					
					Vector3 vTemp = new Vector3 (tf.position.x, 0.0f, tf.position.z);
					Vector3 vTemp2 = new Vector3 (mg_g.GetInst.pList [i].transform.position.x, 0.0f, mg_g.GetInst.pList [i].transform.position.z);
					float targetDis = Vector3.Distance (vTemp, vTemp2);
					
					if (targetDis <= value && targetDis < dTemp) {
						
						RaycastHit hit;
						if (Physics.Raycast (vTemp, vTemp2 - vTemp, out hit, value)) {
							if (!hit.collider.CompareTag ("Wall")) {
								dTemp = targetDis;
								temp = mg_g.GetInst.pList [i];
							}
						}						
					}					
				}
			} 
			
			// Reached only when no champion passed range and line of sight.
			if (temp == null) {
				
				for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
					if ((mg_g.GetInst.pList [i] != null) 
					    && (mg_g.GetInst.pList [i].objectType != objectType.Cp)
					    && (mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1.0f)
					    && (mg_g.GetInst.pList [i].gameObject.GetActive()) 
					    && (mg_g.GetInst.pList [i].team != teamType.None) && (mg_g.GetInst.pList [i].team != p_ctr.team)) {
						
						Vector3 vTemp = new Vector3 (tf.position.x, 0.0f, tf.position.z);
						Vector3 vTemp2 = new Vector3 (mg_g.GetInst.pList [i].transform.position.x, 0.0f, mg_g.GetInst.pList [i].transform.position.z);
						float targetDis = Vector3.Distance (vTemp, vTemp2);
						
						if (targetDis <= value && targetDis < dTemp) {
							
							RaycastHit hit;
							if (Physics.Raycast (vTemp, vTemp2 - vTemp, out hit, value)) {
								if (!hit.collider.CompareTag ("Wall")) {
									dTemp = targetDis;
									temp = mg_g.GetInst.pList [i];
								}
							}						
						}					
					}
				} 
				
			} 
			
			target = temp;
			
		}
		
	}
	
	/// <summary>
	/// Champions only, with no fallback; target becomes null if none qualifies, and btn_4 then does
	/// nothing.
	/// </summary>
	void searchTargetFuncs_cp(float value){
		
		if (mg_g.GetInst.stTemp == 0.0) {
			return;
		}
		
		if (p_ctr.control) {
			
			p_ctr temp = null;
			float dTemp = float.PositiveInfinity;
			
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
				if ((mg_g.GetInst.pList [i] != null)
				    && (mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1.0f)
				    && (mg_g.GetInst.pList [i].gameObject.GetActive())
				    && (mg_g.GetInst.pList [i].objectType == objectType.Cp)
				    && (mg_g.GetInst.pList [i].team != teamType.None) && (mg_g.GetInst.pList [i].team != p_ctr.team)) {
					
					Vector3 vTemp = new Vector3 (tf.position.x, 0.0f, tf.position.z);
					Vector3 vTemp2 = new Vector3 (mg_g.GetInst.pList [i].transform.position.x, 0.0f, mg_g.GetInst.pList [i].transform.position.z);
					float targetDis = Vector3.Distance (vTemp, vTemp2);
					
					if (targetDis <= value && targetDis < dTemp) {
						
						RaycastHit hit;
						if (Physics.Raycast (vTemp, vTemp2 - vTemp, out hit, value)) {
							if (!hit.collider.CompareTag ("Wall")) {
								dTemp = targetDis;
								temp = mg_g.GetInst.pList [i];
							}
						}						
					}					
				}
			}
			
			
			target = temp;
			
		}
		
	}
	
}
