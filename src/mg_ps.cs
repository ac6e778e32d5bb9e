/*
 * Handles spell slots 6 and 7 of the local player's action bar over Photon. Awake publishes the
 * instance through GetInst, and Start runs mg_b.GetInst.e over every string in ps and over
 * spcTemp, whose entries later feed d_float as cooldown lengths. spellFunc0 and spellFunc1 read
 * the slot's sprite name and call the matching spellN with the slot and spell index. The spellN
 * methods start the cooldown, apply gameplay effects from the caster's client, and broadcast a
 * spellTestN RPC that shows a pooled effect and calls cpAudioPlay on all clients.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Serialization;
using System;
using System.Linq;


public class mg_ps : Photon.MonoBehaviour {
	/// <summary>
	/// Set in Awake; the spellN methods read spcTemp through it, so it must be assigned before any
	/// cast.
	/// </summary>
	public static mg_ps GetInst = null;
	public void Awake(){
		GetInst = this;
	}
	/// <summary>
	/// One entry of ps, holding the sInfo records that Start rewrites in place.
	/// </summary>
	[System.Serializable]
	public class sLv{
		public sInfo[] sList;
	}
	/// <summary>
	/// Every string field here goes through mg_b.GetInst.e once in Start; rCode starts at 999
	/// unless serialized data sets it.
	/// </summary>
	[System.Serializable]
	public class sInfo{
		public string nValue;
		public string[] mValue;
		public string[] cValue;
		public string[] rValue;
		public string[] value0;
		public string[] value1;
		public string[] value2;
		public string[] value3;
		public string[] value4;
		public string[] value5;
		public string[] value6;
		public string[] value7;
		public string[] value8;
		public string[] value9;
		public int rCode = 999;
		public string sIntro = string.Empty;
	}

	public sLv[] ps;
	public string[] spnTemp;
	public string[] spiTemp;
	/// <summary>
	/// Indexed by spell number 0 to 7: Start rewrites each entry through e, and spellN parses
	/// spcTemp[N] with d_float into a cooldown added to network time.
	/// </summary>
	public string[] spcTemp;
	/// <summary>
	/// Values are overwritten in place, so e is applied once per string per Start call. An empty
	/// array just skips its loop, while a null one throws at GetLength. spnTemp and spiTemp are not
	/// touched here.
	/// </summary>
	void Start () {
		for(int i=0;i<ps.GetLength(0);i++){
			for(int ii=0;ii<ps[i].sList.GetLength(0);ii++){
				ps[i].sList[ii].nValue = mg_b.GetInst.e(ps[i].sList[ii].nValue);
				for(int iii=0;iii<ps[i].sList[ii].mValue.GetLength(0);iii++){
					ps[i].sList[ii].mValue[iii] = mg_b.GetInst.e(ps[i].sList[ii].mValue[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].cValue.GetLength(0);iii++){
					ps[i].sList[ii].cValue[iii] = mg_b.GetInst.e(ps[i].sList[ii].cValue[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].rValue.GetLength(0);iii++){
					ps[i].sList[ii].rValue[iii] = mg_b.GetInst.e(ps[i].sList[ii].rValue[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value0.GetLength(0);iii++){
					ps[i].sList[ii].value0[iii] = mg_b.GetInst.e(ps[i].sList[ii].value0[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value1.GetLength(0);iii++){
					ps[i].sList[ii].value1[iii] = mg_b.GetInst.e(ps[i].sList[ii].value1[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value2.GetLength(0);iii++){
					ps[i].sList[ii].value2[iii] = mg_b.GetInst.e(ps[i].sList[ii].value2[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value3.GetLength(0);iii++){
					ps[i].sList[ii].value3[iii] = mg_b.GetInst.e(ps[i].sList[ii].value3[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value4.GetLength(0);iii++){
					ps[i].sList[ii].value4[iii] = mg_b.GetInst.e(ps[i].sList[ii].value4[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value5.GetLength(0);iii++){
					ps[i].sList[ii].value5[iii] = mg_b.GetInst.e(ps[i].sList[ii].value5[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value6.GetLength(0);iii++){
					ps[i].sList[ii].value6[iii] = mg_b.GetInst.e(ps[i].sList[ii].value6[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value7.GetLength(0);iii++){
					ps[i].sList[ii].value7[iii] = mg_b.GetInst.e(ps[i].sList[ii].value7[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value8.GetLength(0);iii++){
					ps[i].sList[ii].value8[iii] = mg_b.GetInst.e(ps[i].sList[ii].value8[iii]) ;
				}
				for(int iii=0;iii<ps[i].sList[ii].value9.GetLength(0);iii++){
					ps[i].sList[ii].value9[iii] = mg_b.GetInst.e(ps[i].sList[ii].value9[iii]) ;
				}
				ps[i].sList[ii].sIntro = mg_b.GetInst.e(ps[i].sList[ii].sIntro);
			}
		}
		// spcTemp is converted after ps; the spellN methods depend on it being converted before
		// the first cast.
		for(int i=0;i<spcTemp.GetLength(0);i++){
			spcTemp[i] = mg_b.GetInst.e(spcTemp[i]);
		}
	}
	/// <summary>
	/// Fires slot 6. It gives up when there is no player controller or when btnEnableCheck returns
	/// true. The sprite name spell_N picks spellN(6, N), whose second argument indexes spcTemp, and
	/// a name outside spell_0 to spell_7 does nothing.
	/// </summary>
	public void spellFunc0(){
		if(mg_g.GetInst.p_ctr == null) {return;}
		if(mg_g.GetInst.p_ctr.btnEnableCheck(6, mg_g.GetInst.p_ctr.Navi.enabled)){return;}
		if(mg_key.GetInst.barList[6].skillSprite.spriteName.Equals("spell_0")){
			spell0(6,0);
			return;
		}
		else if(mg_key.GetInst.barList[6].skillSprite.spriteName.Equals("spell_1")){
			spell1(6,1);
			return;
		}
		else if(mg_key.GetInst.barList[6].skillSprite.spriteName.Equals("spell_2")){
			spell2(6,2);
			return;
		}
		else if(mg_key.GetInst.barList[6].skillSprite.spriteName.Equals("spell_3")){
			spell3(6,3);
			return;
		}
		else if(mg_key.GetInst.barList[6].skillSprite.spriteName.Equals("spell_4")){
			spell4(6,4);
			return;
		}
		else if(mg_key.GetInst.barList[6].skillSprite.spriteName.Equals("spell_5")){
			spell5(6,5);
			return;
		}
		else if(mg_key.GetInst.barList[6].skillSprite.spriteName.Equals("spell_6")){
			spell6(6,6);
			return;
		}
		else if(mg_key.GetInst.barList[6].skillSprite.spriteName.Equals("spell_7")){
			spell7(6,7);
			return;
		}
	}
	/// <summary>
	/// Same dispatch as spellFunc0, but for slot 7, so it reads barList[7] and its cooldown goes to
	/// btnTime[7].
	/// </summary>
	public void spellFunc1(){
		if(mg_g.GetInst.p_ctr == null) {return;}
		if(mg_g.GetInst.p_ctr.btnEnableCheck(7, mg_g.GetInst.p_ctr.Navi.enabled)){return;}
		if(mg_key.GetInst.barList[7].skillSprite.spriteName.Equals("spell_0")){
			spell0(7,0);
			return;
		}
		else if(mg_key.GetInst.barList[7].skillSprite.spriteName.Equals("spell_1")){
			spell1(7,1);
			return;
		}
		else if(mg_key.GetInst.barList[7].skillSprite.spriteName.Equals("spell_2")){
			spell2(7,2);
			return;
		}
		else if(mg_key.GetInst.barList[7].skillSprite.spriteName.Equals("spell_3")){
			spell3(7,3);
			return;
		}
		else if(mg_key.GetInst.barList[7].skillSprite.spriteName.Equals("spell_4")){
			spell4(7,4);
			return;
		}
		else if(mg_key.GetInst.barList[7].skillSprite.spriteName.Equals("spell_5")){
			spell5(7,5);
			return;
		}
		else if(mg_key.GetInst.barList[7].skillSprite.spriteName.Equals("spell_6")){
			spell6(7,6);
			return;
		}
		else if(mg_key.GetInst.barList[7].skillSprite.spriteName.Equals("spell_7")){
			spell7(7,7);
			return;
		}
	}
	/// <summary>
	/// Nearest-enemy search over pList. It keeps entries that are non-null, active, fully opaque
	/// (bodySprite alpha exactly 1), on a team other than None and the caster's, and of objectType
	/// Mo. The range is limited to 5, and the strict &lt; keeps the earlier list entry on a tie.
	/// </summary>
	void spell0(int value, int value2){
		p_ctr target = null;
		float targetDistance = Mathf.Infinity;
		for(int i=0;i<mg_g.GetInst.pList.Count;i++){
			if(mg_g.GetInst.pList[i] != null){
				if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() ){
					if(mg_g.GetInst.pList[i].team != teamType.None){
						if(mg_g.GetInst.pList[i].team != mg_g.GetInst.p_ctr.team){
							if(mg_g.GetInst.pList[i].objectType == objectType.Mo){
								// Both positions drop y, so height differences do not count toward
								// the 5-unit range.
								Vector3 direction = new Vector3(mg_g.GetInst.p_ctr.tf.position.x,0f,mg_g.GetInst.p_ctr.tf.position.z);
								Vector3 direction2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x,0f,mg_g.GetInst.pList[i].transform.position.z);
								float dist = Vector3.Distance(direction,direction2);							
								if(dist <= 5f){
									if(dist < targetDistance){
										targetDistance = dist;
										target = mg_g.GetInst.pList[i];
									}
								}
							}
						}
					}	
				}
			}
		}
		
		// With no target found, nothing is cast and no cooldown is spent.
		if(target != null){
			float nTime = mg_b.GetInst.d_float(GetInst.spcTemp[value2]);
				// The cooldown ends at network time plus the parsed length: time 1000 with a
				// spcTemp value of 60 gives 1060. coolView receives the slot and the length.
				mg_g.GetInst.p_ctr.p_sta.btnTime[value] = PhotonNetwork.time + nTime;
				StartCoroutine(mg_g.GetInst.p_ctr.p_sta.coolView(value,nTime));
				photonView.RPC("spellTest0", PhotonTargets.All, target.view.viewID );
			
			// Damage grows by 35.88 per level above 1: cLvFunc() 1 gives 390, and 5 gives 390 + 4
			// × 35.88 = 533.52. The hit is applied from the caster's client, not inside the RPC.
			float temp = 390f + (35.88f * Convert.ToSingle(mg_g.GetInst.p_ctr.p_sta.cLvFunc()-1));
			target.p_sta.func_Hit(temp , mg_g.GetInst.p_ctr.view.viewID, 24, reason_type.na, true,1f);
			// Finds the first ivList code equal to en[4] or en[101] to en[108] and sends Sendpu
			// with a share of cur_stat(0): 0.2 for en[4], 0.25 for 101 to 104, 0.3 for 105 to 108.
			// Setting i to the length and continuing ends the loop, so at most one Sendpu is sent
			// per cast.
			for(int i=0;i<mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);i++){
				if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[4])){
					mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * 0.2f));
					i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
					continue;
				}
				else if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[101])){
					// Mathf.Round rounds halves to even: cur_stat(0) of 450 at 0.25 gives 112.5,
					// sent as 112.
					mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * 0.25f));
					i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
					continue;
				}
				else if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[102])){
					mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * 0.25f));
					i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
					continue;
				}
				else if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[103])){
					mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * 0.25f));					
					i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
					continue;
				}
				else if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[104])){
					mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * 0.25f));					
					i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
					continue;
				}
				else if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[105])){
					mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * 0.3f));					
					i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
					continue;
				}
				else if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[106])){
					mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * 0.3f));					
					i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
					continue;
				}
				else if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[107])){
					mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * 0.3f));					
					i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
					continue;
				}
				else if(mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[108])){
					mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(mg_g.GetInst.p_ctr.p_sta.cur_stat(0) * 0.3f));					
					i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
					continue;
				}
			}
		}
	}
	/// <summary>
	/// Runs on all clients. The target is looked up by view ID, and if it does not resolve on this
	/// client nothing is shown; otherwise pool 17's effect appears at its ground position and is
	/// returned after 0.5 s.
	/// </summary>
	[PunRPC]void spellTest0(int value){
		p_ctr target = mg_g.GetInst.searchTarget(value);
		if(target != null){
			GameObject poolObj = mg_g.GetInst.sObjPool[17].poolTemp.NewItem(mg_g.GetInst.sObjList[17]);
			poolObj.transform.position = new Vector3(target.tf.position.x,0f,target.tf.position.z);
			StartCoroutine(mg_g.GetInst.poolOff(poolObj, 0.5f, 17));			
			mg_g.GetInst.cpAudioPlay(target, 178);
		}
	}
	/// <summary>
	/// The cooldown starts before the probe, so it is spent however short the final move turns out.
	/// </summary>
	void spell1(int value, int value2){
		float nTime = mg_b.GetInst.d_float(GetInst.spcTemp[value2]);
			mg_g.GetInst.p_ctr.p_sta.btnTime[value] = PhotonNetwork.time + nTime;
			StartCoroutine(mg_g.GetInst.p_ctr.p_sta.coolView(value,nTime));
		// Probe distance: starts 5 ahead and steps back 0.1 for each probe whose 0.5-radius sphere
		// touches a Wall, minion or player collider. Setting i to 60 stops at the first clear
		// spot; after 50 blocked probes value3 has fallen to about 0, leaving the caster nearly in
		// place.
		float value3 = 5f;
		for(int i=0; i<50;i++){
			// The sphere centre uses the caster's x and z with y zeroed, but the destination sent
			// below keeps the caster's real y.
			Vector3 direction = new Vector3(mg_g.GetInst.p_ctr.tf.position.x,0f,mg_g.GetInst.p_ctr.tf.position.z) + mg_g.GetInst.p_ctr.tf.forward * value3;
			Collider[] cols = Physics.OverlapSphere(direction, 0.5f);
			bool loopSw = false;
			for(int ii=0;ii<cols.GetLength(0);ii++){
				if(cols[ii] != null){
					if(cols[ii].CompareTag("Wall") || cols[ii].CompareTag("minion") || cols[ii].CompareTag("player")){
						loopSw = true;
						// Jumping ii to the length stops scanning colliders once one blocking tag
						// is found.
						ii = cols.GetLength(0);
					}
				}
			}
			if(loopSw){
				value3 = value3 - 0.1f;
			}else{
				i = 60;
			}
		}
		photonView.RPC("spellTest1", PhotonTargets.All, mg_g.GetInst.p_ctr.view.viewID, mg_g.GetInst.p_ctr.tf.position, mg_g.GetInst.p_ctr.tf.position + (mg_g.GetInst.p_ctr.tf.forward * value3));
	}
	/// <summary>
	/// pos is the start and pos2 the landing spot, and both get a pool 16 effect for 0.5 s.
	/// </summary>
	[PunRPC]void spellTest1(int value, Vector3 pos, Vector3 pos2){
		p_ctr target = mg_g.GetInst.searchTarget(value);
		
		if(target != null){
			// The NavMeshAgent is disabled while the transform is moved, so it does not override
			// the direct position change. Re-enabling it and setting its destination to pos2 keeps
			// it from walking back toward an earlier goal.
			target.Navi.enabled = false;
			target.tf.position = pos2;
			target.Navi.enabled = true;
			target.Navi.SetDestination(pos2);
			
			
			
			GameObject poolObj = mg_g.GetInst.sObjPool[16].poolTemp.NewItem(mg_g.GetInst.sObjList[16]);
			// y is set to 0 so the effect sits on the ground plane at both ends.
			poolObj.transform.position = new Vector3(pos.x,0f,pos.z);
			StartCoroutine(mg_g.GetInst.poolOff(poolObj, 0.5f, 16));	
			poolObj = mg_g.GetInst.sObjPool[16].poolTemp.NewItem(mg_g.GetInst.sObjList[16]);
			poolObj.transform.position = new Vector3(pos2.x,0f,pos2.z);
			StartCoroutine(mg_g.GetInst.poolOff(poolObj, 0.5f, 16));
			mg_g.GetInst.cpAudioPlay(target, 179);
		}
	}
	/// <summary>
	/// Self-cast with no target search: cooldown, visual RPC, then Sendpu of 90 plus 15 per level
	/// above 1 (cLvFunc() 3 gives 120), and a Send_bf with 26, 1 and 30 stamped with the current
	/// network time.
	/// </summary>
	void spell2(int value, int value2){
		float nTime = mg_b.GetInst.d_float(GetInst.spcTemp[value2]);
			mg_g.GetInst.p_ctr.p_sta.btnTime[value] = PhotonNetwork.time + nTime;
			StartCoroutine(mg_g.GetInst.p_ctr.p_sta.coolView(value,nTime));
		photonView.RPC("spellTest2", PhotonTargets.All, mg_g.GetInst.p_ctr.view.viewID);
		mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, 90f + (Convert.ToSingle(mg_g.GetInst.p_ctr.p_sta.cLvFunc()-1)*15f));
		mg_g.GetInst.p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 26, 1f, 30f, PhotonNetwork.time, 9);
	}
	/// <summary>
	/// Parenting to the target with local position zero makes the 1.5 s effect follow it.
	/// </summary>
	[PunRPC]void spellTest2(int value){
		p_ctr target = mg_g.GetInst.searchTarget(value);
		if(target != null){
			GameObject poolObj = mg_g.GetInst.sObjPool[76].poolTemp.NewItem(mg_g.GetInst.sObjList[76]);
			poolObj.transform.parent = target.tf;
			poolObj.transform.localPosition = Vector3.zero;
			StartCoroutine(mg_g.GetInst.poolOff(poolObj, 1.5f, 76));
			mg_g.GetInst.cpAudioPlay(target, 180);
		}
	}
	/// <summary>
	/// Same search as spell0, but for objectType Cp; without a target within 5 units nothing is
	/// cast or spent.
	/// </summary>
	void spell3(int value, int value2){
		p_ctr target = null;
		float targetDistance = Mathf.Infinity;
		for(int i=0;i<mg_g.GetInst.pList.Count;i++){
			if(mg_g.GetInst.pList[i] != null){
				if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() ){
					if(mg_g.GetInst.pList[i].team != teamType.None){
						if(mg_g.GetInst.pList[i].team != mg_g.GetInst.p_ctr.team){
							if(mg_g.GetInst.pList[i].objectType == objectType.Cp){
								Vector3 direction = new Vector3(mg_g.GetInst.p_ctr.tf.position.x,0f,mg_g.GetInst.p_ctr.tf.position.z);
								Vector3 direction2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x,0f,mg_g.GetInst.pList[i].transform.position.z);
								float dist = Vector3.Distance(direction,direction2);							
								if(dist <= 5f){
									if(dist < targetDistance){
										targetDistance = dist;
										target = mg_g.GetInst.pList[i];
									}
								}
							}
						}
					}	
				}
			}
		}
		
		if(target != null){
			float nTime = mg_b.GetInst.d_float(GetInst.spcTemp[value2]);
				mg_g.GetInst.p_ctr.p_sta.btnTime[value] = PhotonNetwork.time + nTime;
				StartCoroutine(mg_g.GetInst.p_ctr.p_sta.coolView(value,nTime));
				photonView.RPC("spellTest3", PhotonTargets.All, target.view.viewID );	
				// The damage ticks run here on the caster's client, while spellTest3 only handles
				// visuals.
				StartCoroutine(spell_hit_3(target));
		}
	}
	/// <summary>
	/// Five hits one second apart, the first at once, each worth 20% of 70 plus 20 per level above
	/// 1: at cLvFunc() 1 that is 14 per hit, 70 in all. The level is read again on every tick, so a
	/// level change mid-effect alters later hits.
	/// </summary>
	IEnumerator spell_hit_3(p_ctr targetTemp){
		int count = 0;
		while(count<5){
			float temp = 70f + (20f * Convert.ToSingle(mg_g.GetInst.p_ctr.p_sta.cLvFunc()-1));
			targetTemp.p_sta.func_Hit(temp * 0.2f, mg_g.GetInst.p_ctr.view.viewID, -1, reason_type.na, true,1f);
			count = count + 1;
			yield return new WaitForSeconds(1f);
		}
	}
	/// <summary>
	/// The effect sits at hitPosition[0] and is parented to the target, and its 5 s lifetime spans
	/// the five one-second hits.
	/// </summary>
	[PunRPC]void spellTest3(int value){
		p_ctr target = mg_g.GetInst.searchTarget(value);
		if(target != null){
			GameObject poolObj = mg_g.GetInst.sObjPool[77].poolTemp.NewItem(mg_g.GetInst.sObjList[77]);
			poolObj.transform.parent = target.tf;
			poolObj.transform.position = target.hitPosition[0].position;
			StartCoroutine(mg_g.GetInst.poolOff(poolObj, 5f, 77));
			mg_g.GetInst.cpAudioPlay(target, 181);
		}
	}
	/// <summary>
	/// Sends Send_bf 27 with 6 and 28 plus 1 per level above 1 (cLvFunc() 4 gives 31). spellTest4's
	/// effect lasts the same 6 s as the second argument.
	/// </summary>
	void spell4(int value, int value2){
		float nTime = mg_b.GetInst.d_float(GetInst.spcTemp[value2]);
			mg_g.GetInst.p_ctr.p_sta.btnTime[value] = PhotonNetwork.time + nTime;
			StartCoroutine(mg_g.GetInst.p_ctr.p_sta.coolView(value,nTime));
		photonView.RPC("spellTest4", PhotonTargets.All, mg_g.GetInst.p_ctr.view.viewID);
		mg_g.GetInst.p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 27, 6f, 28f + Convert.ToSingle(mg_g.GetInst.p_ctr.p_sta.cLvFunc()-1), PhotonNetwork.time, 9);
	}
	[PunRPC]void spellTest4(int value){
		p_ctr target = mg_g.GetInst.searchTarget(value);
		if(target != null){
			GameObject poolObj = mg_g.GetInst.sObjPool[78].poolTemp.NewItem(mg_g.GetInst.sObjList[78]);
			poolObj.transform.parent = target.tf;
			poolObj.transform.localPosition = Vector3.zero;
			StartCoroutine(mg_g.GetInst.poolOff(poolObj, 6f, 78));
			mg_g.GetInst.cpAudioPlay(target, 182);
		}
	}
	/// <summary>
	/// Calls sd_onFunc on the caster with a random ID from 1 to 999998 (the int overload of
	/// Random.Range excludes its maximum), 115 plus 20 per level above 1, and 3. spellTest5's
	/// effect lasts the same 3 s.
	/// </summary>
	void spell5(int value, int value2){
		float nTime = mg_b.GetInst.d_float(GetInst.spcTemp[value2]);
			mg_g.GetInst.p_ctr.p_sta.btnTime[value] = PhotonNetwork.time + nTime;
			StartCoroutine(mg_g.GetInst.p_ctr.p_sta.coolView(value,nTime));
		photonView.RPC("spellTest5", PhotonTargets.All, mg_g.GetInst.p_ctr.view.viewID);
		mg_g.GetInst.p_ctr.sd_onFunc(UnityEngine.Random.Range(1, 999999) , 115f + (20f * Convert.ToSingle(mg_g.GetInst.p_ctr.p_sta.cLvFunc()-1)), 3f);
	}
	[PunRPC]void spellTest5(int value){
		p_ctr target = mg_g.GetInst.searchTarget(value);
		if(target != null){
			GameObject poolObj = mg_g.GetInst.sObjPool[79].poolTemp.NewItem(mg_g.GetInst.sObjList[79]);
			poolObj.transform.parent = target.tf;
			poolObj.transform.position = target.hitPosition[0].position;
			StartCoroutine(mg_g.GetInst.poolOff(poolObj, 3f, 79));
			mg_g.GetInst.cpAudioPlay(target, 183);
		}
	}
	/// <summary>
	/// Targets the nearest enemy Cp within 5 units by the same rules as spell0, and only then
	/// spends the cooldown.
	/// </summary>
	void spell6(int value, int value2){
		p_ctr target = null;
		float targetDistance = Mathf.Infinity;
		for(int i=0;i<mg_g.GetInst.pList.Count;i++){
			if(mg_g.GetInst.pList[i] != null){
				if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() ){
					if(mg_g.GetInst.pList[i].team != teamType.None){
						if(mg_g.GetInst.pList[i].team != mg_g.GetInst.p_ctr.team){
							if(mg_g.GetInst.pList[i].objectType == objectType.Cp){
								Vector3 direction = new Vector3(mg_g.GetInst.p_ctr.tf.position.x,0f,mg_g.GetInst.p_ctr.tf.position.z);
								Vector3 direction2 = new Vector3(mg_g.GetInst.pList[i].transform.position.x,0f,mg_g.GetInst.pList[i].transform.position.z);
								float dist = Vector3.Distance(direction,direction2);							
								if(dist <= 5f){
									if(dist < targetDistance){
										targetDistance = dist;
										target = mg_g.GetInst.pList[i];
									}
								}
							}
						}
					}	
				}
			}
		}
		
		if(target != null){
			float nTime = mg_b.GetInst.d_float(GetInst.spcTemp[value2]);
				mg_g.GetInst.p_ctr.p_sta.btnTime[value] = PhotonNetwork.time + nTime;
				StartCoroutine(mg_g.GetInst.p_ctr.p_sta.coolView(value,nTime));
				photonView.RPC("spellTest6", PhotonTargets.All, target.view.viewID );
				// Three Send_dbf calls go to the target, all with 2.5 and the current network
				// time: 6 with 30, 7 with 30% of the target's cur_stat(2), and 8 with 30% of its
				// cur_stat(3). The shares are read from the caster's copy of the target, so
				// cur_stat(2) of 80 gives 24.
				target.photonView.RPC("Send_dbf", PhotonTargets.All, 6, 2.5f, 30f, PhotonNetwork.time, 9);
				target.photonView.RPC("Send_dbf", PhotonTargets.All, 7, 2.5f, target.p_sta.cur_stat(2) * 0.3f, PhotonNetwork.time, 2);
				target.photonView.RPC("Send_dbf", PhotonTargets.All, 8, 2.5f, target.p_sta.cur_stat(3) * 0.3f, PhotonNetwork.time, 3);
		}
	}
	/// <summary>
	/// The 2.5 s effect lines up with the 2.5 passed to the three Send_dbf calls in spell6.
	/// </summary>
	[PunRPC]void spellTest6(int value){
		p_ctr target = mg_g.GetInst.searchTarget(value);
		if(target != null){
			GameObject poolObj = mg_g.GetInst.sObjPool[80].poolTemp.NewItem(mg_g.GetInst.sObjList[80]);
			poolObj.transform.parent = target.tf;
			poolObj.transform.localPosition = Vector3.zero;
			StartCoroutine(mg_g.GetInst.poolOff(poolObj, 2.5f, 80));
			mg_g.GetInst.cpAudioPlay(target, 184);
		}
	}
	void spell7(int value, int value2){
		float nTime = mg_b.GetInst.d_float(GetInst.spcTemp[value2]);
			mg_g.GetInst.p_ctr.p_sta.btnTime[value] = PhotonNetwork.time + nTime;
			StartCoroutine(mg_g.GetInst.p_ctr.p_sta.coolView(value,nTime));
	}
	[PunRPC]void spellTest7(){
		
	}
}
