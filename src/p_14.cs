/// <summary>
/// Runs one character's five networked actions (a basic attack and four skills) plus a stacking
/// passive, all over Photon RPCs. Once p_ctr.control is true, the button handlers are copied into
/// the shared mg_key buttons. Each handler checks availability and cooldown on the calling client,
/// then broadcasts an RPC that every client uses to play the animation and spawn pooled
/// projectiles. Each projectile carries a random UID and goes into per-skill lists, so later remove
/// and off RPCs can find the same object on every client. The passive keeps timed entries in stat
/// 8's parallel incCode/incValue/incTime lists, and the search helpers fill the shared target
/// field.
/// </summary>
public class p_14 : Photon.MonoBehaviour {
    /// <summary>
    /// Character this component drives; its skinCode, p_sta stats, anim, Navi, team and
    /// bulletPosition are read throughout, so it must be assigned before Awake.
    /// </summary>
    public p_ctr p_ctr;

    public UnityEngine.Transform tf;
    /// <summary>
    /// Triggers whose onClick handlers are copied index for index into mg_key's buttons, so this
    /// array needs at least as many entries as mg_key.GetInst.btnScript.
    /// </summary>
    public UIEventTrigger[] btnScript;

    /// <summary>
    /// Set only by the searchTarget helpers, which return early when stTemp is 0 or the character
    /// is not controlled, leaving the previous value in place.
    /// </summary>
    public p_ctr target;
    /// <summary>
    /// Basic-attack projectiles, looked up and removed by UID in Sendremove_a.
    /// </summary>
    public System.Collections.Generic.List<pb_14_a> bulletList_a = new System.Collections.Generic.List<pb_14_a>();
    /// <summary>
    /// Every skill-0 projectile is added both here and to bulletList_s_0; Sends_0_off scans this
    /// list but no method in this class removes entries from it.
    /// </summary>
    public System.Collections.Generic.List<pb_14_0> qList = new System.Collections.Generic.List<pb_14_0>();
    public System.Collections.Generic.List<pb_14_0> bulletList_s_0 = new System.Collections.Generic.List<pb_14_0>();
    public System.Collections.Generic.List<pb_14_1> wList = new System.Collections.Generic.List<pb_14_1>();
    public System.Collections.Generic.List<pb_14_1> bulletList_s_1 = new System.Collections.Generic.List<pb_14_1>();
    public System.Collections.Generic.List<pb_14_2> bulletList_s_2 = new System.Collections.Generic.List<pb_14_2>();
    public System.Collections.Generic.List<pb_14_3> bulletList_s_3 = new System.Collections.Generic.List<pb_14_3>();
    public System.Collections.Generic.List<pb_14_3> rList = new System.Collections.Generic.List<pb_14_3>();

    /// <summary>
    /// Stops the setBtn polling loop; set locally by setBtnFunc and on every client by Sendstop_sb.
    /// </summary>
    public bool buttonMoving;
    public bool btnCheck;
    public UnityEngine.GameObject[] sObjList;
    /// <summary>
    /// Passive stack count, kept between 0 and 5: psFunc raises it by one per call and offs_p
    /// resets it to 0.
    /// </summary>
    public float psStack;
    [System.Serializable]
    public class bowClass {
        public UnityEngine.GameObject[] obj;
    }

    public bowClass[] bowObj;
    /// <summary>
    /// Handle to the pending offs_p coroutine, so a refresh can stop the old expiry before
    /// scheduling a new one.
    /// </summary>
    System.Collections.IEnumerator crt_offs_p;

    private void Awake() {
        tf = this.transform;
        // bowObj is indexed by skinCode, so it must have an entry for every skin the character can
        // use.
        bowObj[p_ctr.skinCode].obj[0].SetActive(false);
        bowObj[p_ctr.skinCode].obj[1].SetActive(false);
    }

    private void OnEnable() {
        // Restarts polling on every enable; if btnCheck is already true the loop body never runs.
        StartCoroutine(setBtn());
    }

    System.Collections.IEnumerator setBtn() {
        // Waits one second before each attempt, so wiring happens at least one second after
        // enable. On a non-controlling client the loop ends only when Sendstop_sb arrives.
        while (btnCheck == false) {
            yield return new UnityEngine.WaitForSeconds(1f);
            setBtnFunc();
        }
    }

