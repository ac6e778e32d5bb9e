/*
 * Drives one networked character's five skill buttons; most effects reach every client through
 * Photon RPCs. On the controlling client, OnEnable's coroutines copy this object's click handlers
 * onto the shared mg_key buttons and keep polling for a low-health ally ahead. A press checks the
 * slot, sets its cooldown and picks a target or aim point, then sends an RPC that every client
 * runs to play the animation, sound and pooled effect. Damage, heals and the stat-9 entries that
 * set Navi.speed are worked out only where p_ctr.control is true, then sent as RPCs. Pooled
 * projectiles are tracked in lists by random UID so later RPCs can find them again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System;

/// <summary>
/// The search helpers write the chosen unit into target, which btn_0 and btn_2 then read.
/// </summary>
public class p_8 : Photon.MonoBehaviour {
	public p_ctr p_ctr;
	/// <summary>
	/// Cached from this.transform in Awake; the searches and aim code use it for the caster's
	/// position and forward.
	/// </summary>
	public Transform tf;
    /// <summary>
    /// One entry per skin, indexed by p_ctr.skinCode; tf[0] is where the basic shot spawns and
    /// tf[1] is where skill 2's obj[0] is placed.
    /// </summary>
    [System.Serializable]
    public class bpClass
    {
        public Transform[] tf;
    }
    /// <summary>
    /// Handlers copied index by index onto mg_key's shared buttons, so this array needs at least as
    /// many entries as mg_key.GetInst.btnScript.
    /// </summary>
    public UIEventTrigger[] btnScript;
    /// <summary>
    /// Written only by the search helpers on the controlling client. When a search returns early
    /// because stTemp is 0, it keeps whatever unit an earlier search stored.
    /// </summary>
    public p_ctr target;
	/**********************/
	public bool buttonMoving;
	/// <summary>
	/// Set by setBtnFunc and by the Sendstop_sb RPC; once true, the setBtn loop ends on every
	/// client.
	/// </summary>
	public bool btnCheck;
    public GameObject[] sObjList;

    public bpClass[] bpTf;

    //==
    public List<pb_8_a> bulletList_a = new List<pb_8_a>();

    //==
    public List<pb_8_0> qList = new List<pb_8_0>();
    //==
    public List<p_ctr> rList = new List<p_ctr>();
    /// <summary>
    /// Set only on clients without control, which ends setPs there; on the controlling client the
    /// poll keeps running while the object is enabled.
    /// </summary>
    bool psCheck;
    /// <summary>
    /// Holds the pending removal for the stat-9 entry, so a refresh can stop the old timer before
    /// starting a new one.
    /// </summary>
    IEnumerator crt_offs_p;
    void Awake(){
		tf = this.transform;
	}
	/// <summary>
	/// Both coroutines restart on every enable, so they run again each time the object is
	/// re-enabled.
	/// </summary>
	void OnEnable(){
        StartCoroutine(setBtn());
        StartCoroutine(setPs());
    }
	/// <summary>
	/// Retries once a second until btnCheck is true, because setBtnFunc does nothing until
	/// p_ctr.control is set.
	/// </summary>
	IEnumerator setBtn(){
        while(!btnCheck){
            yield return new WaitForSeconds(1f);
            setBtnFunc();
        }
	}
    /// <summary>
    /// Only the controlling client wires the buttons and sets the five skill icons; the RPC that
    /// follows sets btnCheck on the other clients so their retry loops stop too.
    /// </summary>
    void setBtnFunc(){
        if (p_ctr.control)
        {
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++)
            {
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }
            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_8_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_8_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_8_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_8_3";
            btnCheck = true;
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }
    [PunRPC]
    void Sendstop_sb()
    {
        btnCheck = true;
    }
    /// <summary>
    /// Waits one second, then polls every half second. The first poll on a client without control
    /// sets psCheck and ends the loop, so only the owner keeps calling psFunc.
    /// </summary>
    IEnumerator setPs()
    {
        yield return new WaitForSeconds(1f);
        while (!psCheck)
        {
            yield return new WaitForSeconds(0.5f);
            if (p_ctr.control)
            {
                psFunc();
            }
            else
            {
                psCheck = true;
            }
        }
    }
    /// <summary>
    /// Decides each poll whether the stat-9 entry with code 9 should exist, and sends an RPC only
    /// when the state has to change. b1 is true when a player of type Cp on this team, with bar[0]
    /// at or below 0.4, stands less than 20 units away on the flat XZ plane and within 20 degrees
    /// of tf.forward. b2 is true when such an entry is already present. A missing entry with b1
    /// true gets Sends_p; a present entry with b1 false gets Sendoffs_p.
    /// </summary>
    public void psFunc()
    {
        // Skips the whole check while mg_g has no local p_ctr.
        if (mg_g.GetInst.p_ctr == null)
        {
            return;
        }
        bool b1 = false;
        for (int i = 0; i < mg_g.GetInst.playerList.Count; i++)
        {
            if (mg_g.GetInst.playerList[i] != null)
            {
                if (mg_g.GetInst.playerList[i].objectType == objectType.Cp)
                {
                    if (mg_g.GetInst.playerList[i].team == p_ctr.team)
                    {
                        if (mg_g.GetInst.playerList[i].mg_bar.bar[0].value <= 0.4f)
                        {
                            // Heights are dropped from both points so that distance and angle are
                            // measured on the ground plane only.
                            Vector3 targetVec = new Vector3(mg_g.GetInst.playerList[i].transform.position.x, 0, mg_g.GetInst.playerList[i].transform.position.z);
                            Vector3 thisVec = new Vector3(tf.position.x, 0, tf.position.z);
                            if (Vector3.Distance(thisVec, targetVec) < 20)
                            {
                                float value = Vector3.Angle(targetVec - thisVec, tf.forward);
                                if (value <= 20)
                                {
                                    b1 = true;
                                    // Jumping i to Count leaves the loop at the first match.
                                    i = mg_g.GetInst.playerList.Count;
                                }
                            }
                        }
                    }
                }
            }
        }
        //==
        bool b2 = false;
        string value2 = string.Empty;
        // value2 is filled in but the decision below reads only b2.
        for (int i = 0; i < p_ctr.p_sta.statInfo[9].incCode.Count; i++)
        {
            if (p_ctr.p_sta.statInfo[9].incCode[i] == 9)
            {
                b2 = true;
                value2 = p_ctr.p_sta.statInfo[9].incValue[i];
            }
        }
        if (b1)
        {
            if (!b2)
            {
                // Arguments are code 9, a 1-second duration, amount 70 and the sender's network
                // time. Sends_p sets the expiry to that time plus 1, and offs_p removes the entry
                // after 1 second. While the ally stays in the cone, the entry drops and is
                // re-added within about half a second by the next poll.
                photonView.RPC("Sends_p", PhotonTargets.All, 9, 1f, 70f, PhotonNetwork.time);
            }
        }
        else
        {
            if (b2)
            {
                photonView.RPC("Sendoffs_p", PhotonTargets.All, 9);
            }
        }
    }
    /// <summary>
    /// Runs on every client and adds or refreshes a timed entry in statInfo[9] whose code is value.
    /// incCode, incValue and incTime are parallel lists, so each change touches all three at the
    /// same index. The amount goes through mg_b.GetInst.e before it is stored. The expiry is value5
    /// + value2 in network time, for example 1000.0 + 1 = 1001.0. Navi.speed is reset from
    /// cur_stat(9) after every change.
    /// </summary>
    [PunRPC]
    void Sends_p(int value, float value2, float value3, double value5)
    {
        bool b = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[9].incCode.Count; i++)
        {
            if (p_ctr.p_sta.statInfo[9].incCode[i] == value)
            {
                // Only an entry that has not yet expired is refreshed in place. An expired entry
                // with the same code is left in the lists, b stays false, and a second entry is
                // appended below.
                if (PhotonNetwork.time < p_ctr.p_sta.statInfo[9].incTime[i])
                {
                    b = true;
                    p_ctr.p_sta.statInfo[9].incValue[i] = mg_b.GetInst.e(value3);
                    p_ctr.p_sta.statInfo[9].incTime[i] = value5 + value2;
                    p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
                    //  == MAIN ==
                    if (p_ctr.control)
                    {
                        if (crt_offs_p != null)
                        {
                            StopCoroutine(crt_offs_p);
                        }
                        crt_offs_p = offs_p(value, value2);
                        StartCoroutine(crt_offs_p);
                    }
                    //  ==
                }
            }
        }
        if (!b)
        {
            p_ctr.p_sta.statInfo[9].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[9].incCode.Add(value);
            p_ctr.p_sta.statInfo[9].incTime.Add(value5 + value2);
            p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
            //  == MAIN ==
            if (p_ctr.control)
            {
                if (crt_offs_p != null)
                {
                    StopCoroutine(crt_offs_p);
                }
                crt_offs_p = offs_p(value, value2);
                StartCoroutine(crt_offs_p);
            }
            //  ==
        }
    }
    /// <summary>
    /// Stored in crt_offs_p by Sends_p. After time seconds the owner broadcasts Sendoffs_p with the
    /// same code.
    /// </summary>
    public IEnumerator offs_p(int value, float time)
    {
        yield return new WaitForSeconds(time);
        photonView.RPC("Sendoffs_p", PhotonTargets.All, value);
    }
    /// <summary>
    /// Removes the entries whose incCode equals value from all three parallel lists, then
    /// recomputes Navi.speed from cur_stat(9).
    /// </summary>
    [PunRPC]
    void Sendoffs_p(int value)
    {
        for (int i = p_ctr.p_sta.statInfo[9].incCode.Count - 1; i >= 0; i--)
        {
            if (p_ctr.p_sta.statInfo[9].incCode[i] == value)
            {
                p_ctr.p_sta.statInfo[9].incCode.RemoveAt(i);
                p_ctr.p_sta.statInfo[9].incValue.RemoveAt(i);
                p_ctr.p_sta.statInfo[9].incTime.RemoveAt(i);
            }
        }
        p_ctr.Navi.speed = p_ctr.p_sta.cur_stat(9);
    }
    /// <summary>
    /// Basic shot. btnEnableCheck returning true blocks the press. A target is searched within 5.5
    /// units, and nothing happens, not even the cooldown, when none is found.
    /// </summary>
    public void btn_0(){ 
		if(p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled))
        {
            return;
        }
		//==
        searchTargetFunc_seq_cp(5.5f);
        if (target != null)
        {
            // The cooldown is the reciprocal of stat 8; for example, a stat of 2 gives 0.5
            // seconds. btnTime[0] holds the network time at which the slot frees up.
            float coolTimeTemp = 1f / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + coolTimeTemp;
            StartCoroutine(p_ctr.p_sta.coolView(0, coolTimeTemp));
            //==
            float angleInitial = (float)UnityEngine.Random.Range(0, 2) * 0.1f;
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, angleInitial, tf.position, UnityEngine.Random.Range(1, 999999));
        }
    }
	/// <summary>
	/// Runs on every client, and returns at once if the target's view ID no longer resolves. The
	/// nav agent is sent to the position the sender had when it fired, the body turns to face the
	/// target on its own height, and the attack state 2 is cleared after 0.28 seconds.
	/// </summary>
	[PunRPC]
	void Senda(int value, float value2, Vector3 value3, int value4){ 
		p_ctr targetTemp = mg_g.GetInst.searchTarget(value);
		if(targetTemp == null){
			return;
		}
		if(p_ctr.Navi.enabled){
			p_ctr.Navi.SetDestination(value3);
		}
		p_ctr.LooAtPosition(new Vector3(targetTemp.tf.position.x, p_ctr.tf.position.y, targetTemp.tf.position.z));
		p_ctr.animLock = false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        StartCoroutine(animReseta(p_ctr, 2, 0.28f));
        //==
        StartCoroutine(bulletFunc_a(targetTemp, value2, value3, value4));
        //==
        mg_g.GetInst.cpAudioPlay(p_ctr, 106);
    }
    /// <summary>
    /// After 0.2 seconds, takes a projectile from pool slot 52 and places it at the skin's first
    /// muzzle transform. It stores the UID, owner, this script and the target, then adds it to
    /// bulletList_a so Sendremove_a can find it by UID.
    /// </summary>
    IEnumerator bulletFunc_a(p_ctr p_ctrTemp, float value2, Vector3 value3, int value4)
    {
        yield return new WaitForSeconds(0.2f);
        int posIndex = 0;
        GameObject temp = mg_g.GetInst.sObjPool[52].poolTemp.NewItem(mg_g.GetInst.sObjList[52]);
        temp.transform.position = bpTf[p_ctr.skinCode].tf[posIndex].position;
        pb_8_a scriptTemp = temp.GetComponent<pb_8_a>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_8 = this;
        scriptTemp.target = p_ctrTemp;
        bulletList_a.Add(scriptTemp);
    }
    /// <summary>
    /// Clears the animator state to 0 only when it still equals the given state. An animation
    /// started in the meantime is left alone.
    /// </summary>
    public IEnumerator animReseta(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }
    /// <summary>
    /// Returns each bullet that matches uid to pool slot index, then shows a pool-64 effect at pos,
    /// which is returned after 1 second. The effect is spawned even when no bullet matches.
    /// </summary>
    [PunRPC]
    void Sendremove_a(int uid, int index, Vector3 pos)
    {
        for (int i = 0; i < bulletList_a.Count; i++)
        {
            if (bulletList_a[i].UID == uid)
            {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_a[i].gameObject, 0, index));
                bulletList_a.RemoveAt(i);
            }
        }
        //==
        GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        temp.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(temp, 1f, 64));
    }
    /// <summary>
    /// Skill 0 needs an aimed range indicator. When r3Obj[1] sits at local zero, nothing has been
    /// aimed and the press is ignored.
    /// </summary>
    public void btn_1(){
		if(p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled))
        {
            return;
        }
        if (mg_range.GetInst.r3Obj[1].transform.localPosition == Vector3.zero)
        {
            return;
        }
		// spValue[0] is the skill level, decoded by d_int; the minus one makes it a table index.
		// Level 0 gives -1, which skips the skill without setting a cooldown.
		int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
		if(slTemp >= 0){
            // The table cooldown is cut by stat 7 as a percentage; for example, 10 seconds with a
            // stat of 20 gives 10 × 0.8 = 8 seconds.
            float coolTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[1].cValue[slTemp]) * (1 - (p_ctr.p_sta.cur_stat(7) * 0.01f));
			p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + coolTimeTemp;
			StartCoroutine(p_ctr.p_sta.coolView(1, coolTimeTemp));
			//==
            photonView.RPC("Sends_0", PhotonTargets.All, mg_range.GetInst.r3Obj[1].transform.position, new Vector3(tf.position.x, 10, tf.position.z), UnityEngine.Random.Range(1, 999999));
        }
    }
    /// <summary>
    /// Every client faces the aim point, plays skill_0 and spawns the pool-53 object at it. The
    /// object's obj[0] starts at the raised caster position with obj[0] and obj[2] shown and obj[1]
    /// hidden. It is added to qList until Sends_0_hit finds it by UID.
    /// </summary>
    [PunRPC]
    void Sends_0(Vector3 value, Vector3 value2, int value3)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 109);
        p_ctr.LooAtPosition(new Vector3(value.x, p_ctr.tf.position.y, value.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        StartCoroutine(animResets_3(p_ctr, 10, 0.4f));
        //==
        GameObject temp = mg_g.GetInst.sObjPool[53].poolTemp.NewItem(mg_g.GetInst.sObjList[53]);
        temp.transform.position = value;
        pb_8_0 script = temp.GetComponent<pb_8_0>();
        script.UID = value3;
        script.owner = p_ctr;
        script.owner_p_8 = this;
        script.obj[0].position = value2;
        script.obj[0].gameObject.SetActive(true);
        script.obj[1].gameObject.SetActive(false);
        script.obj[2].gameObject.SetActive(true);
        qList.Add(script);
    }
    /// <summary>
    /// Switches the matching projectile to its impact look (only obj[1] shown) and drops it from
    /// qList. Setting i to Count stops the loop after removing the item, so the shifted indices are
    /// never visited. Inactive entries are skipped even when their UID matches.
    /// </summary>
    [PunRPC]
    void Sends_0_hit(int value, Vector3 value2)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 110);
        for (int i = 0; i < qList.Count; i++)
        {
            if (qList[i].gameObject.GetActive())
            {
                if (qList[i].UID == value)
                {
                    qList[i].obj[0].gameObject.SetActive(false);
                    qList[i].obj[1].gameObject.SetActive(true);
                    qList[i].obj[2].gameObject.SetActive(false);
                    qList.RemoveAt(i);
                    i = qList.Count;
                }
            }
        }
        // Only the owner resolves the damage, so each hit is applied once and then shared through
        // func_Hit and Sendpu.
        if (p_ctr.control){
			StartCoroutine(Delays_0(value2));
		}
    }
    /// <summary>
    /// Yields once before reading the current skill level and stats. The six table values for this
    /// level all come from sList[1].
    /// </summary>
    IEnumerator Delays_0(Vector3 value){
		yield return new WaitForSeconds(0f); 
		
		int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
		if(slTemp >= 0){
            float dTemp2 = p_ctr.p_sta.cur_stat(3);
            float s1Temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[1].value1[slTemp]);
            float s2Temp = dTemp2 * mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[1].value2[slTemp]);
            float dmTemp = p_ctr.p_sta.cur_stat(11);
            float mrtTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[1].value3[slTemp]);
            float mrvTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[1].value4[slTemp]);
            float hbTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[1].value5[slTemp]);
            float haTemp = dTemp2 * mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[1].value6[slTemp]);
            //==
            List<p_ctr> p_ctrTemp = new List<p_ctr>();
            // Gathers active enemy Cp and Mo units with uObjsw set that lie within 2 units of the
            // impact point on the XZ plane.
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++){
				if(mg_g.GetInst.pList[i] != null){
					if(mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo){
						if(mg_g.GetInst.pList[i].uObjsw){
							if(mg_g.GetInst.pList[i].gameObject.GetActive()){
								if(mg_g.GetInst.pList[i].team != p_ctr.team){
									float targetDis = Vector3.Distance(new Vector3(value.x, 0, value.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z));
									if(targetDis <= 2){
										p_ctrTemp.Add(mg_g.GetInst.pList[i]);
									}
								}
							}
						}
					}
				}
			}
            //==
            for (int i = 0; i < p_ctrTemp.Count; i++)
            {
                float value2 = p_ctrTemp[i].p_sta.cur_stat(5);
                float value3 = p_ctrTemp[i].p_sta.cur_stat(19);
                // The damage is the base (s1 + stat3 × value2) scaled by 100 / (target stat 5 −
                // caster stat 11 + 100) and by (100 − target stat 19)%. For example, a base of 200
                // with stat 5 at 50, stat 11 at 0 and stat 19 at 10 gives 200 × 0.667 × 0.9 = 120.
                float resultTemp = (s1Temp + s2Temp) * (100 / (value2 - dmTemp + 100)) * ((100 - value3) * 0.01f);
                p_ctrTemp[i].p_sta.func_Hit(resultTemp, p_ctr.view.viewID, -1, reason_type.na, true);
                float[] cTemp = new float[2];
                cTemp[0] = mrtTemp;
                cTemp[1] = mrvTemp;
                // Each target also gets ccFunc type 5 with the value3 and value4 table entries
                // packed as a two-element array.
                p_ctrTemp[i].p_cc.ccFunc(5, cTemp, p_ctrTemp[i], p_ctr);
            }
            // The caster's Sendpu amount, rounded from value5 plus stat3 × value6, is sent only
            // when at least one unit was hit, and once however many were hit.
            if(p_ctrTemp.Count > 0){
                p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(hbTemp + haTemp));
            }
		}
	}
	/// <summary>
	/// Skill 1 looks for the ally (type 1) within 5.5 units with the smallest health value, never
	/// the caster itself. It is skipped when no ally qualifies.
	/// </summary>
	public void btn_2(){ 
		if(p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled))
        {
            return;
        }
		//==
        searchTargetFuncs_cp_lowhp(5.5f, 1);
        if (target == null)
        {
            return;
        }
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
		if(slTemp >= 0){
			float stat0 = p_ctr.p_sta.cur_stat(0);
            // cs0 is stat 0 minus the difference tValue_0 − tValue_0_r. The skill fires only while
            // cs0 is above 10% of stat 0. For example, with stat 0 at 1000 and a difference of
            // 850, cs0 is 150, which is above 100, so the skill fires.
            float cs0 = stat0 - (p_ctr.p_sta.tValue_0 - p_ctr.p_sta.tValue_0_r);
            if (cs0 > stat0 * 0.1f)
            {
                // The cooldown and the amount below (value1 and value2) come from sList[2].
                float coolTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[2].cValue[slTemp]) * (1 - (p_ctr.p_sta.cur_stat(7) * 0.01f));
                p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + coolTimeTemp;
                StartCoroutine(p_ctr.p_sta.coolView(2, coolTimeTemp));

                //==
                float dTemp = p_ctr.p_sta.cur_stat(3);
                float s1Temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[2].value1[slTemp]);
                float s2Temp = dTemp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[2].value2[slTemp]);
                //==
                photonView.RPC("Sends_1", PhotonTargets.All, target.view.viewID);
                //==
                target.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(s1Temp + s2Temp));
                // The caster then pays 10% of stat 0 through func_Hit with its own view ID. The
                // last argument here is false, while the damage skills pass true.
                p_ctr.p_sta.func_Hit(stat0 * 0.1f, p_ctr.view.viewID, -1, reason_type.na, false);
            }
        }
    }
    /// <summary>
    /// Every client plays skill_1 toward the target and launches a pool-54 arc from the caster's
    /// hitPosition[0], turned toward the target on its own height; the arc is returned after 0.5
    /// seconds. desObj is set to the target's hit point, and its local z, negated, becomes the
    /// arc's end on the x axis.
    /// </summary>
    [PunRPC]
    void Sends_1(int value){
		p_ctr targetTemp = mg_g.GetInst.searchTarget(value);
		if(targetTemp == null){
			return;
		}
		mg_g.GetInst.cpAudioPlay(p_ctr, 111);
		p_ctr.LooAtPosition(new Vector3(targetTemp.tf.position.x, p_ctr.tf.position.y, targetTemp.tf.position.z));
		p_ctr.animLock = false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_1");
		p_ctr.anim.SetInteger("state", 11);
        StartCoroutine(animResets_3(p_ctr, 11, 0.4f));
        //==
        GameObject temp = mg_g.GetInst.sObjPool[54].poolTemp.NewItem(mg_g.GetInst.sObjList[54]);
		temp.transform.position = p_ctr.hitPosition[0].position;
		temp.transform.LookAt(new Vector3(targetTemp.tf.position.x, temp.transform.position.y, targetTemp.tf.position.z));
        //==
        pb_8_1 script = temp.GetComponent<pb_8_1>();
        script.desObj.position = targetTemp.hitPosition[0].position;
        script.startTime = Time.time;
        script.sunrise = Vector3.zero;
        script.sunset = new Vector3(script.desObj.localPosition.z * -1, 0, 0);
        // The flat length is rounded to a whole number and picks the arc height hValue. For
        // example, a local z of 4.4 rounds to 4 and gives 0.5, and anything above 6 gives 2.
        float distanceTemp = Mathf.Round(Vector3.Distance(script.sunrise, script.sunset));
        if (distanceTemp > 6)
        {
            script.hValue = 2f;
        }
        else if (distanceTemp == 6)
        {
            script.hValue = 2f;
        }
        else if (distanceTemp == 5)
        {
            script.hValue = 1f;
        }
        else if (distanceTemp == 4)
        {
            script.hValue = 0.5f;
        }
        else if (distanceTemp == 3)
        {
            script.hValue = 0.25f;
        }
        else if (distanceTemp == 2)
        {
            script.hValue = 0.12f;
        }
        else if (distanceTemp == 1)
        {
            script.hValue = 0.05f;
        }
        else
        {
            script.hValue = 0.01f;
        }
        StartCoroutine(mg_g.GetInst.poolOff(temp, 0.5f, 54));
    }
	/// <summary>
	/// Two seconds after starting, plays skill_1_1 with animLock set and zeroes sub_0 and sub_1.
	/// animResets_2 then releases the lock 0.4 seconds later.
	/// </summary>
	IEnumerator Delays_1(){ 
		yield return new WaitForSeconds(2f);
		p_ctr.animLock = true;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_1_1");
        p_ctr.anim.SetInteger("state", 21);
        StartCoroutine(animResets_2(p_ctr, 21, 0.4f));
        //==
        p_ctr.anim.SetFloat("sub_0", 0);
        p_ctr.anim.SetFloat("sub_1", 0);
	}
    /// <summary>
    /// If state is still the given one, the lock is released and the animation returns to run or
    /// idle depending on whether the joystick is pressed. If another state has taken over, the lock
    /// is released only when that state is 0 or 1; any other state keeps it.
    /// </summary>
    public IEnumerator animResets_2(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            p_ctr.animLock = false;
            p_ctr.anim.SetTime(0f);
            if (value.control && UIJoystick.GetInst().mPressed) {
                value.anim.SetInteger("state", 1);
                p_ctr.anim.Play("run");
            }
            else {
                value.anim.SetInteger("state", 0);
                p_ctr.anim.Play("idle");
            }
        }
        else if(value.anim.GetInteger("state") == 0 || value.anim.GetInteger("state") == 1)
        {
            p_ctr.animLock = false;
        }
    }
    /// <summary>
    /// Eight ticks, 0.25 seconds apart, each hit every visible enemy Cp or Mo on a real team within
    /// 3 units of the caster's current position. Every tick deals one eighth of the amount, so an
    /// enemy inside for the whole time takes it all. Afterwards, 10% of all damage dealt is rounded
    /// and sent as the caster's Sendpu; for example, 500 in total gives 50.
    /// </summary>
    IEnumerator Delays_1_hit(){
        int hCount = 0;
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (slTemp >= 0)
        {
            float value3 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[2].value2[slTemp]);
            // value4 is built from cur_stat_add(0), not cur_stat(0).
            float value4 = p_ctr.p_sta.cur_stat_add(0) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[2].value3[slTemp]);
            float value5 = p_ctr.p_sta.cur_stat(11);
            float dsTemp = 0;
            while (hCount < 8)
            {
                List<p_ctr> p_ctrTemp = new List<p_ctr>();
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f)
                            {
                                if (mg_g.GetInst.pList[i].gameObject.GetActive())
                                {
                                    if (mg_g.GetInst.pList[i].team != 0)
                                    {
                                        if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                        {
                                            float targetDis = Vector3.Distance(new Vector3(tf.position.x, 0, tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z));
                                            if (targetDis <= 3)
                                            {
                                                p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
                for (int i = 0; i < p_ctrTemp.Count; i++)
                {
                    float value6 = p_ctrTemp[i].p_sta.cur_stat(4);
                    float value7 = p_ctrTemp[i].p_sta.cur_stat(18);
                    // The same scaling shape as skill 0, but using the target's stats 4 and 18
                    // with the caster's stat 11.
                    float resultTemp = (value3 + value4) * 0.125f * (100 / (value6 - value5 + 100)) * ((100 - value7) * 0.01f);
                    dsTemp += resultTemp;
                    p_ctrTemp[i].p_sta.func_Hit(resultTemp, p_ctr.view.viewID, -1, reason_type.na, true);
                }
                hCount++;
                yield return new WaitForSeconds(0.25f);
            }
            p_ctr.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(dsTemp * 0.1f));
        }
        else
        {
            // With level 0 the coroutine yields once and ends without any effect.
            yield return new WaitForSeconds(0f);
        }
    }
    /// <summary>
    /// Skill 2 uses the same aim requirement, level index and cooldown rule as skill 0, with level
    /// spValue[2] and cooldown table sList[3].
    /// </summary>
    public void btn_3(){
		if(p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled))
        {
            return;
        }
        if (mg_range.GetInst.r3Obj[1].transform.localPosition == Vector3.zero)
        {
            return;
        }
		int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
		if(slTemp >= 0){
            float coolTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[3].cValue[slTemp]) * (1 - (p_ctr.p_sta.cur_stat(7) * 0.01f));
			p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + coolTimeTemp;
			StartCoroutine(p_ctr.p_sta.coolView(3, coolTimeTemp));
            //==
            photonView.RPC("Sends_2", PhotonTargets.All, mg_range.GetInst.r3Obj[1].transform.position, UnityEngine.Random.Range(1, 999999));
        }
	}
	/// <summary>
	/// Every client faces the aim point and plays skill_2 with state 12, then spawns the effect
	/// 0.15 seconds later.
	/// </summary>
	[PunRPC]
	void Sends_2(Vector3 value, int value2){
		mg_g.GetInst.cpAudioPlay(p_ctr, 112);
		p_ctr.LooAtPosition(new Vector3(value.x, p_ctr.tf.position.y, value.z));
		p_ctr.animLock = false;
		p_ctr.anim.SetTime(0);
		p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animResets_3(p_ctr, 12, 0.4f));
        //==
        StartCoroutine(Delays_2(value, value2));
    }
	/// <summary>
	/// Places the pool-55 object at the aim point with obj[0] at the skin's second muzzle
	/// transform, obj[0] shown and obj[1] hidden. Unlike skill 0, the object is not added to any
	/// list here.
	/// </summary>
	IEnumerator Delays_2(Vector3 value, int value2){
		yield return new WaitForSeconds(0.15f); 
		//==
		GameObject temp = mg_g.GetInst.sObjPool[55].poolTemp.NewItem(mg_g.GetInst.sObjList[55]);
		temp.transform.position = value;
        pb_8_2 scriptTemp = temp.GetComponent<pb_8_2>();
        scriptTemp.UID = value2;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_8 = this;
        scriptTemp.obj[0].position = bpTf[p_ctr.skinCode].tf[1].position;
        scriptTemp.obj[0].gameObject.SetActive(true);
        scriptTemp.obj[1].gameObject.SetActive(false);
    }
    /// <summary>
    /// Skill 3 heals the team: it collects every same-team player with uObjsw set and bar[0] above
    /// 0, the caster included. The amount is computed once on the caster as value0 plus stat3 ×
    /// value1.
    /// </summary>
    public void btn_4(){
		if(p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled))
        {
            return;
        }
		int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
		if(slTemp >= 0){
            float coolTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[4].cValue[slTemp]) * (1 - (p_ctr.p_sta.cur_stat(7) * 0.01f));
			p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + coolTimeTemp;
			StartCoroutine(p_ctr.p_sta.coolView(4, coolTimeTemp));
            //==
            float s1Temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[4].value0[slTemp]);
            float s2Temp = p_ctr.p_sta.cur_stat(3) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[4].value1[slTemp]);
            string idList = string.Empty;
            for (int i = 0; i < mg_g.GetInst.playerList.Count; i++)
            {
                if (mg_g.GetInst.playerList[i] != null)
                {
                    if (mg_g.GetInst.playerList[i].team == p_ctr.team && mg_g.GetInst.playerList[i].uObjsw && mg_g.GetInst.playerList[i].mg_bar.bar[0].value > 0f)
                    {
                        // The view IDs are joined as "12,34,", so the string always ends with a
                        // comma when it is not empty.
                        idList = idList + mg_g.GetInst.playerList[i].view.viewID + ",";
                    }
                }
            }
            photonView.RPC("Sends_3", PhotonTargets.All, idList, s1Temp + s2Temp);
        }
	}
    /// <summary>
    /// Every client plays skill_3 and shows a 1.5-second pool-56 effect parented to each listed
    /// ally.
    /// </summary>
    [PunRPC]
    void Sends_3(string value, float value2)
    {
        mg_g.GetInst.cpAudioPlay(p_ctr, 114);
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        StartCoroutine(animResets_3(p_ctr, 13, 0.4f));
        //==
        string[] idTemp = Regex.Split(value, ",");
        for (int i = 0; i < idTemp.GetLength(0) - 1; i++)
        {
            if (idTemp[i].Length > 0)
            {
                p_ctr targetTemp = mg_g.GetInst.searchTarget(Convert.ToInt32(idTemp[i]));
                if (targetTemp != null)
                {
                    GameObject temp = mg_g.GetInst.sObjPool[56].poolTemp.NewItem(mg_g.GetInst.sObjList[56]);
                    temp.transform.parent = targetTemp.tf;
                    temp.transform.localPosition = Vector3.zero;
                    StartCoroutine(mg_g.GetInst.poolOff(temp, 1.5f, 56));
                    mg_g.GetInst.cpAudioPlay(targetTemp, 115);
                    // Only the owner sends the heals. An ally at or below 0.4 on bar[0] gets 1.5
                    // times the amount; for example, 200 becomes 300 before rounding.
                    if (p_ctr.control)
                    {
                        float healTemp = value2;
                        if (targetTemp.mg_bar.bar[0].value <= 0.4f)
                        {
                            healTemp *= 1.5f;
                        }
                        targetTemp.p_sta.photonView.RPC("Sendpu", PhotonTargets.All, Mathf.Round(healTemp));
                    }
                }
            }
        }
    }
    /// <summary>
    /// Works the same as animReseta: it returns to state 0 only if no other state has been set
    /// since.
    /// </summary>
    public IEnumerator animResets_3(p_ctr value, int state, float time)
    {
        yield return new WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state)
        {
            value.anim.SetInteger("state", 0);
        }
    }
    /// <summary>
    /// Places the character at the given position on the clients that receive this RPC.
    /// </summary>
    [PunRPC]
	void Sendinfo(Vector3 value){ 
		tf.position = value;
	}
	/***********/
	void searchTargetFunc_near(float value){
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control){
			p_ctr targetTemp = null;
			float distanceTemp = float.PositiveInfinity;
			for (int i = 0; i < mg_g.GetInst.pList.Count; i++){
				if(mg_g.GetInst.pList[i] != null){
					if(mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f){
						if(mg_g.GetInst.pList[i].gameObject.GetActive()){
							if(mg_g.GetInst.pList[i].team != 0){
								if(mg_g.GetInst.pList[i].team != p_ctr.team){
									Vector3 thisVec = new Vector3(tf.position.x, 0, tf.position.z);
									Vector3 targetVec = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
									float targetDis = Vector3.Distance(thisVec, targetVec);
									if(targetDis <= value){
										RaycastHit hit;
										if(targetDis < distanceTemp){
											if(Physics.Raycast(thisVec, targetVec - thisVec, out hit, value)){
												if(!hit.collider.CompareTag("Wall")){
													distanceTemp = targetDis;
													targetTemp = mg_g.GetInst.pList[i];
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
			target = targetTemp;
		}
	}
    /// <summary>
    /// Tries Cp enemies first and falls back to Mo enemies only when no Cp qualified. Both passes
    /// use the same visibility, distance and wall-raycast rules.
    /// </summary>
    void searchTargetFunc_cp_mo(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control)
        {
            p_ctr targetTemp = null;
            float distanceTemp = float.PositiveInfinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 thisVec = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 targetVec = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                        float targetDis = Vector3.Distance(thisVec, targetVec);
                        if (targetDis <= value)
                        {
                            RaycastHit hit;
                            if (targetDis < distanceTemp)
                            {
                                if (Physics.Raycast(thisVec, targetVec - thisVec, out hit, value))
                                {
                                    if (!hit.collider.CompareTag("Wall"))
                                    {
                                        distanceTemp = targetDis;
                                        targetTemp = mg_g.GetInst.pList[i];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (targetTemp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType == objectType.Mo && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                        {
                            Vector3 thisVec = new Vector3(tf.position.x, 0, tf.position.z);
                            Vector3 targetVec = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                            float targetDis = Vector3.Distance(thisVec, targetVec);
                            if (targetDis <= value)
                            {
                                RaycastHit hit;
                                if (targetDis < distanceTemp)
                                {
                                    if (Physics.Raycast(thisVec, targetVec - thisVec, out hit, value))
                                    {
                                        if (!hit.collider.CompareTag("Wall"))
                                        {
                                            distanceTemp = targetDis;
                                            targetTemp = mg_g.GetInst.pList[i];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            target = targetTemp;
        }
    }
    /// <summary>
    /// Used by the basic shot. It prefers Cp enemies and falls back to any non-Cp enemy on a real
    /// team, so players win over other units even when those are closer.
    /// </summary>
    void searchTargetFunc_seq_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control)
        {
            p_ctr targetTemp = null;
            float distanceTemp = float.PositiveInfinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                    {
                        Vector3 thisVec = new Vector3(tf.position.x, 0, tf.position.z);
                        Vector3 targetVec = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                        float targetDis = Vector3.Distance(thisVec, targetVec);
                        if (targetDis <= value)
                        {
                            RaycastHit hit;
                            if (targetDis < distanceTemp)
                            {
                                if (Physics.Raycast(thisVec, targetVec - thisVec, out hit, value))
                                {
                                    if (!hit.collider.CompareTag("Wall"))
                                    {
                                        distanceTemp = targetDis;
                                        targetTemp = mg_g.GetInst.pList[i];
                                    }
                                }
                            }
                        }
                    }
                }
            }
            if (targetTemp == null)
            {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null)
                    {
                        if (mg_g.GetInst.pList[i].objectType != objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team)
                        {
                            Vector3 thisVec = new Vector3(tf.position.x, 0, tf.position.z);
                            Vector3 targetVec = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                            float targetDis = Vector3.Distance(thisVec, targetVec);
                            if (targetDis <= value)
                            {
                                RaycastHit hit;
                                if (targetDis < distanceTemp)
                                {
                                    if (Physics.Raycast(thisVec, targetVec - thisVec, out hit, value))
                                    {
                                        if (!hit.collider.CompareTag("Wall"))
                                        {
                                            distanceTemp = targetDis;
                                            targetTemp = mg_g.GetInst.pList[i];
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            target = targetTemp;
        }
    }
    /// <summary>
    /// Considers only Cp enemies, with the same distance and wall-raycast rules, and may store
    /// null.
    /// </summary>
    void searchTargetFuncs_cp(float value)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control)
        {
            p_ctr targetTemp = null;
            float distanceTemp = float.PositiveInfinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f)
                    {
                        if (mg_g.GetInst.pList[i].gameObject.GetActive())
                        {
                            if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                            {
                                if (mg_g.GetInst.pList[i].team != 0)
                                {
                                    if (mg_g.GetInst.pList[i].team != p_ctr.team)
                                    {
                                        Vector3 thisVec = new Vector3(tf.position.x, 0, tf.position.z);
                                        Vector3 targetVec = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                        float targetDis = Vector3.Distance(thisVec, targetVec);
                                        if (targetDis <= value)
                                        {
                                            RaycastHit hit;
                                            if (targetDis < distanceTemp)
                                            {
                                                if (Physics.Raycast(thisVec, targetVec - thisVec, out hit, value))
                                                {
                                                    if (!hit.collider.CompareTag("Wall"))
                                                    {
                                                        distanceTemp = targetDis;
                                                        targetTemp = mg_g.GetInst.pList[i];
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
            }
            target = targetTemp;
        }
    }
    /// <summary>
    /// Type 0 accepts any team, 1 only allies and 2 only enemies; &amp;&amp; binds tighter than ||,
    /// so each team test pairs with its type. The caster itself is never chosen. No raycast is
    /// made, and the unit with the lowest stat 0 − (tValue_0 − tValue_0_r) within value units wins.
    /// </summary>
    void searchTargetFuncs_cp_lowhp(float value, int type)
    {
        if (mg_g.GetInst.stTemp == 0)
        {
            return;
        }
        if (p_ctr.control)
        {
            p_ctr targetTemp = null;
            float distanceTemp = float.PositiveInfinity;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
            {
                if (mg_g.GetInst.pList[i] != null)
                {
                    if (mg_g.GetInst.pList[i] != p_ctr)
                    {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1f)
                        {
                            if (mg_g.GetInst.pList[i].uObjsw)
                            {
                                if (mg_g.GetInst.pList[i].gameObject.GetActive())
                                {
                                    if (mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                                    {
                                        if (type == 0 || (type == 1 && mg_g.GetInst.pList[i].team == p_ctr.team || type == 2 && mg_g.GetInst.pList[i].team != p_ctr.team))
                                        {
                                            Vector3 thisVec = new Vector3(tf.position.x, 0, tf.position.z);
                                            Vector3 targetVec = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);
                                            float targetDis = Vector3.Distance(thisVec, targetVec);
                                            if (targetDis <= value)
                                            {
                                                float distanceT = mg_g.GetInst.pList[i].p_sta.cur_stat(0) - (mg_g.GetInst.pList[i].p_sta.tValue_0 - mg_g.GetInst.pList[i].p_sta.tValue_0_r);
                                                if (distanceT < distanceTemp)
                                                {
                                                    distanceTemp = distanceT;
                                                    targetTemp = mg_g.GetInst.pList[i];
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
            target = targetTemp;
        }
    }
}
