/*
 * Tracks one networked unit's combat state: stats built from a base value plus timed increase and
 * decrease entries, damage and healing totals that drive the HP bar, death and respawn, and the
 * experience, gold and tallies credited to the local player. Damage enters through func_Hit, which
 * broadcasts SendHit so every client absorbs it in shields, adds it to tValue_0 and redraws the
 * bar through setHPbar. When the bar empties, setDie runs and finalFunc credits the last hitter,
 * with the master client broadcasting Sendx for experience. Most numeric fields hold Base64 text
 * from Awake onward and are read or written only through mg_b.GetInst calls, while the Send*sync
 * RPCs copy the local player's new values to other clients.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
public class p_sta : Photon.MonoBehaviour
{

    /// <summary>
    /// Controller of this unit; its objectType, team, bars, animator and agent decide nearly every
    /// branch below.
    /// </summary>
    public p_ctr p_ctr;
    /// <summary>
    /// Slots filled by Sendib and cleared by Sendis; rootx checks the local player's slot codes
    /// against mg_b.GetInst.en entries to pick an experience multiplier.
    /// </summary>
    public ivManager[] ivList;
    /// <summary>
    /// One entry per stat index. b is the base, and each inc/dec trio of lists is kept parallel, so
    /// index p in the code, value and time lists describes a single modifier. A modifier counts
    /// only while PhotonNetwork.time is below its time, and PositiveInfinity makes it permanent.
    /// </summary>
    public statManager[] statInfo;
    /// <summary>
    /// Per-stat growth that cur_stat multiplies by (level - 1) for Cp units.
    /// </summary>
    public string[] statInfo_pl;
    /// <summary>
    /// Per-stat growth that cur_stat scales by elapsed match time divided by gapList[2] for Mo
    /// units.
    /// </summary>
    public string[] statInfo_t;
    /// <summary>
    /// Ascending experience thresholds. Experience in [lList[i], lList[i+1]) means level i+1, and a
    /// value outside every band gives the array length as the level.
    /// </summary>
    public string[] lList;
    /// <summary>
    /// Entries 0 to 2 are read as levels (minus one) to index cooldown tables in cp_k_a_Func, and
    /// entry 3 gates that whole routine.
    /// </summary>
    public string[] spValue;
    /// <summary>
    /// Encoded in the same loop as spValue, so it needs at least as many entries as spValue.
    /// </summary>
    public string[] mspValue;
    public string[] lspValue0;
    public string[] lspValue1;
    public string[] lspValue2;
    public string[] lspValue3;
    /// <summary>
    /// [0] is the time period and [1] the per-period bonus added to the experience reward in
    /// finalFunc.
    /// </summary>
    public string[] txValue;
    /// <summary>
    /// Same layout as txValue, used for the gold reward in gFunc.
    /// </summary>
    public string[] tgValue;
    /// <summary>
    /// Three counters shown as "[0]/[1]/[2]" in pLabel[4]: rootks raises [0], rootds raises [1] and
    /// rootas raises [2]. setGScore sums [0] per team.
    /// </summary>
    public string[] scStore;
    /// <summary>
    /// [0] is a streak count cleared 60 s after the last credited Cp kill and on death; [1] is
    /// cleared only on death. Sendx derives its multi values from both.
    /// </summary>
    public string[] kcList;
    /// <summary>
    /// Handle for the running resetMkTimer, so that each new kill can stop it and restart the 60 s
    /// window.
    /// </summary>
    public IEnumerator kcTimer;
    public Transform valuePosition;
    /// <summary>
    /// Total damage taken since the last reset. Current HP is the maximum (cur_stat(0)) minus
    /// tValue_0 plus tValue_0_r.
    /// </summary>
    public float tValue_0;
    /// <summary>
    /// Killer candidate: the view id and Photon time of the hit with the latest timestamp, handed
    /// to setDie when HP reaches zero.
    /// </summary>
    public int tValue_0_last_id;
    public double tValue_0_last_time;
    /// <summary>
    /// Total restored by Sendpu and Sendha, subtracted from tValue_0 when the bar is drawn.
    /// </summary>
    public float tValue_0_r;
    /// <summary>
    /// Photon times at which each button's cooldown ends. coolView polls these, and cp_k_a_Func
    /// moves them earlier.
    /// </summary>
    public double[] btnTime;
    /// <summary>
    /// Only [2] is read here, as the time period for Mo stat growth in cur_stat.
    /// </summary>
    public string[] gapList;
    /// <summary>
    /// [0] is seconds of death time per level and [1] the divisor applied to elapsed match time,
    /// both used in setDie.
    /// </summary>
    public string[] reValueList;
    public GameObject tsObj;
    /// <summary>
    /// Plain per-unit tallies, allocated with ten slots in Awake. [0] holds damage dealt to Cp
    /// units, [3] damage dealt to anything else, [2] damage taken and [1] healing sent.
    /// </summary>
    public float[] pData;
    /// <summary>
    /// Unencoded running sum of every gold award, added by gFunc locally and by Sendog on other
    /// clients.
    /// </summary>
    public float gData;
    private p_0 p_0;
    private p_10 p_10;
    private p_7 p_7;

    /// <summary>
    /// Respawn moment received from SendreTime, one second after the death timer ends.
    /// </summary>
    public double reTimeStore;
    private IEnumerator dieMoMoveCoroutine;
    private p_1 p_1;
    /// <summary>
    /// Mana spent so far. use_mana clamps it to the current maximum, and cur_stat(1) subtracts it
    /// for the mana readout.
    /// </summary>
    public float umValue;
    /// <summary>
    /// Experience total, replaced through mg_b.GetInst.e on every award.
    /// </summary>
    public string xStore = string.Empty;
    /// <summary>
    /// Base experience reward paid for this unit's death.
    /// </summary>
    public string bxValue = string.Empty;
    /// <summary>
    /// Gold total; ugStore below is only ever assigned by Sendug.
    /// </summary>
    public string ogStore = string.Empty;
    public string ugStore = string.Empty;
    /// <summary>
    /// Base gold reward added in gFunc before the time bonus.
    /// </summary>
    public string bgValue = string.Empty;
    /// <summary>
    /// Number of gold awards credited, raised by one in each gFunc call and shown in pLabel[3].
    /// </summary>
    public string cStore = string.Empty;
    /// <summary>
    /// Shield pools that SendHit drains in list order for Cp units. Pools drained below zero keep
    /// the negative remainder but are skipped afterwards.
    /// </summary>
    public List<sdClass> sdValue_0 = new List<sdClass>();
    /// <summary>
    /// Mobs sharing a non-empty groupCode join the fight when one of them is hit by an attacker
    /// within 7 units.
    /// </summary>
    public string groupCode = string.Empty;
    /// <summary>
    /// Inventory slot with code and count kept in the same encoded form as other fields.
    /// </summary>
    [System.Serializable]
    public class ivManager
    {
        public string code = string.Empty;
        public string count = string.Empty;
    }
    /// <summary>
    /// Modifier store for one stat; see statInfo for the list and time rules.
    /// </summary>
    [System.Serializable]
    public class statManager
    {
        public string b = string.Empty;
        public List<int> incCode = new List<int>();
        public List<string> incValue = new List<string>();
        public List<double> incTime = new List<double>();
        public List<int> decCode = new List<int>();
        public List<string> decValue = new List<string>();
        public List<double> decTime = new List<double>();
    }
    /// <summary>
    /// One shield pool: a code and the amount it can still absorb.
    /// </summary>
    [System.Serializable]
    public class sdClass
    {
        public int code;
        public float value;
    }

    /// <summary>
    /// Replaces every inspector-set string with the Base64 of its UTF-8 bytes, so these fields hold
    /// the same form that later writes through mg_b.GetInst.e produce. It must finish before any
    /// other method reads them.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < statInfo.GetLength(0); i++)
        {
            statInfo[i].b = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(statInfo[i].b));
        }

        xStore = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(xStore));

        for (int i = 0; i < lList.GetLength(0); i++)
        {
            lList[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(lList[i]));
        }

        bxValue = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(bxValue));


        for (int i = 0; i < txValue.GetLength(0); i++)
        {
            txValue[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(txValue[i]));
        }

        ogStore = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(ogStore));

        ugStore = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(ugStore));

        bgValue = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(bgValue));


        for (int i = 0; i < tgValue.GetLength(0); i++)
        {
            tgValue[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(tgValue[i]));
        }

        cStore = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(cStore));

        for (int i = 0; i < scStore.GetLength(0); i++)
        {
            scStore[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(scStore[i]));
        }

        for (int i = 0; i < kcList.GetLength(0); i++)
        {
            kcList[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(kcList[i]));
        }

        for (int i = 0; i < spValue.GetLength(0); i++)
        {
            spValue[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(spValue[i]));
            // Indexed by spValue's loop counter, so a shorter mspValue array throws here.
            mspValue[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(mspValue[i]));
        }
        for (int i = 0; i < statInfo_pl.GetLength(0); i++)
        {
            statInfo_pl[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(statInfo_pl[i]));
        }
        for (int i = 0; i < lspValue0.GetLength(0); i++)
        {
            lspValue0[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(lspValue0[i]));
        }
        for (int i = 0; i < lspValue1.GetLength(0); i++)
        {
            lspValue1[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(lspValue1[i]));
        }
        for (int i = 0; i < lspValue2.GetLength(0); i++)
        {
            lspValue2[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(lspValue2[i]));
        }
        for (int i = 0; i < lspValue3.GetLength(0); i++)
        {
            lspValue3[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(lspValue3[i]));
        }
        for (int i = 0; i < gapList.GetLength(0); i++)
        {
            gapList[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(gapList[i]));
        }
        for (int i = 0; i < statInfo_t.GetLength(0); i++)
        {
            statInfo_t[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(statInfo_t[i]));
        }
        groupCode = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(groupCode));

        for (int i = 0; i < reValueList.GetLength(0); i++)
        {
            reValueList[i] = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(reValueList[i]));
        }
        // Overwrites any serialized pData with ten zeroed slots.
        pData = new float[10];
    }

    void OnDisable()
    {
        if (dieMoMoveCoroutine != null)
        {
            StopCoroutine(dieMoMoveCoroutine);
        }
    }



    /// <summary>
    /// Returns the world point for a floating number. Without a bar it returns the origin; with a
    /// bar it jitters the anchor by up to 0.25 in x and 0.15 in y.
    /// </summary>
    public Vector3 setValuePosition()
    {
        Vector3 re = new Vector3(0, 0, 0);
        if (p_ctr.mg_bar != null)
        {
            re = valuePosition.position;

            if (p_ctr.mg_bar.bodySprite.alpha != 0.01f)
            {
                re.x += UnityEngine.Random.Range(-0.25f, 0.25f);
                re.y += UnityEngine.Random.Range(-0.15f, 0.15f);
            }
            else
            {
                // A bar alpha of exactly 0.01 lifts the point 9999 units up, so the number appears
                // far above the unit.
                re.y += 9999f;
            }
        }
        return re;
    }

    /// <summary>
    /// Entry point for damage. Rounding before the RPC (12.6 becomes 13) makes every client add the
    /// same amount, and sending to All runs SendHit on this client too. The Photon timestamp lets
    /// receivers order hits by time.
    /// </summary>
    public void func_Hit(float value, int viewid, int hitSoundCode, reason_type rType = reason_type.na, bool valueView = true, float criState = 1.0f)
    {
        value = Mathf.Round(value);
        photonView.RPC("SendHit", PhotonTargets.All, new object[] { value, PhotonNetwork.time, viewid, hitSoundCode, (int)rType, valueView, criState });
    }


    /// <summary>
    /// Applies one hit on every client: drains shields, adds to the damage total, shows numbers and
    /// effects, updates tallies, redraws HP, and on the master client retargets nearby AI.
    /// </summary>
    [PunRPC]
    void SendHit(float value, double time, int viewid, int hitSoundCode, int rType, bool valueView, float criState, PhotonMessageInfo info)
    {
        // May be null when the attacker's view id is unknown here; every later use checks for
        // that.
        p_ctr attacker = mg_g.GetInst.searchTarget(viewid);
        float dValue = value;
        // Shields absorb in list order. With pools [30, 50] and a 40 hit, the first becomes -10
        // and passes 10 on, and the second drops to 40 and absorbs the rest, so dValue becomes 0.
        if (p_ctr.objectType == objectType.Cp)
        {
            for (int i = 0; i < sdValue_0.Count; i++)
            {
                if (sdValue_0[i].value > 0f)
                {
                    sdValue_0[i].value -= dValue;
                    if (sdValue_0[i].value > 0f)
                    {
                        dValue = 0f;
                        // Moves the counter past the end to stop the loop once a pool has absorbed
                        // everything.
                        i = sdValue_0.Count;
                    }
                    else
                    {
                        dValue = -sdValue_0[i].value;
                    }
                }
            }
        }

        // Any negative amount left at this point is counted as positive damage.
        if (dValue < 0)
        {
            dValue = Mathf.Abs(dValue);
        }

        tValue_0 += dValue;

        // Keeps the hit with the latest Photon time, so an RPC arriving late cannot replace the
        // credited killer.
        if (time > tValue_0_last_time)
        {
            tValue_0_last_time = time;
            tValue_0_last_id = viewid;
        }

        // Runs only on the client that owns the hit unit.
        if (mg_g.GetInst.p_ctr != null && p_ctr == mg_g.GetInst.p_ctr)
        {
            hitManagerFunc(attacker);
        }

        if (valueView)
        {
            // Numbers appear only when a Cp unit is on either side and the target is within 10
            // units of the camera. Grey is used for mobs or when there is no local player, red for
            // the local player's team and white for enemies.
            if (p_ctr.objectType == objectType.Cp || (attacker != null && attacker.objectType == objectType.Cp))
            {
                if (Vector3.Distance(cmr_ctr.GetInst.tf.position, p_ctr.tf.position) < 10f)
                {
                    Color c = Color.gray;
                    if (mg_g.GetInst.p_ctr != null && p_ctr.team != teamType.Mob)
                    {
                        if (p_ctr.team == mg_g.GetInst.p_ctr.team)
                        {
                            c = Color.red;
                        }
                        else
                        {
                            c = Color.white;
                        }
                    }

                    string sign = string.Empty;
                    int fs = 18;
                    // A critical multiplier above 1 adds a text prefix, turns the number orange
                    // and enlarges the font from 18 to 25.
                    if (criState > 1f)
                    {
                        sign = "치명 ";
                        c = new Color(1.0f, 0.58f, 0f);
                        fs = 25;
                    }

                    // Shows the raw value, not dValue, so damage absorbed by shields still
                    // displays in full.
                    mg_g.GetInst.createValueView(sign + value.ToString(), setValuePosition(), c, fs);
                }

                // Self-inflicted hits skip this hideLock2 change.
                if (p_ctr != attacker)
                {
                    p_ctr.hideLock2 = 1;
                    p_ctr.funcLockExcute();
                }
            }

            mg_g.GetInst.hitEffectPlay(p_ctr);

            // Hits of 10000 or more are left out of the per-player tallies. The attacker's total
            // goes to pData[0] when the victim is a Cp unit and to pData[3] otherwise, and the
            // victim's pData[2] grows by the raw value.
            if (value < 10000)
            {
                for (int i = 0; i < mg_g.GetInst.playerList.Count; i++)
                {
                    if (mg_g.GetInst.playerList[i] != null)
                    {
                        if (mg_g.GetInst.playerList[i] == attacker)
                        {
                            if (p_ctr.objectType == objectType.Cp)
                            {
                                mg_g.GetInst.playerList[i].p_sta.pData[0] += value;
                            }
                            else
                            {
                                mg_g.GetInst.playerList[i].p_sta.pData[3] += value;
                            }
                        }
                        if (mg_g.GetInst.playerList[i] == p_ctr)
                        {
                            mg_g.GetInst.playerList[i].p_sta.pData[2] += value;
                        }
                    }
                }
            }
        }

        // Redraws on every client, so each one can detect death for non-Cp units from its own copy
        // of the totals.
        setHPbar((reason_type)rType);


        // Sound codes outside clipList's range are ignored.
        if (hitSoundCode >= 0 && hitSoundCode < mg_g.GetInst.clipList.GetLength(0))
        {
            mg_g.GetInst.cpAudioPlay(p_ctr, hitSoundCode);
        }

        // Only the master client reassigns targets, and each change reaches the others through
        // Sendtarget.
        if (PhotonNetwork.isMasterClient)
        {
            if (p_ctr.team == teamType.Mob && attacker != null)
            {
                p_ctr target = attacker;
                // A mob with no target fights back only while standing within 0.1 of its spawn
                // point. Hit anywhere else, it broadcasts Sendreset, which zeroes its damage
                // totals.
                if (p_ctr.target == null)
                {
                    if (Vector3.Distance(p_ctr.tf.position, p_ctr.initPos) < 0.1f)
                    {
                        p_ctr.target = target;
                        p_ctr.photonView.RPC("Sendtarget", PhotonTargets.All, new object[] { p_ctr.target.transform.position, p_ctr.target.view.viewID });
                    }
                    else
                    {
                        photonView.RPC("Sendreset", PhotonTargets.All);
                    }
                }

                // Group mates with the same non-empty groupCode, no current target and within 7
                // units of the attacker take the attacker as target too.
                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != p_ctr && mg_g.GetInst.pList[i].p_sta.groupCode.Length > 0 && mg_g.GetInst.pList[i].target == null && mg_g.GetInst.pList[i].p_sta.groupCode.Equals(groupCode) && Vector3.Distance(mg_g.GetInst.pList[i].tf.position, target.tf.position) < 7f)
                    {
                        mg_g.GetInst.pList[i].target = target;
                        mg_g.GetInst.pList[i].photonView.RPC("Sendtarget", PhotonTargets.All, new object[] { mg_g.GetInst.pList[i].target.transform.position, mg_g.GetInst.pList[i].target.view.viewID });
                    }
                }
            }
            else if (p_ctr.objectType == objectType.Cp && attacker != null && attacker.objectType == objectType.Cp && attacker.team != p_ctr.team)
            {
                Vector3 mob = new Vector3(attacker.tf.position.x, 0f, attacker.tf.position.z);

                for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
                {
                    if (mg_g.GetInst.pList[i] != null && mg_g.GetInst.pList[i].team == p_ctr.team)
                    {
                        if (mg_g.GetInst.pList[i].target == null || mg_g.GetInst.pList[i].target.objectType != objectType.Cp)
                        {
                            if (mg_g.GetInst.pList[i].objectType == objectType.Tw)
                            {
                                if (Vector3.Distance(mg_g.GetInst.pList[i].tf.position, mob) < 6f)
                                {
                                    mg_g.GetInst.pList[i].target = attacker;
                                    mg_g.GetInst.pList[i].photonView.RPC("Sendtarget", PhotonTargets.All, new object[] { mg_g.GetInst.pList[i].target.transform.position, mg_g.GetInst.pList[i].target.view.viewID });
                                }
                            }
                            else if (mg_g.GetInst.pList[i].objectType == objectType.Mo)
                            {
                                if (Vector3.Distance(mg_g.GetInst.pList[i].tf.position, mob) < 7f)
                                {
                                    mg_g.GetInst.pList[i].target = attacker;
                                    mg_g.GetInst.pList[i].photonView.RPC("Sendtarget", PhotonTargets.All, new object[] { mg_g.GetInst.pList[i].target.transform.position, mg_g.GetInst.pList[i].target.view.viewID });
                                }
                            }
                        }
                    }
                }
            }
        }


        // Being hit cancels the locally controlled unit's running return coroutine, hides its
        // object and tells other clients to do the same.
        if (p_ctr.objectType == objectType.Cp)
        {
            if (p_ctr.control)
            {
                if (p_ctr.returnCoroutine != null)
                {
                    p_ctr.StopCoroutine(p_ctr.returnCoroutine);
                    p_ctr.returnCoroutine = null;
                    p_ctr.returnObj.SetActive(false);
                    p_ctr.photonView.RPC("Sendreturn_off", PhotonTargets.Others);
                }
            }
        }
    }

    /// <summary>
    /// Local-player reactions to being hit, chosen by comparing objectIndex with mg_b.GetInst.en
    /// entries 0, 10 and 7. Each p_ component is fetched on first use and cached. The en[0] and
    /// en[10] branches need an attacker that is a Cp unit or on the Mob team, and en[10] also needs
    /// bar[2] full. The en[7] branch always sets lockTime five seconds ahead and empties bar[2] if
    /// it was not full.
    /// </summary>
    void hitManagerFunc(p_ctr attacker)
    {
        if (mg_g.GetInst.p_ctr.objectIndex.Equals(mg_b.GetInst.en[0]))
        {
            if (attacker != null && (attacker.objectType == objectType.Cp || attacker.team == teamType.Mob))
            {
                if (p_0 == null)
                {
                    p_0 = GetComponent<p_0>();
                }
                p_0.Sendps_off(4);
            }
        }
        else if (mg_g.GetInst.p_ctr.objectIndex.Equals(mg_b.GetInst.en[10]))
        {
            if (p_ctr.mg_bar.bar[2].value >= 1.0f)
            {
                if (attacker != null && (attacker.objectType == objectType.Cp || attacker.team == teamType.Mob))
                {
                    if (p_10 == null)
                    {
                        p_10 = GetComponent<p_10>();
                    }
                    p_10.pFunc();
                }
            }

        }
        else if (mg_g.GetInst.p_ctr.objectIndex.Equals(mg_b.GetInst.en[7]))
        {
            if (p_7 == null)
            {
                p_7 = GetComponent<p_7>();
            }
            p_7.lockTime = PhotonNetwork.time + 5d;
            if (p_ctr.mg_bar.bar[2].value < 1.0f)
            {
                p_ctr.mg_bar.bar[2].value = 0f;
            }
        }
    }

    /// <summary>
    /// Draws the HP bar and, when it empties, triggers death. For example, max HP 500, tValue_0 200
    /// and tValue_0_r 50 give net damage 150, remaining 350 and bar[0] 0.7.
    /// </summary>
    public void setHPbar(reason_type rType = reason_type.na)
    {
        float hp = cur_stat(0);
        float shd = 0;
        if (p_ctr.objectType == objectType.Cp)
        {
            for (int i = 0; i < sdValue_0.Count; i++)
            {
                if (sdValue_0[i].value > 0f)
                {
                    shd += sdValue_0[i].value;
                }
            }
        }

        float setValue = tValue_0 - tValue_0_r;
        // Healing above the damage taken resets both totals to zero, so excess healing is not
        // banked for later hits.
        if (setValue < 0f)
        {
            tValue_0 = 0f;
            tValue_0_r = 0f;
            setValue = 0f;
        }

        float reValue = hp - setValue;
        if (reValue <= 0f)
        {
            reValue = 0f;
        }

        if (p_ctr.mg_bar != null)
        {

            if (p_ctr.objectType == objectType.Cp)
            {

                // With shields, bar[3] is the shield share of HP plus shield, and bar[0] is capped
                // at the rest so both fit in one bar. With max 500, full HP and shield 100, bar[3]
                // is about 0.167 and bar[0] is capped at 0.833.
                if (shd > 0f)
                {
                    p_ctr.mg_bar.bar[3].value = shd / (hp + shd);
                    float gurd = 1 - p_ctr.mg_bar.bar[3].value;
                    float rValueTemp = reValue / hp;
                    float dValueTemp = 0f;
                    if (rValueTemp > gurd)
                    {
                        dValueTemp = rValueTemp - gurd;
                    }
                    p_ctr.mg_bar.bar[0].value = rValueTemp - dValueTemp;
                }
                else
                {
                    p_ctr.mg_bar.bar[0].value = reValue / hp;
                    p_ctr.mg_bar.bar[3].value = 0f;
                }

            }
            else
            {
                p_ctr.mg_bar.bar[0].value = reValue / hp;
            }

            // uObjsw is cleared by setDie and set by SendRe, so an empty bar triggers death only
            // once. Non-Cp units die locally on every client. A Cp unit's death is decided only by
            // its owning client, which sends its totals along with SendDie.
            if (p_ctr.mg_bar.bar[0].value <= 0 && p_ctr.uObjsw)
            {
                if (p_ctr.objectType != objectType.Cp)
                {
                    setDie(tValue_0_last_id, tValue_0_last_time, rType);
                }
                if (p_ctr.objectType == objectType.Cp && mg_g.GetInst.p_ctr != null && mg_g.GetInst.p_ctr == p_ctr)
                {
                    setDie(tValue_0_last_id, tValue_0_last_time, rType);
                    photonView.RPC("SendDie", PhotonTargets.Others, new object[] { tValue_0_last_id, tValue_0_last_time, (int)rType, tValue_0, tValue_0_r });
                }
            }
        }
    }

    IEnumerator dieDelayCheck(int tValue_0_last_id, double tValue_0_last_time, reason_type rType)
    {
        yield return new WaitForSeconds(1f);
        if (p_ctr.mg_bar.bar[0].value > 0f)
        {

        }
    }


    /// <summary>
    /// setDie runs first and clears uObjsw, so the setHPbar call after adopting the sender's totals
    /// redraws without starting death again.
    /// </summary>
    [PunRPC]
    void SendDie(int value, double time, int rType, float value_t, float value_r, PhotonMessageInfo info)
    {
        setDie(value, time, (reason_type)rType);
        tValue_0 = value_t;
        tValue_0_r = value_r;
        setHPbar();
    }

    /// <summary>
    /// Puts the unit into its dead state, sets death-time effects for the local player and its kill
    /// credit, then calls finalFunc. Once egsw is set, which happens here when an Nx unit dies,
    /// every later death is ignored.
    /// </summary>
    public void setDie(int value, double time, reason_type rType)
    {
        if (mg_g.GetInst.egsw)
        {
            return;
        }

        // The animator, agent and rigidbody are switched to a death pose, and the unit is pinned
        // to y = 0. A Cp unit plays its first voice clip only when that index is above zero.
        if (p_ctr.anim != null)
        {
            p_ctr.anim.SetInteger("state", 99);
            p_ctr.anim.Play("death");
            p_ctr.Navi.enabled = false;
            if (p_ctr.rigid != null)
            {
                p_ctr.rigid.isKinematic = true;
            }
            if (p_ctr.rigid != null)
            {
                p_ctr.rigid.useGravity = false;
            }

            p_ctr.tf.position = new Vector3(p_ctr.tf.position.x, 0f, p_ctr.tf.position.z);

            if (p_ctr.objectType == objectType.Cp)
            {
                if (p_ctr.cmAudioIndex.GetLength(0) > 0)
                {
                    if (p_ctr.cmAudioIndex[0] > 0)
                    {
                        mg_g.GetInst.cpAudioPlay(p_ctr, p_ctr.cmAudioIndex[0]);
                    }
                }
            }
        }


        p_ctr.uObjsw = false;
        if (p_ctr.mg_bar != null)
        {
            p_ctr.mg_bar.bodySprite.alpha = 0f;
        }
        p_ctr.collTemp.enabled = false;

        if (p_ctr.shadowObj != null)
        {
            p_ctr.shadowObj.SetActive(false);
        }

        if (p_ctr.objectType == objectType.Cp)
        {
            if (mg_g.GetInst.p_ctr != null)
            {
                if (p_ctr == mg_g.GetInst.p_ctr)
                {
                    // Death time is 10 s plus level times reValueList[0] plus elapsed match time
                    // divided by reValueList[1]. For example, level 5, 2 s per level, 600 s
                    // elapsed and divisor 60 give 10 + 10 + 10 = 30 s.
                    float stopTime = Convert.ToSingle(PhotonNetwork.time - mg_g.GetInst.stTemp);
                    float deadTime = 10f + Convert.ToSingle(cLvFunc()) * mg_b.GetInst.d_float(reValueList[0]) + stopTime / mg_b.GetInst.d_float(reValueList[1]);

                    cmr_ctr.GetInst.dFunc(p_ctr, deadTime);
                    // Counts the death and clears both kcList counters before the respawn time is
                    // broadcast.
                    rootds();
                    photonView.RPC("SendreTime", PhotonTargets.All, new object[] { PhotonNetwork.time + (double)deadTime });
                }
            }
        }
        else if (p_ctr.objectType == objectType.Mo)
        {
            StartCoroutine(dieMoMove());
        }

        if (mg_g.GetInst.p_ctr != null)
        {
            // Clears the local player's target pointer when it points at this unit.
            if (mg_g.GetInst.p_ctr.targetPointObjTemp == transform)
            {
                mg_g.GetInst.p_ctr.targetPointObjTemp = null;
            }
        }

        // An Nx death sets egsw, hides guiObj[0], moves the map marker, passes the opposing team
        // to rsExcute and disables this object after 1.6 s.
        if (p_ctr.objectType == objectType.Nx)
        {

            mg_g.GetInst.egsw = true;

            mg_g.GetInst.guiObj[0].SetActive(false);
            if (p_ctr.team == teamType.Blue)
            {
                mg_map.GetInst().target.transform.localPosition = new Vector3(-77.15f, -79f, 0f);
                mg_g.GetInst.rsExcute((int)teamType.Red);
            }
            else if (p_ctr.team == teamType.Red)
            {
                mg_map.GetInst().target.transform.localPosition = new Vector3(77.6f, 76.4f, 0f);
                mg_g.GetInst.rsExcute((int)teamType.Blue);
            }

            GameObject obj = mg_g.GetInst.sObjPool[12].poolTemp.NewItem(mg_g.GetInst.sObjList[12]);
            obj.transform.position = new Vector3(p_ctr.tf.position.x, 0f, p_ctr.tf.position.z);
            StartCoroutine(hideFunc(1.6f));
        }
        else if (p_ctr.objectType == objectType.Tw)
        {
            // A tower death deactivates every tmpList entry that tracks this transform and spawns
            // pool item 11 at ground level.
            for (int i = 0; i < mg_map.GetInst().tmpList.GetLength(0); i++)
            {
                if (mg_map.GetInst().tmpList[i].target == transform)
                {
                    mg_map.GetInst().tmpList[i].gameObject.SetActive(false);
                }
            }

            GameObject obj = mg_g.GetInst.sObjPool[11].poolTemp.NewItem(mg_g.GetInst.sObjList[11]);
            obj.transform.position = new Vector3(p_ctr.tf.position.x, 0f, p_ctr.tf.position.z);
            StartCoroutine(hideFunc(0.1f));
        }

        // Runs even after the early cleanup so credit goes to the view id passed in.
        finalFunc(value, time, rType);
    }

    /// <summary>
    /// Stores the respawn time plus one second.
    /// </summary>
    [PunRPC]
    void SendreTime(double time)
    {
        reTimeStore = time + 1.0f;
    }

    /// <summary>
    /// For Mo units: hides the minimap sprite and resets desIndex to 0 for this unit's entries in
    /// both minion lists, then waits 3 s. If the unit is still dead after that and the agent is
    /// off, it is moved to y = 100. The HP check lets a unit that respawned within the 3 s stay
    /// where it is.
    /// </summary>
    IEnumerator dieMoMove()
    {
        if (p_ctr.momp != null)
        {
            p_ctr.momp.sprite.alpha = 0;
        }

        for (int i = 0; i < mg_g.GetInst.minionList0.Count; i++)
        {
            if (mg_g.GetInst.minionList0[i].p_ctr == p_ctr)
            {
                mg_g.GetInst.minionList0[i].desIndex = 0;
            }
        }
        for (int i = 0; i < mg_g.GetInst.minionList1.Count; i++)
        {
            if (mg_g.GetInst.minionList1[i].p_ctr == p_ctr)
            {
                mg_g.GetInst.minionList1[i].desIndex = 0;
            }
        }

        yield return new WaitForSeconds(3f);

        if (p_ctr.mg_bar != null)
        {
            if (p_ctr.mg_bar.bar[0].value <= 0)
            {
                if (!p_ctr.Navi.enabled)
                {
                    p_ctr.tf.position = new Vector3(p_ctr.tf.position.x, 100f, p_ctr.tf.position.z);
                }

                if (p_ctr.mg_bar != null)
                {
                    p_ctr.mg_bar.bodySprite.alpha = 0;
                }
            }
        }
    }

    /// <summary>
    /// Credits the killer whose view id arrives as value; nothing happens if that id is not found
    /// here. For Mo and Cp deaths, the master adds a time bonus to bxValue and sends Sendx with the
    /// killer's team. Only the killer's own client then awards gold and any class-specific bonus.
    /// </summary>
    void finalFunc(int value, double value2, reason_type rType)
    {
        p_ctr p_ctrTemp = mg_g.GetInst.searchTarget(value);
        if (p_ctrTemp == null)
            return;

        if (PhotonNetwork.isMasterClient)
        {
            if (p_ctr.objectType == objectType.Mo || p_ctr.objectType == objectType.Cp)
            {
                float wValue = mg_b.GetInst.d_float(bxValue);

                // The "#0" format rounds the period count. With txValue[0] = 60, txValue[1] = 4
                // and 300 s elapsed, 5 periods add 20 to the base.
                string stopTime = ((PhotonNetwork.time - mg_g.GetInst.stTemp) / (mg_b.GetInst.d_double(txValue[0]))).ToString("#0");
                float pxValue = mg_b.GetInst.d_float(txValue[1]) * Convert.ToSingle(stopTime);

                photonView.RPC("Sendx", PhotonTargets.All, new object[] { value, p_ctr.tf.position, wValue + pxValue, (int)p_ctr.objectType, (int)p_ctrTemp.team });
            }
        }

        if (mg_g.GetInst.p_ctr == null)
            return;

        if (mg_g.GetInst.p_ctr != p_ctrTemp)
            return;

        gFunc(p_ctrTemp);

        // The en[0] class gains one step of its kill stack, and the en[2] class with reason s_2_3
        // gets btnTime[4] set to the current time.
        if (mg_g.GetInst.p_ctr.objectIndex.Equals(mg_b.GetInst.en[0]))
        {
            mg_g.GetInst.p_ctr.p_sta.s_1_stack(p_ctr.objectType);
        }
        else if (mg_g.GetInst.p_ctr.objectIndex.Equals(mg_b.GetInst.en[2]))
        {
            if (rType == reason_type.s_2_3)
            {
                p_ctrTemp.p_sta.btnTime[4] = PhotonNetwork.time;
            }
        }
    }


    /// <summary>
    /// Every client receives this. Only the client whose local player is on the killer's team acts:
    /// the killer gets the experience, and teammates within 10 ground units get the same experience
    /// plus an assist when the victim was a Cp unit.
    /// </summary>
    [PunRPC]
    void Sendx(int value, Vector3 value2, float value3, int typeValue, int teamValue)
    {
        if (mg_g.GetInst.p_ctr != null)
        {
            if ((int)mg_g.GetInst.p_ctr.team == teamValue)
            {
                if (mg_g.GetInst.p_ctr.view.viewID == value)
                {
                    rootx(value3, typeValue);

                    if (typeValue == (int)objectType.Cp)
                    {
                        // A Cp kill adds to the first counter, restarts the 60 s streak timer and
                        // raises both kcList counters.
                        rootks();

                        if (mg_g.GetInst.p_ctr.p_sta.kcTimer != null)
                        {
                            mg_g.GetInst.p_ctr.p_sta.StopCoroutine(mg_g.GetInst.p_ctr.p_sta.kcTimer);
                        }
                        mg_g.GetInst.p_ctr.p_sta.kcTimer = mg_g.GetInst.p_ctr.p_sta.resetMkTimer();
                        mg_g.GetInst.p_ctr.p_sta.StartCoroutine(mg_g.GetInst.p_ctr.p_sta.kcTimer);

                        int mKill = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.kcList[0]) + 1;
                        int aKill = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.kcList[1]) + 1;
                        mg_g.GetInst.p_ctr.p_sta.kcList[0] = mg_b.GetInst.e(mKill);
                        mg_g.GetInst.p_ctr.p_sta.kcList[1] = mg_b.GetInst.e(aKill);

                        // multi is the streak count before this kill, capped at 6: the first kill
                        // gives 0 and the fourth gives 3. multiImg is the same count taken from
                        // kcList[1] and capped at 7.
                        int multi = 0;
                        if (mKill - 1 > 0 && mKill - 1 <= 6)
                        {
                            multi = mKill - 1;
                        }
                        else if (mKill - 1 > 6)
                        {
                            multi = 6;
                        }
                        int multiImg = 0;
                        if (aKill - 1 >= 0 && aKill - 1 <= 7)
                        {
                            multiImg = aKill - 1;
                        }
                        else if (aKill - 1 > 7)
                        {
                            multiImg = 7;
                        }

                        mg_msg.GetInst.photonView.RPC("Sendgm", PhotonTargets.All, new object[] { value, p_ctr.view.viewID, multi, multiImg, false });
                    }
                }
                else
                {
                    Vector3 dPos = mg_g.GetInst.p_ctr.tf.position;
                    dPos.y = 0;
                    // Both heights are set to zero so only horizontal distance decides assist
                    // range.
                    value2.y = 0;
                    float dis = Vector3.Distance(dPos, value2);
                    if (dis < 10f)
                    {
                        rootx(value3, typeValue);
                        if (typeValue == (int)objectType.Cp)
                        {
                            rootas();
                        }
                    }
                }
            }
        }

        // When a Cp unit dies to anything that is not a Cp unit, the master broadcasts Sendgm with
        // the last flag set and zero counts.
        if (PhotonNetwork.isMasterClient)
        {
            if (typeValue == (int)objectType.Cp)
            {
                p_ctr target = mg_g.GetInst.searchTarget(value);
                if (target != null)
                {
                    if (target.objectType != objectType.Cp)
                    {
                        mg_msg.GetInst.photonView.RPC("Sendgm", PhotonTargets.All, new object[] { value, p_ctr.view.viewID, 0, 0, true });
                    }
                }
            }
        }
    }

    /// <summary>
    /// Started from Sendx on the local player; after 60 s without another restart it clears only
    /// the streak count.
    /// </summary>
    IEnumerator resetMkTimer()
    {
        yield return new WaitForSeconds(60f);
        kcList[0] = mg_b.GetInst.e("0");
    }


    /// <summary>
    /// Adds an experience award to the local player's stores, even though it runs on the dying
    /// unit's component. For Mob victims, the first matching ivList code multiplies the award by 2,
    /// 2.3 or 2.5 and stops the scan, and checkJungle is told of the kill.
    /// </summary>
    void rootx(float value, int oType)
    {
        if (p_ctr.team == teamType.Mob)
        {
            for (int i = 0; i < mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0); i++)
            {
                if (mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[4]))
                {
                    value = value * 2f;
                    i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
                }
                else if (mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[101]) ||
                    mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[102]) ||
                    mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[103]) ||
                    mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[104]))
                {
                    value = value * 2.3f;
                    i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
                }
                else if (mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[105]) ||
                    mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[106]) ||
                    mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[107]) ||
                    mg_g.GetInst.p_ctr.p_sta.ivList[i].code.Equals(mg_b.GetInst.en[108]))
                {
                    value = value * 2.5f;
                    i = mg_g.GetInst.p_ctr.p_sta.ivList.GetLength(0);
                }
            }
            mg_jg.GetInst.checkJungle(p_ctr);
        }
        // Keeps the old total so that other clients receive both the old and new values, and so
        // the level below is computed from the total before this award.
        string sxi = mg_g.GetInst.p_ctr.p_sta.xStore;
        mg_g.GetInst.p_ctr.p_sta.xStore = mg_b.GetInst.e(mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.xStore) + value);
        mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendxsync", PhotonTargets.Others, new object[] { mg_b.GetInst.d_float(sxi), mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.xStore) });

        mg_g.GetInst.p_ctr.mg_bar.label[1].text = mg_g.GetInst.p_ctr.p_sta.cLvFunc().ToString();
        mg_g.GetInst.p_ctr.mg_bar.bar[4].value = mg_g.GetInst.p_ctr.p_sta.expBarFunc();

        if (mg_g.GetInst.p_ctr != null)
        {
            float setValue = mg_b.GetInst.d_float(sxi);
            int curLv = 0;
            for (int i = 0; i < mg_g.GetInst.p_ctr.p_sta.lList.GetLength(0) - 1; i++)
            {
                if (setValue >= mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.lList[i]) && setValue < mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.lList[i + 1]))
                {
                    curLv = i + 1;
                }
            }

            // A total outside every band gives the array length as the level, as in cLvFunc.
            if (curLv == 0)
            {
                curLv = mg_g.GetInst.p_ctr.p_sta.lList.GetLength(0);
            }
            mg_g.GetInst.cur_x(curLv);

            if (mg_g.GetInst.p_ctr.objectIndex.Equals(mg_b.GetInst.en[1]))
            {
                if (p_1 == null)
                {
                    p_1 = mg_g.GetInst.p_ctr.GetComponent<p_1>();
                }
                // The en[1] class is also told the victim's type.
                p_1.psFunc(oType);
            }
        }
    }

    /// <summary>
    /// Replaces the experience total sent by the owning client and redraws that unit's level label
    /// and experience bar.
    /// </summary>
    [PunRPC]
    void Sendxsync(float pxValue, float value2)
    {
        xStore = mg_b.GetInst.e(value2);
        p_ctr.mg_bar.label[1].text = cLvFunc().ToString();
        p_ctr.mg_bar.bar[4].value = expBarFunc();
    }


    /// <summary>
    /// Adds one to the local player's first counter, copies it to other clients, refreshes the
    /// "a/b/c" label and team score, and applies the en[11] kill bonus.
    /// </summary>
    void rootks()
    {
        mg_g.GetInst.p_ctr.p_sta.scStore[0] = mg_b.GetInst.e((mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.scStore[0]) + 1f));
        mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendkssync", PhotonTargets.Others, new object[] { mg_g.GetInst.p_ctr.view.viewID, mg_g.GetInst.p_ctr.p_sta.scStore[0] });
        mg_g.GetInst.pLabel[4].text = mg_b.GetInst.d_str(mg_g.GetInst.p_ctr.p_sta.scStore[0]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.p_ctr.p_sta.scStore[1]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.p_ctr.p_sta.scStore[2]);
        setGScore();

        cp_k_a_Func();
    }

    /// <summary>
    /// Recomputes team scores on receipt, because setGScore sums this field over all units.
    /// </summary>
    [PunRPC]
    void Sendkssync(int value, string value2)
    {
        scStore[0] = value2;
        setGScore();
    }

    /// <summary>
    /// Same as rootks for the third counter, without a team score update.
    /// </summary>
    void rootas()
    {
        mg_g.GetInst.p_ctr.p_sta.scStore[2] = mg_b.GetInst.e((mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.scStore[2]) + 1f));
        mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Sendassync", PhotonTargets.Others, new object[] { mg_g.GetInst.p_ctr.view.viewID, mg_g.GetInst.p_ctr.p_sta.scStore[2] });
        mg_g.GetInst.pLabel[4].text = mg_b.GetInst.d_str(mg_g.GetInst.p_ctr.p_sta.scStore[0]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.p_ctr.p_sta.scStore[1]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.p_ctr.p_sta.scStore[2]);

        cp_k_a_Func();
    }

    [PunRPC]
    void Sendassync(int value, string value2)
    {
        scStore[2] = value2;
    }

    /// <summary>
    /// Adds one to the local player's second counter. Clearing both kcList entries ends any kill
    /// streak.
    /// </summary>
    public void rootds()
    {
        mg_g.GetInst.p_ctr.p_sta.scStore[1] = mg_b.GetInst.e((mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.scStore[1]) + 1f));
        mg_g.GetInst.p_ctr.p_sta.photonView.RPC("Senddssync", PhotonTargets.Others, new object[] { mg_g.GetInst.p_ctr.view.viewID, mg_g.GetInst.p_ctr.p_sta.scStore[1] });
        mg_g.GetInst.pLabel[4].text = mg_b.GetInst.d_str(mg_g.GetInst.p_ctr.p_sta.scStore[0]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.p_ctr.p_sta.scStore[1]) + "/" + mg_b.GetInst.d_str(mg_g.GetInst.p_ctr.p_sta.scStore[2]);

        kcList[0] = mg_b.GetInst.e("0");
        kcList[1] = mg_b.GetInst.e("0");
    }

    [PunRPC]
    void Senddssync(int value, string value2)
    {
        scStore[1] = value2;
    }

    /// <summary>
    /// Sums the first counter of every Cp unit into Blue and Red totals; units on other teams are
    /// left out. Each entry must already be in encoded form for mg_b.GetInst.d_int.
    /// </summary>
    public void setGScore()
    {
        int[] temp = new int[2];
        for (int i = 0; i < mg_g.GetInst.pList.Count; i++)
        {
            if (mg_g.GetInst.pList[i] != null)
            {
                if (mg_g.GetInst.pList[i].objectType == objectType.Cp)
                {
                    if (mg_g.GetInst.pList[i].team == teamType.Blue)
                    {
                        temp[0] += mg_b.GetInst.d_int(mg_g.GetInst.pList[i].p_sta.scStore[0]);
                    }
                    else if (mg_g.GetInst.pList[i].team == teamType.Red)
                    {
                        temp[1] += mg_b.GetInst.d_int(mg_g.GetInst.pList[i].p_sta.scStore[0]);
                    }
                }
            }
        }
        mg_g.GetInst.gsLabel[0].text = temp[0].ToString();
        mg_g.GetInst.gsLabel[1].text = temp[1].ToString();
    }

    /// <summary>
    /// Pays the killer bgValue plus tgValue[1] for each rounded tgValue[0] period of match time,
    /// using the same arithmetic as the experience reward. It raises the gold total, the award
    /// count and gData, then tells other clients.
    /// </summary>
    void gFunc(p_ctr p_ctrTemp)
    {
        float wValue = mg_b.GetInst.d_float(bgValue);

        string stopTime = ((PhotonNetwork.time - mg_g.GetInst.stTemp) / (mg_b.GetInst.d_double(tgValue[0]))).ToString("#0");
        float pxValue = mg_b.GetInst.d_float(tgValue[1]) * Convert.ToSingle(stopTime);

        // This tValue_0 is a local variable that hides the damage field; the field is left
        // unchanged.
        float tValue_0 = mg_b.GetInst.d_float(p_ctrTemp.p_sta.ogStore) + wValue + pxValue;
        p_ctrTemp.p_sta.ogStore = mg_b.GetInst.e(tValue_0);
        p_ctrTemp.p_sta.cStore = mg_b.GetInst.e(mg_b.GetInst.d_float(p_ctrTemp.p_sta.cStore) + 1);

        p_ctrTemp.p_sta.gData += (wValue + pxValue);

        p_ctrTemp.p_sta.photonView.RPC("Sendog", PhotonTargets.Others, new object[] { p_ctrTemp.view.viewID, p_ctrTemp.p_sta.ogStore, p_ctrTemp.p_sta.cStore, (wValue + pxValue) });
        // Shows the award as "+N" gold 0.6 units above this unit's number anchor, then plays clip
        // 12.
        mg_g.GetInst.createValueView("+" + (wValue + pxValue).ToString("#0") + "g", setValuePosition() + new Vector3(0f, 0.6f, 0f), Color.yellow, 22);

        mg_g.GetInst.cpAudioPlay(p_ctr, 12);
        mg_g.GetInst.cur_g();
        mg_g.GetInst.pLabel[3].text = mg_b.GetInst.d_str(p_ctrTemp.p_sta.cStore);
    }

    /// <summary>
    /// Replaces gold and award count with the sender's values; gData is plain, so it receives only
    /// the increment.
    /// </summary>
    [PunRPC]
    void Sendog(int value, string value2, string value3, float value4 = 0f)
    {
        ogStore = value2;
        cStore = value3;
        gData += value4;
    }

    [PunRPC]
    void Sendug(int value, string value2)
    {
        ugStore = value2;
    }

    /// <summary>
    /// Raises the local en[0] class's stack, kept as code 2 in statInfo[4]. temp ends as the last
    /// live code-2 value. Below the cap value2[0], it adds value1[0] for a Cp kill or value0[0] for
    /// a Mo kill. For example, a stack of 6 with step 2 and cap 10 sends 8; a stack at 10 sends
    /// nothing, while 9 sends 11.
    /// </summary>
    public void s_1_stack(objectType type)
    {
        int code_0 = 2;
        float tValue_0 = 0f;
        float temp = 0f;
        for (int i = 4, p = 0; p < p_ctr.p_sta.statInfo[i].incCode.Count; p++)
        {
            if (p_ctr.p_sta.statInfo[i].incCode[p] == code_0 && PhotonNetwork.time < p_ctr.p_sta.statInfo[i].incTime[p])
            {
                temp = mg_b.GetInst.d_float(p_ctr.p_sta.statInfo[i].incValue[p]);
            }
        }
        if (temp < mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[2].value2[0]))
        {
            if (type == objectType.Cp)
            {
                tValue_0 = temp + mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[2].value1[0]);
                photonView.RPC("Sends_1_stack", PhotonTargets.All, new object[] { code_0, tValue_0 });
            }
            else if (type == objectType.Mo)
            {
                tValue_0 = temp + mg_b.GetInst.d_float(mg_ps.GetInst.ps[0].sList[2].value0[0]);
                photonView.RPC("Sends_1_stack", PhotonTargets.All, new object[] { code_0, tValue_0 });
            }
        }
    }


    /// <summary>
    /// Writes the stack value into both stat 4 and stat 5. A live entry with the code is
    /// overwritten and made permanent; otherwise a new permanent entry is appended. Expired entries
    /// with the same code are not reused, so appends pile up after them.
    /// </summary>
    [PunRPC]
    void Sends_1_stack(int value, float value3)
    {
        int index_s = 4;
        bool reset = false;
        for (int p = 0; p < p_ctr.p_sta.statInfo[index_s].incCode.Count; p++)
        {
            if (p_ctr.p_sta.statInfo[index_s].incCode[p] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[index_s].incTime[p])
            {
                reset = true;
                p_ctr.p_sta.statInfo[index_s].incValue[p] = mg_b.GetInst.e(value3);
                p_ctr.p_sta.statInfo[index_s].incTime[p] = double.PositiveInfinity;
                p_ctr.p_sta.cur_stat(4);
            }
        }
        if (!reset)
        {
            p_ctr.p_sta.statInfo[index_s].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[index_s].incCode.Add(value);
            p_ctr.p_sta.statInfo[index_s].incTime.Add(double.PositiveInfinity);
            p_ctr.p_sta.cur_stat(4);
        }

        index_s = 5;
        reset = false;
        for (int p = 0; p < p_ctr.p_sta.statInfo[index_s].incCode.Count; p++)
        {
            if (p_ctr.p_sta.statInfo[index_s].incCode[p] == value && PhotonNetwork.time < p_ctr.p_sta.statInfo[index_s].incTime[p])
            {
                reset = true;
                p_ctr.p_sta.statInfo[index_s].incValue[p] = mg_b.GetInst.e(value3);
                p_ctr.p_sta.statInfo[index_s].incTime[p] = double.PositiveInfinity;
                p_ctr.p_sta.cur_stat(5);
            }
        }
        if (!reset)
        {
            p_ctr.p_sta.statInfo[index_s].incValue.Add(mg_b.GetInst.e(value3));
            p_ctr.p_sta.statInfo[index_s].incCode.Add(value);
            p_ctr.p_sta.statInfo[index_s].incTime.Add(double.PositiveInfinity);
            p_ctr.p_sta.cur_stat(5);
        }
    }

    /// <summary>
    /// Deactivates the whole object after the given delay.
    /// </summary>
    IEnumerator hideFunc(float time)
    {
        yield return new WaitForSeconds(time);
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Broadcasts the respawn, so every client restores the unit at the same point.
    /// </summary>
    public void setRe()
    {
        photonView.RPC("SendRe", PhotonTargets.All);
    }

    /// <summary>
    /// Restores a dead unit: zeroes both damage totals, moves it home, re-enables movement,
    /// collision and visuals, and returns it to idle. The agent is switched off while the transform
    /// is moved to initPos and switched back on afterwards.
    /// </summary>
    [PunRPC]
    void SendRe()
    {
        tValue_0 = 0f;
        tValue_0_r = 0f;
        setHPbar();
        p_ctr.Navi.enabled = false;
        p_ctr.tf.position = p_ctr.initPos;
        p_ctr.Navi.enabled = true;
        p_ctr.uObjsw = true;
        p_ctr.collTemp.enabled = true;
        p_ctr.shadowObj.SetActive(true);
        StartCoroutine(p_ctr.barFunc());
        if (p_ctr.mg_bar != null)
        {
            p_ctr.mg_bar.bodySprite.alpha = 1;
        }

        p_ctr.target = null;
        p_ctr.moving = false;
        p_ctr.animLock = false;

        p_ctr.anim.SetInteger("state", 0);
        p_ctr.anim.Play("idle");

        // Drops every decrease entry of stat 9, expired or not, before recomputing it.
        for (int i = statInfo[9].decCode.Count - 1; i >= 0; i--)
        {
            statInfo[9].decCode.RemoveAt(i);
            statInfo[9].decValue.RemoveAt(i);
            statInfo[9].decTime.RemoveAt(i);
        }
        cur_stat(9);

        // On the owning client, the camera's death overlay and its two labels are turned off.
        if (p_ctr.objectType == objectType.Cp)
        {
            if (mg_g.GetInst.p_ctr != null)
            {
                if (p_ctr == mg_g.GetInst.p_ctr)
                {
                    cmr_ctr.GetInst.dEffect.enabled = false;
                    cmr_ctr.GetInst.dLabel[0].enabled = false;
                    cmr_ctr.GetInst.dLabel[1].enabled = false;
                }
            }
        }
    }

    /// <summary>
    /// Coroutine that animates one cooldown button every 0.025 s until its end time passes. The
    /// fill works out to remaining / cTime: with cTime 10 and 4 s left, the bar shows 0.4. Because
    /// btnTime is re-read each tick, reductions from cp_k_a_Func shorten the display at once.
    /// </summary>
    public IEnumerator coolView(int index, float cTime)
    {
        mg_key.GetInst.barList[index].bar.value = 1f;
        mg_key.GetInst.barList[index].skillSprite.color = Color.gray;

        if (mg_key.GetInst.barList[index].barTimeLabel != null)
        {
            mg_key.GetInst.barList[index].barTimeLabel.enabled = true;
        }

        while (mg_key.GetInst.barList[index].bar.value > 0f)
        {
            yield return new WaitForSeconds(0.025f);
            mg_key.GetInst.barList[index].bar.value = 1f - Convert.ToSingle((cTime - (p_ctr.p_sta.btnTime[index] - PhotonNetwork.time)) / cTime);
            if (mg_key.GetInst.barList[index].barTimeLabel != null)
            {
                mg_key.GetInst.barList[index].barTimeLabel.text = (p_ctr.p_sta.btnTime[index] - PhotonNetwork.time).ToString("#0");
            }
        }
        mg_key.GetInst.barList[index].skillSprite.color = Color.white;

        if (mg_key.GetInst.barList[index].barTimeLabel != null)
        {
            mg_key.GetInst.barList[index].barTimeLabel.enabled = false;
        }
    }

    /// <summary>
    /// Level from this unit's experience against the local player's thresholds; it returns 1 when
    /// there is no local player. With thresholds [0, 100, 250], 50 gives 1, 120 gives 2 and 300
    /// gives 3.
    /// </summary>
    public int cLvFunc()
    {
        if (mg_g.GetInst.p_ctr == null)
            return 1;

        float setValue = mg_b.GetInst.d_float(xStore);
        int curLv = 0;
        for (int i = 0; i < mg_g.GetInst.p_ctr.p_sta.lList.GetLength(0) - 1; i++)
        {
            if (setValue >= mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.lList[i]) && setValue < mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.lList[i + 1]))
            {
                curLv = i + 1;
                i = mg_g.GetInst.p_ctr.p_sta.lList.GetLength(0) - 1;
            }
        }

        if (curLv == 0)
        {
            curLv = mg_g.GetInst.p_ctr.p_sta.lList.GetLength(0);
        }

        return curLv;
    }

    /// <summary>
    /// Progress within the current band: 120 between 100 and 250 gives 20 / 150, about 0.133. At or
    /// above the last threshold, no band matches and the result is 0.
    /// </summary>
    public float expBarFunc()
    {
        float setValue = mg_b.GetInst.d_float(xStore);
        float curLv = 0f;
        for (int i = 0; i < mg_g.GetInst.p_ctr.p_sta.lList.GetLength(0) - 1; i++)
        {
            if (setValue >= mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.lList[i]) && setValue < mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.lList[i + 1]))
            {
                curLv = (setValue - mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.lList[i])) / (mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.lList[i + 1]) - mg_b.GetInst.d_float(mg_g.GetInst.p_ctr.p_sta.lList[i]));
                i = mg_g.GetInst.p_ctr.p_sta.lList.GetLength(0) - 1;
            }
        }

        if (curLv == 0)
        {
            curLv = 0f;
        }

        return curLv;
    }

    /// <summary>
    /// Recomputes every stat index; unsupported indexes return at once inside cur_stat.
    /// </summary>
    [PunRPC]
    void Sendlu(PhotonMessageInfo info)
    {
        for (int i = 0; i < statInfo.GetLength(0); i++)
        {
            cur_stat(i);
        }
    }

    /// <summary>
    /// Heals by raising the restored total, shows a green number, and credits the amount to
    /// pData[1] of the player whose objectName equals the sender's name.
    /// </summary>
    [PunRPC]
    void Sendpu(float value, PhotonMessageInfo info)
    {
        tValue_0_r = tValue_0_r + value;
        mg_g.GetInst.createValueView(value.ToString(), setValuePosition(), Color.green, 18);
        setHPbar();

        for (int j = 0; j < mg_g.GetInst.playerList.Count; j++)
        {
            if (mg_g.GetInst.playerList[j] != null)
            {
                if (mg_g.GetInst.playerList[j].objectName.Equals(info.sender.name))
                {
                    mg_g.GetInst.playerList[j].p_sta.pData[1] += value;
                }
            }
        }
    }

    /// <summary>
    /// Clears both damage totals and redraws, restoring full HP. The master sends this when a mob
    /// is hit away from its spawn point.
    /// </summary>
    [PunRPC]
    void Sendreset()
    {
        p_ctr.p_sta.tValue_0 = 0f;
        p_ctr.p_sta.tValue_0_r = 0f;
        p_ctr.p_sta.setHPbar();
    }

    /// <summary>
    /// Equips an item: it finds the stInfoList entry whose code matches the encoded value and
    /// builds the stat indexes and amounts from it. Each amount is added as a permanent increase
    /// tagged with the numeric value plus iuCode. value must parse as an integer for
    /// Convert.ToInt32. If several entries match, the last one wins.
    /// </summary>
    [PunRPC]
    void Sendib(int index, string value)
    {
        int code_0 = 0;
        int[] sIndex = null;
        int[] sValue = null;

        for (int i = 0; i < mg_st.GetInst.stInfoList.GetLength(0); i++)
        {
            if (mg_st.GetInst.stInfoList[i].code.Equals(mg_b.GetInst.e(value)))
            {
                code_0 = Convert.ToInt32(value) + mg_b.GetInst.d_int(mg_st.GetInst.iuCode);
                sIndex = new int[mg_st.GetInst.stInfoList[i].sIndex.GetLength(0)];
                sValue = new int[mg_st.GetInst.stInfoList[i].sValue.GetLength(0)];

                for (int j = 0; j < mg_st.GetInst.stInfoList[i].sIndex.GetLength(0); j++)
                {
                    sIndex[j] = mg_b.GetInst.d_int(mg_st.GetInst.stInfoList[i].sIndex[j]);
                    sValue[j] = mg_b.GetInst.d_int(mg_st.GetInst.stInfoList[i].sValue[j]);
                }
            }
        }
        for (int k = 0; k < sIndex.GetLength(0); k++)
        {
            p_ctr.p_sta.statInfo[sIndex[k]].incValue.Add(mg_b.GetInst.e(sValue[k]));
            p_ctr.p_sta.statInfo[sIndex[k]].incCode.Add(code_0);
            p_ctr.p_sta.statInfo[sIndex[k]].incTime.Add(double.PositiveInfinity);
            p_ctr.p_sta.cur_stat(sIndex[k]);
        }

        // The slot records the item code with a count of 1.
        ivList[index].code = mg_b.GetInst.e(value);
        ivList[index].count = mg_b.GetInst.e(1);
    }

    /// <summary>
    /// Unequips: for each stat, only the first increase tagged with the item's code is removed, so
    /// an item added twice needs two calls. The string comparison of the two codes matches plain
    /// integer equality.
    /// </summary>
    [PunRPC]
    void Sendis(int index, string value)
    {
        int code_0 = Convert.ToInt32(value) + mg_b.GetInst.d_int(mg_st.GetInst.iuCode);
        for (int i = 0; i < statInfo.GetLength(0); i++)
        {
            bool stCheck = false;
            for (int j = 0; j < statInfo[i].incCode.Count; j++)
            {
                if (!stCheck)
                {
                    if (statInfo[i].incCode[j].ToString().Equals(code_0.ToString()))
                    {
                        stCheck = true;
                        statInfo[i].incCode.RemoveAt(j);
                        statInfo[i].incValue.RemoveAt(j);
                        statInfo[i].incTime.RemoveAt(j);
                        cur_stat(i);
                    }
                }
            }
        }
        ivList[index].code = string.Empty;
        ivList[index].count = string.Empty;
    }

    /// <summary>
    /// Same healing path as Sendpu without the floating number.
    /// </summary>
    [PunRPC]
    void Sendha(float value, PhotonMessageInfo info)
    {
        tValue_0_r = tValue_0_r + value;
        setHPbar();

        for (int j = 0; j < mg_g.GetInst.playerList.Count; j++)
        {
            if (mg_g.GetInst.playerList[j] != null)
            {
                if (mg_g.GetInst.playerList[j].objectName.Equals(info.sender.name))
                {
                    mg_g.GetInst.playerList[j].p_sta.pData[1] += value;
                }
            }
        }
    }

    /// <summary>
    /// Recomputes one stat as base plus live modifiers plus growth, updates the local labels and
    /// returns the result. Only the listed indexes are handled; any other index returns 0 without
    /// touching the UI. Growth is statInfo_pl times (level - 1) for Cp units, or statInfo_t times
    /// elapsed periods for Mo units, and it is skipped when the entry equals the literal "MA==".
    /// </summary>
    public float cur_stat(int value)
    {
        int index_1 = value;
        if (!(value == 0 || value == 1 || value == 2 || value == 3 || value == 4 || value == 5 || value == 6
    || value == 7 || value == 8 || value == 9 || value == 10 || value == 11 || value == 12 || value == 14
    || value == 15 || value == 17 || value == 18 || value == 19 || value == 21))
            return 0f;

        float code_1 = 0f;
        float tValue_0 = 0f;
        float code_0 = 0f;
        string stValue = "0";
        code_1 = mg_b.GetInst.d_float(statInfo[index_1].b);
        float dNum = 0f;

        if (p_ctr.objectType == objectType.Cp)
        {
            if (!statInfo_pl[value].Equals("MA=="))
            {
                dNum = mg_b.GetInst.d_float(statInfo_pl[value]) * (cLvFunc() - 1);
            }
        }
        else if (p_ctr.objectType == objectType.Mo)
        {
            if (!statInfo_t[value].Equals("MA=="))
            {
                dNum = mg_b.GetInst.d_float(statInfo_t[value]) * Convert.ToSingle((PhotonNetwork.time - mg_g.GetInst.stTemp) / mg_b.GetInst.d_double(gapList[2]));
            }
        }

        bool ckLocal = false;
        if (mg_g.GetInst.p_ctr != null)
        {
            if (mg_g.GetInst.p_ctr == p_ctr)
            {
                ckLocal = true;
            }
        }

        bool downCheck = false;
        double time_0 = PhotonNetwork.time;
        // Flat modifiers. Stats 6, 18 and 19 are capped at 100 and stat 7 at 40.
        if (value == 2 || value == 3 || value == 4 || value == 5 || value == 6 || value == 7 || value == 10 || value == 11 || value == 18 || value == 19 || value == 14 || value == 15 || value == 21 || value == 12)
        {
            for (int i = 0; i < statInfo[index_1].incValue.Count; i++)
            {
                if (time_0 < statInfo[index_1].incTime[i])
                {
                    code_0 = code_0 + mg_b.GetInst.d_float(statInfo[index_1].incValue[i]);
                }
            }
            for (int k = 0; k < statInfo[index_1].decValue.Count; k++)
            {
                if (time_0 < statInfo[index_1].decTime[k])
                {
                    code_0 = code_0 - mg_b.GetInst.d_float(statInfo[index_1].decValue[k]);
                    downCheck = true;
                }
            }

            tValue_0 = code_1 + code_0 + dNum;
            if (value == 18 || value == 19 || value == 6)
            {
                if (tValue_0 > 100f)
                {
                    tValue_0 = 100f;
                }
            }
            else if (value == 7)
            {
                if (tValue_0 > 40f)
                {
                    tValue_0 = 40f;
                }
            }

            if (ckLocal)
            {
                stValue = Mathf.Round(tValue_0).ToString();
            }
        }
        else if (value == 8)
        {
            for (int i = 0; i < statInfo[index_1].incValue.Count; i++)
            {
                if (time_0 < statInfo[index_1].incTime[i])
                {
                    code_0 = code_0 + code_1 * mg_b.GetInst.d_float(statInfo[index_1].incValue[i]) * 0.01f;
                }
            }
            for (int k = 0; k < statInfo[index_1].decValue.Count; k++)
            {
                if (time_0 < statInfo[index_1].decTime[k])
                {
                    code_0 = code_0 - code_1 * mg_b.GetInst.d_float(statInfo[index_1].decValue[k]) * 0.01f;
                    downCheck = true;
                }
            }

            tValue_0 = code_1 + code_0 + dNum;
            if (tValue_0 > 2)
            {
                tValue_0 = 2;
            }

            if (ckLocal)
            {
                stValue = tValue_0.ToString("F2");
            }
        }
        else if (value == 9)
        {
            float tValue_1 = 0f;

            for (int i = 0; i < statInfo[index_1].incValue.Count; i++)
            {
                if (time_0 < statInfo[index_1].incTime[i])
                {
                    code_0 = code_0 + code_1 * mg_b.GetInst.d_float(statInfo[index_1].incValue[i]) * 0.01f;
                    tValue_1 = tValue_1 + mg_b.GetInst.d_float(statInfo[index_1].incValue[i]);
                }
            }
            for (int k = 0; k < statInfo[index_1].decValue.Count; k++)
            {
                if (time_0 < statInfo[index_1].decTime[k])
                {
                    code_0 = code_0 - code_1 * mg_b.GetInst.d_float(statInfo[index_1].decValue[k]) * 0.01f;
                    downCheck = true;
                    tValue_1 = tValue_1 - mg_b.GetInst.d_float(statInfo[index_1].decValue[k]);
                }
            }

            tValue_0 = (code_1 + code_0 + dNum) * 0.01f;
            if (ckLocal)
            {
                stValue = Mathf.Round(code_1 + code_0 + dNum).ToString();
            }

            p_ctr.Navi.speed = tValue_0;
            if (p_ctr.objectType == objectType.Cp)
            {
                p_ctr.anim.SetFloat("rSpeed", 1.0f + (tValue_1 * 0.01f));
            }
        }
        else if (value == 0 || value == 1 || value == 17)
        {
            for (int i = 0; i < statInfo[index_1].incValue.Count; i++)
            {
                if (time_0 < statInfo[index_1].incTime[i])
                {
                    code_0 = code_0 + mg_b.GetInst.d_float(statInfo[index_1].incValue[i]);
                }
            }
            for (int k = 0; k < statInfo[index_1].decValue.Count; k++)
            {
                if (time_0 < statInfo[index_1].decTime[k])
                {
                    code_0 = code_0 - mg_b.GetInst.d_float(statInfo[index_1].decValue[k]);
                    downCheck = true;
                }
            }

            tValue_0 = code_1 + code_0 + dNum;
            if (ckLocal)
            {
                stValue = Mathf.Round(tValue_0).ToString();
            }
        }

        if (ckLocal)
        {
            if (mg_g.GetInst.staLabel.GetLength(0) > index_1)
            {
                mg_g.GetInst.staLabel[index_1].text = stValue;
                // A label turns red when any decrease is live, grey when there are no modifiers,
                // and yellowish when there is a net bonus.
                if (downCheck)
                {
                    mg_g.GetInst.staLabel[index_1].color = Color.red;
                }
                else
                {
                    if (code_0 == 0)
                    {
                        mg_g.GetInst.staLabel[index_1].color = new Color(0.8f, 0.8f, 0.8f, 1f);
                    }
                    else
                    {
                        mg_g.GetInst.staLabel[index_1].color = new Color(0.8f, 0.8f, 0.53f, 1f);
                    }
                }
            }

            // The field this.tValue_0 is the damage total, while tValue_0 here is the local
            // maximum. Max 500 with 200 damage and 50 healed shows 350 and a fill of 0.7, capped
            // at the maximum.
            if (value == 0)
            {
                float dmValue = tValue_0 - this.tValue_0 + tValue_0_r;
                if (dmValue > tValue_0)
                {
                    dmValue = tValue_0;
                }

                mg_g.GetInst.pBar[0].value = dmValue / tValue_0;
                mg_g.GetInst.pvLabel[0].text = dmValue.ToString("#0");
            }
            else if (value == 1)
            {
                float dmValue = tValue_0 - umValue;
                if (dmValue > tValue_0)
                {
                    dmValue = tValue_0;
                }
                else if (dmValue < 0)
                {
                    dmValue = 0;
                }

                mg_g.GetInst.pBar[1].value = dmValue / tValue_0;
                mg_g.GetInst.pvLabel[1].text = dmValue.ToString("#0");
            }
        }

        return tValue_0;
    }

    /// <summary>
    /// Sums every increase amount for one stat, including expired ones, and ignores decreases.
    /// </summary>
    public float cur_stat_add(int index)
    {
        float re = 0;
        for (int i = 0; i < p_ctr.p_sta.statInfo[index].incValue.Count; i++)
        {
            re += mg_b.GetInst.d_float(p_ctr.p_sta.statInfo[index].incValue[i]);
        }

        return re;
    }



    /// <summary>
    /// On a kill or assist, the en[11] class with spValue[3] at level 1 or higher moves each button
    /// 1 to 3 cooldown forward by 70% of that skill's cValue at its level. A 10 s cValue ends the
    /// cooldown 7 s sooner. It also extends p_11's duTime by 7.
    /// </summary>
    void cp_k_a_Func()
    {
        if (mg_g.GetInst.p_ctr.objectIndex.Equals(mg_b.GetInst.en[11]))
        {
            int ci = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.spValue[3]) - 1;
            if (ci >= 0)
            {
                ci = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.spValue[0]) - 1;
                if (ci >= 0)
                {
                    float delayTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[1].cValue[ci]);
                    mg_g.GetInst.p_ctr.p_sta.btnTime[1] -= delayTimeTemp * 0.7f;
                }

                ci = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.spValue[1]) - 1;
                if (ci >= 0)
                {
                    float delayTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[2].cValue[ci]);
                    mg_g.GetInst.p_ctr.p_sta.btnTime[2] -= delayTimeTemp * 0.7f;
                }
                ci = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.spValue[2]) - 1;
                if (ci >= 0)
                {
                    float delayTimeTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[11].sList[3].cValue[ci]);
                    mg_g.GetInst.p_ctr.p_sta.btnTime[3] -= delayTimeTemp * 0.7f;
                }

                mg_g.GetInst.p_ctr.GetComponent<p_11>().duTime += 7d;
            }
        }
    }

    /// <summary>
    /// Adds to mana spent; negative amounts give mana back. Spending 30 with 50 already used and a
    /// maximum of 200 leaves 120, so bar[1] is 0.6. Overspending clamps the spent total to the
    /// maximum, leaving the bar empty. Only the ratio is sent to other clients.
    /// </summary>
    public void use_mana(float value)
    {
        if (value == 0)
        {
            return;
        }

        umValue = umValue + value;

        float grVolume = cur_stat(1);

        float mrevolume;
        mrevolume = grVolume - umValue;
        if (mrevolume < 0)
        {
            umValue = grVolume;
            mrevolume = 0;
        }

        float dv = 0;
        if (mrevolume > 0)
        {
            dv = mrevolume / grVolume;
        }

        p_ctr.mg_bar.bar[1].value = dv;
        photonView.RPC("Sendmana", PhotonTargets.Others, new object[] { dv });
    }

    /// <summary>
    /// Other clients copy only the bar ratio; their umValue is not changed.
    /// </summary>
    [PunRPC]
    void Sendmana(float value)
    {
        p_ctr.mg_bar.bar[1].value = value;
    }
}