    void setBtnFunc() {
        if (p_ctr.control == true) {
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++) {
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }

            // Bar 0 gets the basic-attack icon and bars 1 to 4 get the four skill icons, matching
            // btn_0 to btn_4.
            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_14_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_14_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_14_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_14_3";

            btnCheck = true;
            // Broadcast so every client's copy also ends its polling loop.
            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }

    [PunRPC]
    void Sendstop_sb() {
        btnCheck = true;
    }

    /// <summary>
    /// Adds one stack and applies a stat-8 bonus of per-stack value times stacks. For example, with
    /// psStack at 3 and level 9, psStack becomes 4, pIndex is 1, and the sent value is value1[1]
    /// times 4.
    /// </summary>
    public void psFunc() {
        if (mg_g.GetInst.p_ctr == null) {
            return;
        }
        // Caps the stack at 5; further calls still refresh the duration with the capped total.
        if (psStack < 5) {
            psStack += 1;
        }

        // Level tiers pick the table column: below 7 gives 0, 7 to below 13 gives 1, and 13 or
        // more gives 2.
        float lv = System.Convert.ToSingle(p_ctr.p_sta.cLvFunc());
        int pIndex = 0;
        if (lv >= 13) {
            pIndex = 2;
        } else if (lv >= 7) {
            pIndex = 1;
        }

        // Both the duration (value0) and the per-stack amount (value1) come from ps[14].sList[0]
        // at the chosen tier, passed through d_float.
        float tValue = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[0].value0[pIndex]); //시간;
        float value = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[0].value1[pIndex]); //값 
        float valueTemp = value * psStack;
        // Code 10 keys the stat-8 entry. The sender's PhotonNetwork.time is included so every
        // client computes the same expiry from it.
        photonView.RPC("Sends_p", PhotonTargets.All, 10, tValue, valueTemp, PhotonNetwork.time);
    }

    [PunRPC]
    void Sends_p(int value, float value2, float value3, double value5) {
        bool icTemp = false;
        for (int i = 0; i < p_ctr.p_sta.statInfo[8].incCode.Count; i++) {
            // An entry with the same code whose incTime has passed does not match, so a new entry
            // is appended beside it; Sendoffs_p later removes every entry with that code.
            if (p_ctr.p_sta.statInfo[8].incCode[i] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[8].incTime[i]) {
                icTemp = true;
                p_ctr.p_sta.statInfo[8].incValue[i] = mg_b.GetInst.e(value3);
                p_ctr.p_sta.statInfo[8].incTime[i] = value5 + value2;
                p_ctr.p_sta.cur_stat(8);
                if (p_ctr.control == true) {
                    // Stops the previous expiry so the buff lasts the full new duration from this
                    // refresh.
                    if (crt_offs_p != null) {
                        StopCoroutine(crt_offs_p);
                    }
                    crt_offs_p = offs_p(value, value2);
                    StartCoroutine(crt_offs_p);
                }
            }
        }

        // Adds to all three lists together so one index refers to the same entry in each.
        if (icTemp == false) {
            p_ctr.p_sta.statInfo[8].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[8].incCode.Add(value);
            p_ctr.p_sta.statInfo[8].incTime.Add(value5 + value2);
            p_ctr.p_sta.cur_stat(8);
            if (p_ctr.control == true) {
                if (crt_offs_p != null) {
                    StopCoroutine(crt_offs_p);
                }
                crt_offs_p = offs_p(value, value2);
                StartCoroutine(crt_offs_p);
            }
        }
    }

    /// <summary>
    /// Waits the given duration on the local clock rather than against incTime, then clears stacks
    /// and tells every client to drop entries with this code.
    /// </summary>
    public System.Collections.IEnumerator offs_p(int value, float time) {
        yield return new UnityEngine.WaitForSeconds(time);
        psStack = 0;
        photonView.RPC("Sendoffs_p", PhotonTargets.All, value);
    }

    [PunRPC]
    void Sendoffs_p(int value) {
        // Iterates backwards so RemoveAt does not shift entries that are still unvisited, and
        // removes the same index from all three lists to keep them aligned.
        for (int i = p_ctr.p_sta.statInfo[8].incCode.Count - 1; i >= 0; i--) {
            if (p_ctr.p_sta.statInfo[8].incCode[i] == value) {
                p_ctr.p_sta.statInfo[8].incCode.RemoveAt(i);
                p_ctr.p_sta.statInfo[8].incValue.RemoveAt(i);
                p_ctr.p_sta.statInfo[8].incTime.RemoveAt(i);
            }
        }
        // cur_stat(8) is called again after the removals.
        p_ctr.p_sta.cur_stat(8);
    }

    public void btn_0() {
        // A true result from btnEnableCheck means the action is blocked, and the method returns
        // without side effects.
        if (p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled) == true) {
            return;
        }
        // Looks within 5.5 units for a Cp-type enemy first, then any other type.
        searchTargetFunc_seq_cp(5.5f);
        if (target != null) {
            // The interval is the reciprocal of stat 8, so a value of 2 gives 0.5 seconds between
            // attacks.
            float attackSpeed = 1f / p_ctr.p_sta.cur_stat(8);
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + attackSpeed;
            StartCoroutine(p_ctr.p_sta.coolView(0, attackSpeed));
            // The random UID (1 to 999998) is the key every client uses to find this projectile
            // later.
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, 0f, tf.position, UnityEngine.Random.Range(1, 999999));
        }
    }

    [PunRPC]
    void Senda(int value, float value2, UnityEngine.Vector3 value3, int value4) {
        p_ctr pTemp = mg_g.GetInst.searchTarget(value);
        if (pTemp == null) {
            return;
        }
        if (p_ctr.Navi.enabled == true) {
            p_ctr.Navi.SetDestination(value3);
        }
        p_ctr.LooAtPosition(new UnityEngine.Vector3(pTemp.tf.position.x, p_ctr.tf.position.y, pTemp.tf.position.z));
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("attack");
        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);
        // Returns the state to 0 after 0.28 seconds unless another action has changed it in the
        // meantime.
        StartCoroutine(animReseta(p_ctr, 2, 0.28f));
        StartCoroutine(bulletFunc_a(pTemp, value2, value3, value4));
    }

    /// <summary>
    /// The delay lines the spawn up with the attack animation. The object comes from pool 28 at
    /// bulletPosition[0], gets the shared UID, owner and target, and is tracked in bulletList_a.
    /// </summary>
    System.Collections.IEnumerator bulletFunc_a(p_ctr p_ctrTemp, float value2, UnityEngine.Vector3 value3, int value4) {
        yield return new UnityEngine.WaitForSeconds(0.25f);
        mg_g.GetInst.cpAudioPlay(p_ctr, 52);
        int posIndex = 0;
        UnityEngine.GameObject temp = null;
        temp = (mg_g.GetInst.sObjPool[28].poolTemp.NewItem(mg_g.GetInst.sObjList[28]));
        temp.transform.position = p_ctr.bulletPosition[posIndex].position;
        pb_14_a scriptTemp = temp.GetComponent<pb_14_a>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_14 = this;
        scriptTemp.target = p_ctrTemp;
        bulletList_a.Add(scriptTemp);
    }

    /// <summary>
    /// Only resets when the state still equals the one this coroutine set, so a newer action's
    /// state is not overwritten.
    /// </summary>
    public System.Collections.IEnumerator animReseta(p_ctr value, int state, float time) {
        yield return new UnityEngine.WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state) {
            value.anim.SetInteger("state", 0);
        }
    }

    [PunRPC]
    void Sendremove_a(int uid, int index, UnityEngine.Vector3 pos) {
        for (int i = 0; i < bulletList_a.Count; i++) {
            if (bulletList_a[i].UID == uid) {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_a[i].gameObject, 0, index));
                bulletList_a.RemoveAt(i);
            }
        }
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        temp.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(temp, 1, 64));
    }

    /// <summary>
    /// Skill level comes from spValue[0] through d_int minus 1, so an unlearned skill (level 0)
    /// gives -1 and nothing happens, not even a cooldown.
    /// </summary>
    public void btn_1() {
        if (p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled) == true) {
            return;
        }
        int lv = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;
        if (lv >= 0) {
            // Cooldown is the table value times (1 - stat7 percent). For example, a base of 10
            // with stat 7 at 20 gives 10 × 0.8 = 8 seconds.
            float cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[1].cValue[lv]) * (1f - (p_ctr.p_sta.cur_stat(7)) * 0.01f);
            p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + cool;
            StartCoroutine(p_ctr.p_sta.coolView(1, cool));
            // The spawn point is taken on the sender, so every client spawns from the same place.
            photonView.RPC("Sends_0", PhotonTargets.All, tf.position, tf.forward, p_ctr.bulletPosition[0].position, UnityEngine.Random.Range(1, 999999));
        }
    }

    [PunRPC]
    void Sends_0(UnityEngine.Vector3 value, UnityEngine.Vector3 value2, UnityEngine.Vector3 value3, int value4) {
        if (p_ctr.Navi.enabled == true) {
            p_ctr.Navi.SetDestination(value);
        }
        p_ctr.LooAtPosition(value + value2);
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_0");
        p_ctr.anim.SetInteger("state", 10);
        StartCoroutine(animReseta(p_ctr, 10, 0.35f));
        StartCoroutine(bulletFunc_s_0(value, value2, value3, value4));
        bowObj[p_ctr.skinCode].obj[0].SetActive(true);
        bowObj[p_ctr.skinCode].obj[1].SetActive(false);
    }

    /// <summary>
    /// After 0.2 seconds, spawns from pool 29 at the sent point, levelled toward the same
    /// one-unit-ahead point, adds it to both lists, and hides obj[0] 0.3 seconds later.
    /// </summary>
    System.Collections.IEnumerator bulletFunc_s_0(UnityEngine.Vector3 value, UnityEngine.Vector3 value2, UnityEngine.Vector3 value3, int value4) {
        yield return new UnityEngine.WaitForSeconds(0.2f);
        mg_g.GetInst.cpAudioPlay(p_ctr, 55);
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[29].poolTemp.NewItem(mg_g.GetInst.sObjList[29]);
        temp.transform.position = value3;
        pb_14_0 scriptTemp = temp.GetComponent<pb_14_0>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_14 = this;
        scriptTemp.team = p_ctr.team;
        UnityEngine.Vector3 dirTemp = value + value2;
        // Keeps the projectile's own y so its facing stays horizontal.
        scriptTemp.tf.LookAt(new UnityEngine.Vector3(dirTemp.x, scriptTemp.tf.position.y, dirTemp.z));
        qList.Add(scriptTemp);
        bulletList_s_0.Add(scriptTemp);
        yield return new UnityEngine.WaitForSeconds(0.3f);
        bowObj[p_ctr.skinCode].obj[0].SetActive(false);
    }

    [PunRPC]
    public void Sends_0_off(int value) {
        for (int i = 0; i < qList.Count; i++) {
            if (qList[i] != null && qList[i].gameObject.GetActive() == true && qList[i].UID == value) {
                StartCoroutine(mg_g.GetInst.poolOff(qList[i].gameObject, 0, 29));
            }
        }
    }

    [PunRPC]
    void Sendremove_s_0(int uid, int index, UnityEngine.Vector3 pos) {
        for (int i = 0; i < bulletList_s_0.Count; i++) {
            if (bulletList_s_0[i].UID == uid) {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_0[i].gameObject, 0, index));
                bulletList_s_0.RemoveAt(i);
            }
        }
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        temp.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(temp, 1, 64));
    }

    /// <summary>
    /// Same flow as btn_1, using spValue[1], sList[2] and the Sends_1 RPC.
    /// </summary>
    public void btn_2() {
        if (p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled) == true) {
            return;
        }
        int lv = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;
        if (lv >= 0) {
            float cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[2].cValue[lv]) * (1f - (p_ctr.p_sta.cur_stat(7)) * 0.01f);
            p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + cool;
            StartCoroutine(p_ctr.p_sta.coolView(2, cool));
            photonView.RPC("Sends_1", PhotonTargets.All, tf.position, tf.forward, p_ctr.bulletPosition[0].position, UnityEngine.Random.Range(1, 999999));
        }
    }

    [PunRPC]
    void Sends_1(UnityEngine.Vector3 value, UnityEngine.Vector3 value2, UnityEngine.Vector3 value3, int value4) {
        if (p_ctr.Navi.enabled == true) {
            p_ctr.Navi.SetDestination(value);
        }
        p_ctr.LooAtPosition(value + value2);
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_1");
        p_ctr.anim.SetInteger("state", 11);
        StartCoroutine(animReseta(p_ctr, 11, 0.35f));
        StartCoroutine(bulletFunc_s_1(value, value2, value3, value4));
        bowObj[p_ctr.skinCode].obj[0].SetActive(true);
        bowObj[p_ctr.skinCode].obj[1].SetActive(false);
    }

    /// <summary>
    /// Same timing as bulletFunc_s_0, using pool 30 and the wList/bulletList_s_1 pair.
    /// </summary>
    System.Collections.IEnumerator bulletFunc_s_1(UnityEngine.Vector3 value, UnityEngine.Vector3 value2, UnityEngine.Vector3 value3, int value4) {
        yield return new UnityEngine.WaitForSeconds(0.2f);
        mg_g.GetInst.cpAudioPlay(p_ctr, 57);
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[30].poolTemp.NewItem(mg_g.GetInst.sObjList[30]);
        temp.transform.position = value3;
        pb_14_1 scriptTemp = temp.GetComponent<pb_14_1>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_14 = this;
        scriptTemp.team = p_ctr.team;
        UnityEngine.Vector3 dirTemp = value + value2;
        scriptTemp.tf.LookAt(new UnityEngine.Vector3(dirTemp.x, scriptTemp.tf.position.y, dirTemp.z));
        wList.Add(scriptTemp);
        bulletList_s_1.Add(scriptTemp);
        yield return new UnityEngine.WaitForSeconds(0.3f);
        bowObj[p_ctr.skinCode].obj[0].SetActive(false);
    }

    [PunRPC]
    public void Sends_1_off(int value) {
        for (int i = 0; i < wList.Count; i++) {
            if (wList[i] != null && wList[i].gameObject.GetActive() == true && wList[i].UID == value) {
                StartCoroutine(mg_g.GetInst.poolOff(wList[i].gameObject, 0, 30));
            }
        }
    }

    [PunRPC]
    void Sendremove_s_1(int uid, int index, UnityEngine.Vector3 pos) {
        for (int i = 0; i < bulletList_s_1.Count; i++) {
            if (bulletList_s_1[i].UID == uid) {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_1[i].gameObject, 0, index));
                bulletList_s_1.RemoveAt(i);
            }
        }
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        temp.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(temp, 1, 64));
    }

    public void btn_3() {
        if (p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled) == true) {
            return;
        }
        // Uses spValue[2] and sList[3]; the rest of the cooldown math matches btn_1.
        int lv = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;
        if (lv >= 0) {
            float cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[3].cValue[lv]) * (1f - (p_ctr.p_sta.cur_stat(7)) * 0.01f);
            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + cool;
            StartCoroutine(p_ctr.p_sta.coolView(3, cool));

            // Finds the farthest clear landing distance. It starts 4.7 units ahead at ground
            // height and steps back 0.1 for each probe that touches a Wall collider, for up to 47
            // probes. Walls at the first two probes give 4.5, and walls at all probes bring a down
            // to about 0.
            float a = 4.7f;
            for (int i = 0; i < 47; i++) {
                UnityEngine.Collider[] c = UnityEngine.Physics.OverlapSphere(new UnityEngine.Vector3(tf.position.x, 0, tf.position.z) + tf.forward * a, 0.5f);
                bool b = false;
                for (int j = 0; j < c.GetLength(0); j++) {
                    if (c[j] != null && c[j].CompareTag("Wall")) {
                        b = true;
                        // Pushes j past the end so the inner loop stops at the first wall.
                        j = c.GetLength(0);
                    }
                }
                if (b == true) {
                    a -= 0.1f;
                } else {
                    // Ends the outer loop at the first clear probe, keeping the current distance.
                    i = 47;
                }
            }
            // The landing point keeps the character's current y, while the probes ran at y 0.
            photonView.RPC("Sends_2", PhotonTargets.All, tf.position, tf.position + tf.forward * a);
        }
    }

    [PunRPC]
    void Sends_2(UnityEngine.Vector3 value, UnityEngine.Vector3 value2) {
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[31].poolTemp.NewItem(mg_g.GetInst.sObjList[31]);
        temp.transform.position = new UnityEngine.Vector3(value.x, 0, value.z);
        StartCoroutine(mg_g.GetInst.poolOff(temp, 0.5f, 31));

        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_2");
        p_ctr.anim.SetInteger("state", 12);
        StartCoroutine(animReseta(p_ctr, 12, 0.35f));
        mg_g.GetInst.cpAudioPlay(p_ctr, 58);
        StartCoroutine(moveFunc_s_2(value, value2));
    }

    /// <summary>
    /// Navi is switched off while the position is set directly and switched back on afterwards,
    /// then given the landing point as its destination. A pool-32 effect marks the landing.
    /// </summary>
    System.Collections.IEnumerator moveFunc_s_2(UnityEngine.Vector3 value, UnityEngine.Vector3 value2) {
        yield return new UnityEngine.WaitForSeconds(0.23f);
        mg_g.GetInst.cpAudioPlay(p_ctr, 59);
        p_ctr.Navi.enabled = false;
        p_ctr.tf.position = value2;
        p_ctr.Navi.enabled = true;
        if (p_ctr.Navi.enabled == true) {
            p_ctr.Navi.SetDestination(value2);
        }
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[32].poolTemp.NewItem(mg_g.GetInst.sObjList[32]);
        temp.transform.position = new UnityEngine.Vector3(value2.x, 0, value2.z);
        StartCoroutine(mg_g.GetInst.poolOff(temp, 0.5f, 32));

        // Only the controlling client searches (4 units, Cp first, then Mo) and broadcasts the
        // follow-up shot; the others get it through Sends_2_1.
        if (p_ctr.control == true) {
            searchTargetFunc_cp_mo(4f);
            if (target != null) {
                // tf.position here is already the landing point.
                photonView.RPC("Sends_2_1", PhotonTargets.All, target.view.viewID, tf.position, UnityEngine.Random.Range(1, 999999));
            }
        }
    }

    [PunRPC]
    void Sends_2_1(int value, UnityEngine.Vector3 value3, int value4) {
        p_ctr pTemp = mg_g.GetInst.searchTarget(value);
        if (pTemp == null) {
            return;
        }
        if (p_ctr.Navi.enabled == true) {
            p_ctr.Navi.SetDestination(value3);
        }
        p_ctr.LooAtPosition(new UnityEngine.Vector3(pTemp.tf.position.x, p_ctr.tf.position.y, pTemp.tf.position.z));
        mg_g.GetInst.cpAudioPlay(p_ctr, 60);
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[33].poolTemp.NewItem(mg_g.GetInst.sObjList[33]);
        temp.transform.position = p_ctr.bulletPosition[0].position;
        pb_14_2 scriptTemp = temp.GetComponent<pb_14_2>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_14 = this;
        scriptTemp.target = pTemp;
        bulletList_s_2.Add(scriptTemp);
    }

    /// <summary>
    /// If the state is unchanged after the wait, it switches to run when the local player is
    /// pressing the joystick and to idle otherwise. If the state is already 0 or 1, it only clears
    /// animLock.
    /// </summary>
    public System.Collections.IEnumerator animResets_2(p_ctr value, int state, float time) {
        yield return new UnityEngine.WaitForSeconds(time);
        if (value.anim.GetInteger("state") == state) {
            p_ctr.animLock = false;
            p_ctr.anim.SetTime(0);
            if (value.control && UIJoystick.GetInst().mPressed == true) {
                value.anim.SetInteger("state", 1);
                p_ctr.anim.Play("run");
            } else {
                value.anim.SetInteger("state", 0);
                p_ctr.anim.Play("idle");
            }
        } else if (value.anim.GetInteger("state") == 0 || value.anim.GetInteger("state") == 1) {
            p_ctr.animLock = false;
        }
    }

    [PunRPC]
    void Sendremove_s_2(int uid, int index, UnityEngine.Vector3 pos) {
        for (int i = 0; i < bulletList_s_2.Count; i++) {
            if (bulletList_s_2[i].UID == uid) {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_2[i].gameObject, 0, index));
                bulletList_s_2.RemoveAt(i);
            }
        }
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        temp.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(temp, 1, 64));
    }

    public void btn_4() {
        if (p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled) == true) {
            return;
        }
        // Uses spValue[3] and sList[4]. The projectile starts from bulletPosition[1] instead of
        // [0].
        int lv = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;
        if (lv >= 0) {
            float cool = mg_b.GetInst.d_float(mg_ps.GetInst.ps[14].sList[4].cValue[lv]) * (1f - (p_ctr.p_sta.cur_stat(7)) * 0.01f);
            p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + cool;
            StartCoroutine(p_ctr.p_sta.coolView(4, cool));
            photonView.RPC("Sends_3", PhotonTargets.All, tf.position, tf.forward, p_ctr.bulletPosition[1].position, UnityEngine.Random.Range(1, 999999));
        }
    }

    [PunRPC]
    void Sends_3(UnityEngine.Vector3 value, UnityEngine.Vector3 value2, UnityEngine.Vector3 value3, int value4) {
        if (p_ctr.Navi.enabled == true) {
            p_ctr.Navi.SetDestination(value);
        }
        p_ctr.tf.LookAt(value + value2);
        p_ctr.LooAtPosition(value + value2);
        p_ctr.animLock = false;
        p_ctr.anim.SetTime(0);
        p_ctr.anim.Play("skill_3");
        p_ctr.anim.SetInteger("state", 13);
        StartCoroutine(animReseta(p_ctr, 13, 1.0f));
        mg_g.GetInst.cpAudioPlay(p_ctr, 61);
        StartCoroutine(bulletFunc_s_3(value, value2, value3, value4));
        bowObj[p_ctr.skinCode].obj[0].SetActive(false);
        bowObj[p_ctr.skinCode].obj[1].SetActive(true);
    }

    /// <summary>
    /// Fires after the full 1.0-second wind-up from pool 34, then hides obj[1] 0.3 seconds later,
    /// 1.3 seconds after the RPC.
    /// </summary>
    System.Collections.IEnumerator bulletFunc_s_3(UnityEngine.Vector3 value, UnityEngine.Vector3 value2, UnityEngine.Vector3 value3, int value4) {
        yield return new UnityEngine.WaitForSeconds(1.0f);
        mg_g.GetInst.cpAudioPlay(p_ctr, 62);
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[34].poolTemp.NewItem(mg_g.GetInst.sObjList[34]);
        temp.transform.position = value3;
        pb_14_3 scriptTemp = temp.GetComponent<pb_14_3>();
        scriptTemp.UID = value4;
        scriptTemp.owner = p_ctr;
        scriptTemp.owner_p_14 = this;
        scriptTemp.team = p_ctr.team;
        UnityEngine.Vector3 dirTemp = value + value2;
        scriptTemp.tf.LookAt(new UnityEngine.Vector3(dirTemp.x, scriptTemp.tf.position.y, dirTemp.z));
        rList.Add(scriptTemp);
        bulletList_s_3.Add(scriptTemp);
        yield return new UnityEngine.WaitForSeconds(0.3f);
        bowObj[p_ctr.skinCode].obj[1].SetActive(false);
    }

    [PunRPC]
    public void Sends_3_off(int value) {
        for (int i = 0; i < rList.Count; i++) {
            if (rList[i] != null && rList[i].gameObject.GetActive() == true && rList[i].UID == value) {
                StartCoroutine(mg_g.GetInst.poolOff(rList[i].gameObject, 0, 34));
            }
        }
    }

    [PunRPC]
    void Sendremove_s_3(int uid, int index, UnityEngine.Vector3 pos) {
        for (int i = 0; i < bulletList_s_3.Count; i++) {
            if (bulletList_s_3[i].UID == uid) {
                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_3[i].gameObject, 0, index));
                bulletList_s_3.RemoveAt(i);
            }
        }
        UnityEngine.GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);
        temp.transform.position = pos;
        StartCoroutine(mg_g.GetInst.poolOff(temp, 1, 64));
    }

    [PunRPC]
    void Sendinfo(UnityEngine.Vector3 value) {
        tf.position = value;
    }

    /// <summary>
    /// Picks the nearest enemy of any type within range. Candidates must be non-null and active,
    /// have bar alpha exactly 1, and belong to a team that is non-zero and different from this
    /// character's. Distance is measured on the XZ plane, so with enemies at 3 and 5 units and
    /// range 5.5, the one at 3 wins.
    /// </summary>
    void searchTargetFunc_near(float value) {
        // When stTemp is 0 this returns without touching target.
        if (mg_g.GetInst.stTemp == 0) {
            return;
        }

        if (p_ctr.control == true) {
            p_ctr pTemp = null;
            float disTemp = float.PositiveInfinity, disTemp2;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team) {
                    UnityEngine.Vector3 startPos = new UnityEngine.Vector3(tf.position.x, 0, tf.position.z);
                    UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                    disTemp2 = UnityEngine.Vector3.Distance(startPos, targetPos);
                    if (disTemp2 <= value && disTemp2 < disTemp) {
                        UnityEngine.RaycastHit hit;
                        // The ray starts at ground height toward the target and must hit something
                        // whose first collider is not tagged Wall; a ray that hits nothing rejects
                        // the candidate.
                        if (UnityEngine.Physics.Raycast(startPos, targetPos - startPos, out hit, value) && hit.collider.CompareTag("Wall") == false) {
                            disTemp = disTemp2;
                            pTemp = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }
            // Becomes null when nothing qualifies.
            target = pTemp;
        }
    }

    /// <summary>
    /// Runs the same filters and line-of-sight test in two passes: Cp types first and, only if none
    /// qualify, Mo types. Other types are never picked.
    /// </summary>
    void searchTargetFunc_cp_mo(float value) {
        if (mg_g.GetInst.stTemp == 0) {
            return;
        }

        if (p_ctr.control == true) {
            p_ctr pTemp = null;
            float disTemp = float.PositiveInfinity, disTemp2;
            UnityEngine.RaycastHit hit;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team) {
                    UnityEngine.Vector3 startPos = new UnityEngine.Vector3(tf.position.x, 0, tf.position.z);
                    UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                    disTemp2 = UnityEngine.Vector3.Distance(startPos, targetPos);
                    if (disTemp2 <= value && disTemp2 < disTemp) {
                        if (UnityEngine.Physics.Raycast(startPos, targetPos - startPos, out hit, value) && hit.collider.CompareTag("Wall") == false) {
                            disTemp = disTemp2;
                            pTemp = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }
            if (pTemp == null) {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Mo && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team) {
                        UnityEngine.Vector3 startPos = new UnityEngine.Vector3(tf.position.x, 0, tf.position.z);
                        UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                        disTemp2 = UnityEngine.Vector3.Distance(startPos, targetPos);
                        if (disTemp2 <= value && disTemp2 < disTemp) {
                            if (UnityEngine.Physics.Raycast(startPos, targetPos - startPos, out hit, value) && hit.collider.CompareTag("Wall") == false) {
                                disTemp = disTemp2;
                                pTemp = mg_g.GetInst.pList[i];
                            }
                        }
                    }
                }
            }
            target = pTemp;
        }
    }

    /// <summary>
    /// First pass takes Cp types only. If none qualify, the second pass accepts any non-Cp type
    /// with the same filters.
    /// </summary>
    void searchTargetFunc_seq_cp(float value) {
        if (mg_g.GetInst.stTemp == 0) {
            return;
        }

        if (p_ctr.control == true) {
            p_ctr pTemp = null;
            float disTemp = float.PositiveInfinity, disTemp2;
            UnityEngine.RaycastHit hit;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team) {
                    UnityEngine.Vector3 startPos = new UnityEngine.Vector3(tf.position.x, 0, tf.position.z);
                    UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                    disTemp2 = UnityEngine.Vector3.Distance(startPos, targetPos);
                    if (disTemp2 <= value && disTemp2 < disTemp) {
                        if (UnityEngine.Physics.Raycast(startPos, targetPos - startPos, out hit, value) && hit.collider.CompareTag("Wall") == false) {
                            disTemp = disTemp2;
                            pTemp = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }
            if (pTemp == null) {
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].objectType != objectType.Cp && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team) {
                        UnityEngine.Vector3 startPos = new UnityEngine.Vector3(tf.position.x, 0, tf.position.z);
                        UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                        disTemp2 = UnityEngine.Vector3.Distance(startPos, targetPos);
                        if (disTemp2 <= value && disTemp2 < disTemp) {
                            if (UnityEngine.Physics.Raycast(startPos, targetPos - startPos, out hit, value) && hit.collider.CompareTag("Wall") == false) {
                                disTemp = disTemp2;
                                pTemp = mg_g.GetInst.pList[i];
                            }
                        }
                    }
                }
            }
            target = pTemp;
        }
    }

    /// <summary>
    /// Single pass restricted to Cp types, with the same filters and ray test as
    /// searchTargetFunc_near.
    /// </summary>
    void searchTargetFuncs_cp(float value) {
        if (mg_g.GetInst.stTemp == 0) {
            return;
        }

        if (p_ctr.control == true) {
            p_ctr pTemp = null;
            float disTemp = float.PositiveInfinity, disTemp2;
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {
                if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList[i].gameObject.GetActive() == true && mg_g.GetInst.pList[i].objectType == objectType.Cp && mg_g.GetInst.pList[i].team != 0 && mg_g.GetInst.pList[i].team != p_ctr.team) {
                    UnityEngine.Vector3 startPos = new UnityEngine.Vector3(tf.position.x, 0, tf.position.z);
                    UnityEngine.Vector3 targetPos = new UnityEngine.Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                    disTemp2 = UnityEngine.Vector3.Distance(startPos, targetPos);
                    if (disTemp2 <= value && disTemp2 < disTemp) {
                        UnityEngine.RaycastHit hit;
                        if (UnityEngine.Physics.Raycast(startPos, targetPos - startPos, out hit, value) && hit.collider.CompareTag("Wall") == false) {
                            disTemp = disTemp2;
                            pTemp = mg_g.GetInst.pList[i];
                        }
                    }
                }
            }
            target = pTemp;
        }
    }
}
