/*
 * Drives a second networked character with the same owner-button, RPC and pooled-projectile
 * pattern, and computes hit damage on the owner's copy only. The basic attack and skill 3 deal
 * damage 0.2 s after the cast, scaled by cur_stat(2), a divisor built from target stat 4 and
 * attacker stat 10, and a cut from target stat 18. Skill 3 switches on sObjList[2], which lets
 * later basic attacks pay a cost for bonus damage that grows as bar[0] empties, and skill 2
 * toggles sObjList[1] on and off. Several nearest-enemy searches differ in which unit kinds they
 * accept and prefer, and in whether walls or an exclusion list apply.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class p_9 : Photon.MonoBehaviour {



    public p_ctr p_ctr;
    public Transform tf;
    public UIEventTrigger[] btnScript;


    public p_ctr target;

    public bool buttonMoving;

    public bool btnCheck;


    public GameObject[] sObjList;

    /// <summary>
    /// qList and bulletList_s_0 receive the same spawned fields; Sends_0_off releases through qList
    /// and Sendremove_s_0 through bulletList_s_0.
    /// </summary>
    public List<pb_9_0> qList = new List<pb_9_0>();
    public List<pb_9_0> bulletList_s_0 = new List<pb_9_0>();

    /// <summary>
    /// Units that searchTargetFunc_s_2 passes over.
    /// </summary>
    public List<p_ctr> eList = new List<p_ctr>();
    public List<double> eListTime = new List<double>();


    private bool psCheck;

    public float sCount;
    public double sCountTime;



    void Awake() {
        tf = transform;
    }

    void OnEnable() {

        StartCoroutine(setBtn());
        StartCoroutine(setPs());
    }

    IEnumerator setBtn() {

        // Every copy polls once a second until the owner binds its buttons and broadcasts
        // Sendstop_sb.
        while (false == btnCheck) {

            yield return new WaitForSeconds(1f);

            setBtnFunc();
        }
    }

    void setBtnFunc() {

        if (p_ctr.control) {
            // Assumes btnScript has at least as many entries as mg_key.btnScript.
            for (int i = 0; i < mg_key.GetInst.btnScript.GetLength(0); i++) {
                mg_key.GetInst.btnScript[i].onClick = btnScript[i].onClick;
            }

            mg_key.GetInst.barList[0].skillSprite.spriteName = "s_1";
            mg_key.GetInst.barList[1].skillSprite.spriteName = "s_9_0";
            mg_key.GetInst.barList[2].skillSprite.spriteName = "s_9_1";
            mg_key.GetInst.barList[3].skillSprite.spriteName = "s_9_2";
            mg_key.GetInst.barList[4].skillSprite.spriteName = "s_9_3";



            btnCheck = true;

            photonView.RPC("Sendstop_sb", PhotonTargets.All);
        }
    }

    [PunRPC]
    void Sendstop_sb() {

        btnCheck = true;
    }

    IEnumerator setPs() {

        while (false == psCheck) {

            // Ticks every 10 seconds; a copy not under local control stops after its first tick.
            yield return new WaitForSeconds(10f);

            if (p_ctr.control) {
                psFunc();
            } else {
                psCheck = true;
            }
        }
    }

    public void psFunc() {

        // Resends the Send_bf effect sized at 3 % of cur_stat(0): 1000 gives 30.
        p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 4, 9f, p_ctr.p_sta.cur_stat(0) * 0.03f, PhotonNetwork.time, 14);
    }

    //패시브 - DMR-11 UDCP 준비 - 구조
    public void btn_0() {

        // btnEnableCheck returning true means the button is blocked, so nothing is cast.
        if (true == p_ctr.btnEnableCheck(0, p_ctr.Navi.enabled)) {
            return;
        }

        // Range 2.3: Cp units first, then any non-Cp unit.
        searchTargetFunc_seq_cp(2.3f);

        if (null != target) {

            // Cooldown is 1 / cur_stat(8); a value of 2 gives 0.5 s.
            float btnTimer = 1f / p_ctr.p_sta.cur_stat(8);

            // btnTime[0] holds the network time when the attack is ready again; coolView runs the
            // countdown display.
            p_ctr.p_sta.btnTime[0] = PhotonNetwork.time + btnTimer;

            StartCoroutine(p_ctr.p_sta.coolView(0, btnTimer));

            float a = 0f;

            // Alternates the attack blend between 0.1 and 0 on consecutive attacks by flipping the
            // current sub_2 value.
            if (0f == p_ctr.anim.GetFloat("sub_2")) {
                a = 0.1f;
            } else {
                a = 0f;
            }

            // Sends the target's position as well, so every client can face it without resolving
            // the view ID.
            photonView.RPC("Senda", PhotonTargets.All, target.view.viewID, a, tf.position, target.tf.position);

        }
    }

    [PunRPC]
    void Senda(int value, float value2, Vector3 value3, Vector3 value4) {

        // Runs on every client: audio, then movement toward the sent position, then turning toward
        // the sent target point before the attack plays.
        mg_g.GetInst.cpAudioPlay(p_ctr, 160);

        if (p_ctr.Navi.enabled) {
            p_ctr.Navi.SetDestination(value3);
        }

        p_ctr.LooAtPosition(new Vector3(value4.x, p_ctr.tf.position.y, value4.z));

        p_ctr.animLock = false;

        p_ctr.anim.SetTime(0);

        p_ctr.anim.Play("attack");

        p_ctr.anim.SetInteger("state", 2);
        p_ctr.anim.SetFloat("sub_2", value2);


        // The attack state is cleared after 0.35 s unless something newer replaced it.
        StartCoroutine(animReseta(p_ctr, 2, 0.35f));

        // Only the controlling copy applies damage, so each hit is counted once.
        if (p_ctr.control) {
            StartCoroutine(Delaya(value));

        }
    }

    IEnumerator Delaya(int value) {
        yield return new WaitForSeconds(0.2f);

        // Re-resolves the target after the wind-up; a unit that vanished, or the caster itself,
        // takes nothing.
        p_ctr temp = mg_g.GetInst.searchTarget(value);

        if (null != temp && temp != p_ctr) {

            // aaTemp stays 0 unless the skill 3 object is on and its cost check passes.
            float aaTemp = 0;


            // sObjList[2] is switched on by Sends_2 from skill 3; while it is on, each attack may
            // pay extra and hit harder.
            if (true == sObjList[2].GetActive()) {


                int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;


                // Needs a learned skill 3 and pvLabel[0] showing more than the mValue cost;
                // Convert.ToSingle reads that label with the current culture.
                if ((slTemp >= 0)
                       && System.Convert.ToSingle(mg_g.GetInst.pvLabel[0].text) > mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[3].mValue[slTemp])) {

                    // Bonus = (1 − bar[0]) × 100 × value2: at bar[0] 0.6 and value2 0.5, 40 × 0.5
                    // = 20.
                    aaTemp = (1 - p_ctr.mg_bar.bar[0].value) * 100 * mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[3].value2[slTemp]);

                    // The mValue cost is applied to the caster itself through func_Hit.
                    p_ctr.p_sta.func_Hit(mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[3].mValue[slTemp]), p_ctr.view.viewID, -1, reason_type.na, false, 1);
                }

            } 

            // criCheck's multiplier both scales the damage and is passed on to func_Hit.
            float criDmgTemp = p_ctr.criCheck(p_ctr, temp);

            float temp2 = p_ctr.p_sta.cur_stat(2) + aaTemp;

            float temp5 = p_ctr.p_sta.cur_stat(10);
            float temp6 = temp.p_sta.cur_stat(4);
            float temp7 = temp.p_sta.cur_stat(18);

            float rs;

            bool ckTemp;

            // Example: cur_stat(2) 100, multiplier 1, target stat 4 = 50, own stat 10 = 10, target
            // stat 18 = 20 gives 100 × 100/140 × 0.8 ≈ 57.1.
            rs = temp2 * criDmgTemp * (100 / (temp6 - temp5 + 100)) * ((100 - temp7) * 0.01f);

            ckTemp = true;

            temp.p_sta.func_Hit(rs, p_ctr.view.viewID, 161, reason_type.na, ckTemp, criDmgTemp);

            // Tw and Nx targets never trigger the Sendha follow-up.
            if(objectType.Tw != temp.objectType && objectType.Nx != temp.objectType) {

                //변수 임시 저장

                float haTemp = rs * p_ctr.p_sta.cur_stat(12) * 0.01f;

                // haTemp is cur_stat(12) percent of the damage, so 57.1 at 10 gives about 5.7;
                // zero or less sends nothing.
                if (0f < haTemp) {

                    // Sent to every client through the caster's p_sta photonView.
                    p_ctr.p_sta.photonView.RPC("Sendha", PhotonTargets.All, haTemp);
                }
            }

        }
    }


    public IEnumerator animReseta(p_ctr value, int state, float time) {

        yield return new WaitForSeconds(time);

        // Resets to 0 only if no newer state replaced this one.
        if (value.anim.GetInteger("state") == state) {
            value.anim.SetInteger("state", 0);
        }

    }

    //스킬 - DMR-11 UBCB 탐지 / 필드 설치
    public void btn_1() {

        if (true == p_ctr.btnEnableCheck(1, p_ctr.Navi.enabled)) {
            return;
        }

        // Decoded spValue minus one; a decoded 0 gives -1 and nothing happens.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[0]) - 1;

        if (slTemp >= 0) {

            // Cooldown for this slTemp cut by cur_stat(7) percent: 10 s with 30 gives 7 s.
            float btnTimer = mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[1].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);

            p_ctr.p_sta.btnTime[1] = PhotonNetwork.time + btnTimer;

            StartCoroutine(p_ctr.p_sta.coolView(1, btnTimer));

            // The cast carries the caster's position and facing, plus a random UID that later
            // identifies the field.
            photonView.RPC("Sends_0", PhotonTargets.All, tf.position, tf.forward, Random.Range(1, 999999));


            // Runs after the cast has been broadcast; the mValue cost is applied only when
            // pvLabel[0] exceeds it.
            if (System.Convert.ToSingle(mg_g.GetInst.pvLabel[0].text) > mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[1].mValue[slTemp])) {

                p_ctr.p_sta.func_Hit(mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[1].mValue[slTemp]), p_ctr.view.viewID, -1, reason_type.na, false, 1);
            }

        }

    }

    [PunRPC]
    void Sends_0(Vector3 value, Vector3 value2, int value3) {

        mg_g.GetInst.cpAudioPlay(p_ctr, 163);

        if (p_ctr.Navi.enabled) {
            p_ctr.Navi.SetDestination(value);
        }

        // Faces a point one forward vector ahead of the sent position.
        p_ctr.LooAtPosition(value + value2);

        p_ctr.animLock = false;

        p_ctr.anim.SetTime(0);

        p_ctr.anim.Play("skill_0");

        p_ctr.anim.SetInteger("state", 10);

        StartCoroutine(animReseta(p_ctr, 10, 0.3f));

        StartCoroutine(bulletFunc_s_0(value, value2, value3));
    }

    IEnumerator bulletFunc_s_0(Vector3 value, Vector3 value2, int value3) {


        // The field appears 0.1 s after the cast animation starts.
        yield return new WaitForSeconds(0.1f);


        GameObject temp = mg_g.GetInst.sObjPool[71].poolTemp.NewItem(mg_g.GetInst.sObjList[71]);

        // Placed on the ground at y = 0 and turned horizontally along the caster's sent facing.
        temp.transform.position = new Vector3(value.x, 0f, value.z);

        pb_9_0 scriptTemp = temp.GetComponent<pb_9_0>();

        // The UID matches later Sends_0_off and Sendremove_s_0 calls.
        scriptTemp.UID = value3;
        scriptTemp.owner = p_ctr;

        scriptTemp.owner_p_9 = this;


        scriptTemp.team = p_ctr.team;

        Vector3 dirTemp = value + value2;
        scriptTemp.tf.LookAt(new Vector3(dirTemp.x, scriptTemp.tf.position.y, dirTemp.z));

        //소환물 추가 -
        bulletList_s_0.Add(scriptTemp);
        qList.Add(scriptTemp);
    }



    [PunRPC]
    public void Sends_0_off(int value) {

        // Releases every active field with this UID to pool 71; entries remain in qList.
        for (int i = 0; i < qList.Count; i++) {

            if (null != qList[i]) {

                if (qList[i].gameObject.GetActive()) {

                    if (qList[i].UID == value) {

                        StartCoroutine(mg_g.GetInst.poolOff(qList[i].gameObject, 0f, 71));

                    }
                }
            }
        }
    }



    [PunRPC]
    void Sendremove_s_0(int uid, int index, Vector3 pos) {
        // Matching entries go back to the pool given by index, and a pool 64 hit effect is placed
        // at pos and handed to poolOff with 1.
        for (int q = 0; q < bulletList_s_0.Count; q++) {
            if (uid == bulletList_s_0[q].UID) {

                StartCoroutine(mg_g.GetInst.poolOff(bulletList_s_0[q].gameObject, 0f, index));


                bulletList_s_0.RemoveAt(q);
            }
        }


        GameObject temp = mg_g.GetInst.sObjPool[64].poolTemp.NewItem(mg_g.GetInst.sObjList[64]);

        temp.transform.position = pos;

        StartCoroutine(mg_g.GetInst.poolOff(temp, 1f, 64));

    }

    //스킬 - DMR-11 UDCD Eye 무효화
    public void btn_2() {

        // Toggle: when sObjList[1] is already on, pressing again turns it off without
        // btnEnableCheck and starts the cooldown display.
        if (sObjList[1].GetActive()) {


            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;

            if (slTemp >= 0) {

                // Same cooldown formula as the other skills, reading sList[2].
                float btnTimer = mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[2].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);

                p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + btnTimer;

                StartCoroutine(p_ctr.p_sta.coolView(2, btnTimer));



                // Turned off locally first, then on the other clients through Sends_1_off.
                sObjList[1].SetActive(false);

                photonView.RPC("Sends_1_off", PhotonTargets.Others);

            }

        } else {

            // Turning on goes through btnEnableCheck and sets btnTime, but the cooldown display
            // only starts when the object is switched off.
            if (true == p_ctr.btnEnableCheck(2, p_ctr.Navi.enabled)) {
                return;
            }


            int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[1]) - 1;

            if (slTemp >= 0) {

                float btnTimer = mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[2].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);

                p_ctr.p_sta.btnTime[2] = PhotonNetwork.time + btnTimer;

                // Sends_1 switches sObjList[1] on for every client, including this one.
                photonView.RPC("Sends_1", PhotonTargets.All);

            }
        }
    }

    [PunRPC]
    void Sends_1() {

        sObjList[1].SetActive(true);
    }

    [PunRPC]
    void Sends_1_off() {

        sObjList[1].SetActive(false);
    }

    //스킬 - DMR-11 UDCF 과부X
    public void btn_3() {

        if (true == p_ctr.btnEnableCheck(3, p_ctr.Navi.enabled)) {
            return;
        }

        // Nearest enemy of any kind within 2.5; if there is none, the button does nothing and no
        // cooldown is spent.
        searchTargetFunc_near(2.5f);


        if (null == target) {
            return;
        }



        // slTemp is read only after a target was found.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;

        if (slTemp >= 0) {

            float btnTimer = mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[3].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);

            p_ctr.p_sta.btnTime[3] = PhotonNetwork.time + btnTimer;

            StartCoroutine(p_ctr.p_sta.coolView(3, btnTimer));

            // The target goes by view ID, and each client resolves it itself in Sends_2.
            photonView.RPC("Sends_2", PhotonTargets.All, target.view.viewID);


            //상태이상 - 공격력 감소
            p_ctr.photonView.RPC("Send_bf", PhotonTargets.All, 8, 5f, mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[3].value0[slTemp]), PhotonNetwork.time, 2);
        }
    }

    [PunRPC]
    void Sends_2(int value) {

        // Each client resolves the target from its view ID.
        p_ctr temp = mg_g.GetInst.searchTarget(value);


        // A target missing on this client skips audio, animation and the attached object.
        if (null == temp) {

            return;
        }



        mg_g.GetInst.cpAudioPlay(p_ctr, 166);

        if (p_ctr.Navi.enabled) {
            // Sets Navi to the caster's own current position, halting movement.
            p_ctr.Navi.SetDestination(tf.position);
        }

        p_ctr.LooAtPosition(new Vector3(temp.tf.position.x, p_ctr.tf.position.y, temp.tf.position.z));

        p_ctr.animLock = false;

        p_ctr.anim.SetTime(0);

        p_ctr.anim.Play("skill_2");

        p_ctr.anim.SetInteger("state", 12);

        // State 12 is cleared after 0.4 s if unchanged.
        StartCoroutine(animReseta(p_ctr, 12, 0.4f));

        if (p_ctr.control) {
            // Damage is applied only by the controlling copy, 0.2 s later.
            StartCoroutine(Delay_s_2(temp));
        }


        // Activates sObjList[2] on every client; Delaya reads it on the owner to add the bonus to
        // later attacks.
        sObjList[2].SetActive(true);
    }


    IEnumerator Delay_s_2(p_ctr value) {

        // Stats are read after the 0.2 s delay, so changes during the wind-up count.
        yield return new WaitForSeconds(0.2f);

        float temp2 = p_ctr.p_sta.cur_stat(2);

        float temp5 = p_ctr.p_sta.cur_stat(10);
        float temp6 = value.p_sta.cur_stat(4);
        float temp7 = value.p_sta.cur_stat(18);


        // If slTemp reads as -1 at this point, no damage is dealt.
        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[2]) - 1;


        if (slTemp >= 0) {


            // Bonus from cur_stat(0): 2000 with value1 5 gives 100.
            float bhTemp = p_ctr.p_sta.cur_stat(0) * mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[3].value1[slTemp]) * 0.01f;

            float rs;

            // Same divisor and cut as Delaya, but with no criCheck multiplier.
            rs = (temp2 + bhTemp) * (100 / (temp6 - temp5 + 100)) * ((100 - temp7) * 0.01f);

            value.p_sta.func_Hit(rs, p_ctr.view.viewID, -1, reason_type.na, true, 1);
        }
    }


    public IEnumerator animResets_2(p_ctr value, int state, float time) {

        yield return new WaitForSeconds(time);

        // If the state is still the one this timer set, unlock and play run when the owner's
        // joystick is held, otherwise idle.
        if (value.anim.GetInteger("state") == state) {


            p_ctr.animLock = false;

            p_ctr.anim.SetTime(0);

            // UIJoystick.GetInst returns the instance its Awake stored; mPressed follows the
            // current press.
            if (value.control && true == UIJoystick.GetInst().mPressed) {
                value.anim.SetInteger("state", 1);
                p_ctr.anim.Play("run");
            } else {

                value.anim.SetInteger("state", 0);
                p_ctr.anim.Play("idle");
            }

        } else if (value.anim.GetInteger("state") == 0 || value.anim.GetInteger("state") == 1) {

            // A state already back at 0 or 1 only releases animLock.
            p_ctr.animLock = false;
        }

    }

    //스킬 - DMR-11 UDCI 격발 장갑
    public void btn_4() {

        if (true == p_ctr.btnEnableCheck(4, p_ctr.Navi.enabled)) {
            return;
        }

        int slTemp = mg_b.GetInst.d_int(p_ctr.p_sta.spValue[3]) - 1;

        if (slTemp >= 0) {

            float btnTimer = mg_b.GetInst.d_float(mg_ps.GetInst.ps[9].sList[4].cValue[slTemp]) * (1 - p_ctr.p_sta.cur_stat(7) * 0.01f);

            p_ctr.p_sta.btnTime[4] = PhotonNetwork.time + btnTimer;

            StartCoroutine(p_ctr.p_sta.coolView(4, btnTimer));

            // Only switches on sObjList[3] on every client; Sends_3_off switches it off when
            // called.
            photonView.RPC("Sends_3", PhotonTargets.All);
        }

    }

    [PunRPC]
    void Sends_3() {

        sObjList[3].SetActive(true);
    }

    [PunRPC]
    void Sends_3_off() {

        sObjList[3].SetActive(false);
    }

    public IEnumerator animResets_3(p_ctr value, int state, float time) {

        yield return new WaitForSeconds(time);

        if (value.anim.GetInteger("state") == state) {

            value.anim.SetInteger("state", 0);
        }

    }


    [PunRPC]
    void Sendinfo(Vector3 value) {


        // Moves this object directly to the sent position.
        tf.position = value;
    }

    void searchTargetFunc_near(float value) {

        // With stTemp 0 or on a copy not under local control, target keeps its previous value.
        if (0 == mg_g.GetInst.stTemp) {
            return;
        }

        if (p_ctr.control) {

            p_ctr finalPlayer = null;

            float finalDistance = Mathf.Infinity;


            // Scans pList with nested checks; a failed check skips that unit.
            for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {

                if (null != mg_g.GetInst.pList[i]) {

                    // Accepts any kind of unit that is fully visible, active, on a team, and not
                    // on the caster's team.
                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1) {

                        if (mg_g.GetInst.pList[i].gameObject.GetActive()) {

                            if (teamType.None != mg_g.GetInst.pList[i].team) {
                                if (mg_g.GetInst.pList[i].team != p_ctr.team) {

                                    // Positions are flattened to y = 0, so height differences
                                    // don't count.
                                    Vector3 curPos = new Vector3(tf.position.x, 0, tf.position.z);

                                    Vector3 tarPos = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                    float distance = Vector3.Distance(curPos, tarPos);

                                    // Keeps the nearest unit in range whose ray toward it hits
                                    // something not tagged Wall.
                                    if ((distance <= value) && (distance < finalDistance)) {

                                        RaycastHit hit;

                                        // A ray that hits nothing within range also rejects the
                                        // unit.
                                        if (Physics.Raycast(curPos, tarPos - curPos, out hit, value)) {

                                            if (false == hit.collider.CompareTag("Wall")) {

                                                finalDistance = distance;
                                                finalPlayer = mg_g.GetInst.pList[i];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            target = finalPlayer;
        }

    }

    void searchTargetFunc_cp_mo(float value) {

        if (0 == mg_g.GetInst.stTemp) {
            return;
        }

        if (p_ctr.control) {

            p_ctr finalPlayer = null;

            // finalDistance starts at infinity, so the first qualifying unit is taken.
            float finalDistance = Mathf.Infinity;



            for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {

                if (null != mg_g.GetInst.pList[i]) {

                    // The first pass considers Cp units only.
                    if (objectType.Cp == mg_g.GetInst.pList[i].objectType) {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1) {

                            if (mg_g.GetInst.pList[i].gameObject.GetActive()) {

                                if (teamType.None != mg_g.GetInst.pList[i].team) {
                                    if (mg_g.GetInst.pList[i].team != p_ctr.team) {

                                        Vector3 curPos = new Vector3(tf.position.x, 0, tf.position.z);

                                        Vector3 tarPos = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                        float distance = Vector3.Distance(curPos, tarPos);

                                        if ((distance <= value) && (distance < finalDistance)) {

                                            RaycastHit hit;

                                            if (Physics.Raycast(curPos, tarPos - curPos, out hit, value)) {

                                                if (false == hit.collider.CompareTag("Wall")) {

                                                    finalDistance = distance;
                                                    finalPlayer = mg_g.GetInst.pList[i];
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



            //우선 CP - CP, MOB - CP - MOB
            if (null == finalPlayer) {

                // Mo units are searched only when no Cp unit qualified, so finalDistance is still
                // infinite here.
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {

                    if (null != mg_g.GetInst.pList[i]) {

                        if (objectType.Mo == mg_g.GetInst.pList[i].objectType) {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1) {

                                if (mg_g.GetInst.pList[i].gameObject.GetActive()) {

                                    if (teamType.None != mg_g.GetInst.pList[i].team) {
                                        if (mg_g.GetInst.pList[i].team != p_ctr.team) {

                                            Vector3 curPos = new Vector3(tf.position.x, 0, tf.position.z);

                                            Vector3 tarPos = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                            float distance = Vector3.Distance(curPos, tarPos);

                                            if ((distance <= value) && (distance < finalDistance)) {

                                                RaycastHit hit;

                                                if (Physics.Raycast(curPos, tarPos - curPos, out hit, value)) {

                                                    if (false == hit.collider.CompareTag("Wall")) {

                                                        finalDistance = distance;
                                                        finalPlayer = mg_g.GetInst.pList[i];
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


            // Stays null when neither pass found a unit.
            target = finalPlayer;
        }

    }


    void searchTargetFunc_seq_cp(float value) {

        if (0 == mg_g.GetInst.stTemp) {
            return;
        }

        if (p_ctr.control) {

            p_ctr finalPlayer = null;

            float finalDistance = Mathf.Infinity;



            for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {

                if (null != mg_g.GetInst.pList[i]) {

                    // Cp units first; the second pass takes any non-Cp unit.
                    if (objectType.Cp == mg_g.GetInst.pList[i].objectType) {
                        if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1) {

                            if (mg_g.GetInst.pList[i].gameObject.GetActive()) {

                                if (teamType.None != mg_g.GetInst.pList[i].team) {
                                    if (mg_g.GetInst.pList[i].team != p_ctr.team) {

                                        Vector3 curPos = new Vector3(tf.position.x, 0, tf.position.z);

                                        Vector3 tarPos = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                        float distance = Vector3.Distance(curPos, tarPos);

                                        if ((distance <= value) && (distance < finalDistance)) {

                                            RaycastHit hit;

                                            if (Physics.Raycast(curPos, tarPos - curPos, out hit, value)) {

                                                if (false == hit.collider.CompareTag("Wall")) {

                                                    finalDistance = distance;
                                                    finalPlayer = mg_g.GetInst.pList[i];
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



            //우선 CP - CP, MOB - CP - MOB
            if (null == finalPlayer) {

                for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {

                    if (null != mg_g.GetInst.pList[i]) {

                        // The fallback accepts any non-Cp kind, unlike searchTargetFunc_cp_mo,
                        // which accepts only Mo.
                        if (objectType.Cp != mg_g.GetInst.pList[i].objectType) {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1) {

                                if (mg_g.GetInst.pList[i].gameObject.GetActive()) {

                                    if (teamType.None != mg_g.GetInst.pList[i].team) {
                                        if (mg_g.GetInst.pList[i].team != p_ctr.team) {

                                            Vector3 curPos = new Vector3(tf.position.x, 0, tf.position.z);

                                            Vector3 tarPos = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                            float distance = Vector3.Distance(curPos, tarPos);

                                            if ((distance <= value) && (distance < finalDistance)) {

                                                RaycastHit hit;

                                                if (Physics.Raycast(curPos, tarPos - curPos, out hit, value)) {

                                                    if (false == hit.collider.CompareTag("Wall")) {

                                                        finalDistance = distance;
                                                        finalPlayer = mg_g.GetInst.pList[i];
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


            target = finalPlayer;
        }

    }


    void searchTargetFuncs_cp(float value) {

        if (0 == mg_g.GetInst.stTemp) {
            return;
        }

        if (p_ctr.control) {

            p_ctr finalPlayer = null;

            float finalDistance = Mathf.Infinity;


            for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {

                if (null != mg_g.GetInst.pList[i]) {

                    if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1) {

                        if (mg_g.GetInst.pList[i].gameObject.GetActive()) {
                            // Cp units only, with no fallback.
                            if (objectType.Cp == mg_g.GetInst.pList[i].objectType) {

                                if (teamType.None != mg_g.GetInst.pList[i].team) {
                                    if (mg_g.GetInst.pList[i].team != p_ctr.team) {

                                        Vector3 curPos = new Vector3(tf.position.x, 0f, tf.position.z);

                                        Vector3 tarPos = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0f, mg_g.GetInst.pList[i].transform.position.z);

                                        float distance = Vector3.Distance(curPos, tarPos);

                                        if ((distance <= value) && (distance < finalDistance)) {

                                            RaycastHit hit;

                                            if (Physics.Raycast(curPos, tarPos - curPos, out hit, value)) {

                                                if (false == hit.collider.CompareTag("Wall")) {

                                                    finalDistance = distance;
                                                    finalPlayer = mg_g.GetInst.pList[i];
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


            // Null when no Cp unit qualified.
            target = finalPlayer;
        }

    }


    void searchTargetFunc_s_2(float value) {

        if (0 == mg_g.GetInst.stTemp) {
            return;
        }

        if (p_ctr.control) {

            p_ctr finalPlayer = null;

            float finalDistance = Mathf.Infinity;



            // Cp units come from playerList rather than pList, and this pass has no wall raycast.
            for (int i = 0; i < mg_g.GetInst.playerList.Count; i++) {

                if (null != mg_g.GetInst.playerList[i]) {

                    if (objectType.Cp == mg_g.GetInst.playerList[i].objectType) {
                        if (mg_g.GetInst.playerList[i].mg_bar.bodySprite.alpha == 1) {

                            if (mg_g.GetInst.playerList[i].gameObject.GetActive()) {

                                if (teamType.None != mg_g.GetInst.playerList[i].team) {
                                    if (mg_g.GetInst.playerList[i].team != p_ctr.team) {

                                        Vector3 curPos = new Vector3(tf.position.x, 0, tf.position.z);

                                        Vector3 tarPos = new Vector3(mg_g.GetInst.playerList[i].transform.position.x, 0, mg_g.GetInst.playerList[i].transform.position.z);

                                        float distance = Vector3.Distance(curPos, tarPos);

                                        // Distance is still flat, and the nearest Cp unit not
                                        // listed in eList wins.
                                        if ((distance <= value) && (distance < finalDistance)) {

                                            //s_2 타겟에서 제외할 케이스 추가 - 버ff, 소환물 추가 특정 캐시너 제외 추가

                                            bool findTemp = false;

                                            // Any unit listed in eList is passed over.
                                            for (int q = 0; q < eList.Count; q++) {

                                                if (mg_g.GetInst.playerList[i] == eList[q]) {
                                                    findTemp = true;
                                                }
                                            }

                                            if (false == findTemp) {

                                                finalDistance = distance;
                                                finalPlayer = mg_g.GetInst.playerList[i];
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }




            //우선순위 CP - MOB
            if (null == finalPlayer) {

                // Falls back to Mo units from pList, still skipping eList and still without a wall
                // check.
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++) {

                    if (null != mg_g.GetInst.pList[i]) {

                        if (objectType.Mo == mg_g.GetInst.pList[i].objectType) {
                            if (mg_g.GetInst.pList[i].mg_bar.bodySprite.alpha == 1) {

                                if (mg_g.GetInst.pList[i].gameObject.GetActive()) {

                                    if (teamType.None != mg_g.GetInst.pList[i].team) {
                                        if (mg_g.GetInst.pList[i].team != p_ctr.team) {

                                            Vector3 curPos = new Vector3(tf.position.x, 0, tf.position.z);

                                            Vector3 tarPos = new Vector3(mg_g.GetInst.pList[i].transform.position.x, 0, mg_g.GetInst.pList[i].transform.position.z);

                                            float distance = Vector3.Distance(curPos, tarPos);

                                            if ((distance <= value) && (distance < finalDistance)) {

                                                //s_2 타겟에서 제외할 케이스 추가 - 버프, 소환물 추가 특정 캐시너 제외 추가

                                                bool findTemp = false;

                                                for (int q = 0; q < eList.Count; q++) {

                                                    if (mg_g.GetInst.pList[i] == eList[q]) {
                                                        findTemp = true;
                                                    }
                                                }

                                                if (false == findTemp) {

                                                    finalDistance = distance;
                                                    finalPlayer = mg_g.GetInst.pList[i];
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

            // Null if both passes found nothing, overwriting any earlier target.
            target = finalPlayer;

        }

    }

    void searchTargetFunc_s_3(float value) {

        if (0 == mg_g.GetInst.stTemp) {
            return;
        }

        if (p_ctr.control) {

            p_ctr finalPlayer = null;

            float finalDistance = Mathf.Infinity;


            for (int i = 0; i < mg_g.GetInst.playerList.Count; i++) {

                if (null != mg_g.GetInst.playerList[i]) {

                    if (objectType.Cp == mg_g.GetInst.playerList[i].objectType) {
                        if (mg_g.GetInst.playerList[i].mg_bar.bodySprite.alpha == 1) {

                            if (mg_g.GetInst.playerList[i].gameObject.GetActive()) {

                                if (teamType.None != mg_g.GetInst.playerList[i].team) {
                                    if (mg_g.GetInst.playerList[i].team != p_ctr.team) {

                                        // Only Cp units higher than 0.1 qualify; neither walls nor
                                        // eList are checked.
                                        if (mg_g.GetInst.playerList[i].tf.position.y > 0.1f) {

                                            Vector3 curPos = new Vector3(tf.position.x, 0, tf.position.z);

                                            Vector3 tarPos = new Vector3(mg_g.GetInst.playerList[i].transform.position.x, 0, mg_g.GetInst.playerList[i].transform.position.z);

                                            float distance = Vector3.Distance(curPos, tarPos);

                                            if ((distance <= value) && (distance < finalDistance)) {

                                                finalDistance = distance;
                                                finalPlayer = mg_g.GetInst.playerList[i];
                                            }

                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            // Null when no raised Cp unit is in range.
            target = finalPlayer;

        }

    }

}
