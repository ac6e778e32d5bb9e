/*
 * Moves a pooled skill orb along an upward arc each frame and arms its trigger collider after a
 * delay. On the controlling client it resolves the first enemy contact. A hit gathers nearby
 * opposing Cp and Mo objects and computes damage from owner and target stats. A quarter of that
 * damage goes into the owner's p_7 hit_ingList with a 4.4-second expiry, and ccFunc is applied to
 * each target. destroyObj returns the orb to its pool, spawns the hit item and notifies other
 * clients by RPC, and OnDisable clears state so the pooled object can be reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class pb_7_3 : MonoBehaviour
{
    public int UID;
    public Transform tf;

    public teamType team;

    public p_ctr owner;
    public p_7 owner_p_7;

    private bool removesw;

    /// <summary>
    /// Set on the first qualifying hit so later trigger contacts in the same life are ignored;
    /// OnDisable clears it.
    /// </summary>
    private bool collsw;
    public CapsuleCollider collTemp;
    public Transform[] objList;

    public Transform desObj;
    public Vector3 sunrise;
    public Vector3 sunset;

    public float startTime;
    /// <summary>
    /// Seconds for the arc fraction to go from 0 to 1; Vector3.Slerp clamps beyond that, so the
    /// orbs then rest at sunset.
    /// </summary>
    public float journeyTime = 1.0f;
    // 지름 0.5
    public float centerValue = 0.5f;
    // 타원높이
    public float hValue = 1.0f;

    void OnTriggerEnter(Collider coll)
    {
        // Only the controlling client resolves hits; the Sends_3_off RPC in destroyObj reaches the
        // others.
        if (!owner.control) return;

        if (team == teamType.None) return;
        if (collsw == true) return;
        if (coll.CompareTag("player") || coll.CompareTag("minion"))
        {
            p_ctr _p = coll.transform.GetComponent<p_ctr>();

            // Targets on the same team, or with objectType Tw or Nx, never trigger a hit.
            if (_p.team != team && _p.objectType != objectType.Tw && _p.objectType != objectType.Nx)
            {
                collsw = true;

                hitFunc();
                destroyObj();
            }
        }
    }

    void OnEnable()
    {
        StartCoroutine(delay());
    }

    void OnDisable()
    {
        UID = 0;
        owner = null;
        owner_p_7 = null;
        removesw = false;
        collTemp.enabled = false;
        collsw = false;

        // Zeroes and reactivates every orb so a reused instance starts at its origin and visible,
        // even if delay hid the first one.
        for(int a=0;a<objList.GetLength(0);a++)
        {
            objList[a].localPosition = Vector3.zero;
            objList[a].gameObject.SetActive(true);
        }
    }

    void Update()
    {
        // 구슬의 중심
        Vector3 temp = (sunrise + sunset) * centerValue;
        // 타원의 높이
        temp -= new Vector3(0, hValue, 0);

        // Both endpoints are taken relative to a center lowered by hValue below their weighted
        // midpoint, so slerping between them bulges upward. Example: sunrise (0,0,0), sunset
        // (4,0,0) and hValue 1 give center (2,-1,0). At fraction 0.5 the offset is (0,2.24,0),
        // which places the orbs at (2,1.24,0).
        Vector3 riseRelCenter = sunrise - temp;
        Vector3 setRelCenter = sunset - temp;

        // 비율
        float fracComplete = (Time.time - startTime) / journeyTime;
        Vector3 temp2 = Vector3.Slerp(riseRelCenter, setRelCenter, fracComplete);

        for(int a=0;a<objList.GetLength(0);a++)
        {
            objList[a].localPosition = temp2;
            objList[a].localPosition += temp;
        }
    }

    IEnumerator delay()
    {
        yield return new WaitForSeconds(1.0f);

        if(mg_g.GetInst.p_ctr != null)
        {
            if(mg_g.GetInst.p_ctr.team != team)
            {
                // After one second, viewers whose local p_ctr is on another team no longer see the
                // first orb.
                objList[0].gameObject.SetActive(false);
            }
        }

        yield return new WaitForSeconds(0.5f);

        // The collider center is fixed from the first orb's local position at 1.5 seconds, with x
        // and z swapped and the new z negated; Update never moves it afterward.
        collTemp.center = new Vector3(objList[0].transform.localPosition.z, 0, -objList[0].transform.localPosition.x);
        collTemp.enabled = true;

        if (owner.control == true)
        {
            // On the controlling client, an orb that never hits is removed 210 seconds later. If
            // the object is deactivated first, Unity stops this coroutine.
            yield return new WaitForSeconds(210);

            destroyObj();
        }
    }

    public void destroyObj()
    {
        if (owner.control == true)
        {
            StartCoroutine(mg_g.GetInst.poolOff(this.gameObject, 0, 74));

            // Spawns pooled item 75 at the first orb's world position.
            GameObject temp1 = mg_g.GetInst.sObjPool[75].poolTemp.NewItem(mg_g.GetInst.sObjList[75]);
            temp1.transform.position = objList[0].position;
            StartCoroutine(mg_g.GetInst.poolOff(temp1, 1, 75));

            owner.photonView.RPC("Sends_3_off", PhotonTargets.Others, UID);
        }
    }

    void hitFunc()
    {
        // Level is spValue[3] after d_int, minus one; a result below zero skips the whole hit.
        int level = mg_b.GetInst.d_int(owner.p_sta.spValue[3]) - 1;

        if (level >= 0)
        {
            float pS = owner.p_sta.cur_stat(3);
            float value1 = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[4].value2[level]);
            float value2 = pS * mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[4].value3[level]);

            float pPe = owner.p_sta.cur_stat(11);
            float dur = mg_b.GetInst.d_float(mg_ps.GetInst.ps[7].sList[4].value1[level]);




            List<p_ctr> ppList = new List<p_ctr>();

            for (int a = 0; a < mg_g.GetInst.pList.Count; a++)
            {
                if (mg_g.GetInst.pList[a] != null)
                {
                    if (mg_g.GetInst.pList[a].objectType == objectType.Cp || mg_g.GetInst.pList[a].objectType == objectType.Mo)
                    {
                        if (mg_g.GetInst.pList[a].mg_bar.bodySprite.alpha == 1.0f
                            && mg_g.GetInst.pList[a].gameObject.GetActive() == true
                            && mg_g.GetInst.pList[a].team != teamType.None
                            && mg_g.GetInst.pList[a].team != owner.team)
                        {
                            // Height is ignored: only x and z are compared, against a 2-unit
                            // radius.
                            float dis = Vector3.Distance(new Vector3(objList[0].position.x, 0, objList[0].position.z), new Vector3(mg_g.GetInst.pList[a].transform.position.x, 0, mg_g.GetInst.pList[a].transform.position.z));

                            if (dis <= 2)
                            {
                                ppList.Add(mg_g.GetInst.pList[a]);
                            }
                        }
                    }
                }
            }

            for (int a = 0; a < ppList.Count; a++)
            {
                float tpS = ppList[a].p_sta.cur_stat(5);
                float tpR = ppList[a].p_sta.cur_stat(19);

                // Example: value1+value2 = 100, tpS-pPe = 50 and tpR = 20 give 100 × 100/150 × 0.8
                // ≈ 53.3 damage, of which 13.3 is stored below.
                float damage = (value1 + value2) * (100 / ((tpS - pPe) + 100)) * ((100 - tpR) * 0.01f);

                bool tempsw = false;
                int tempnum = 999;
                for (int b = 0; b < owner_p_7.hit_ingList.Count; b++)
                {
                    // If several entries match, tempnum ends on the last one.
                    if (owner_p_7.hit_ingList[b].p_ctr == ppList[a] && owner_p_7.hit_ingList[b].uid == 73)
                    {
                        tempsw = true;
                        tempnum = b;
                    }
                }

                if (tempsw == true)
                {
                    if (tempnum != 999)
                    {
                        // An existing entry is refreshed only when damage is positive; otherwise
                        // its time and value stay unchanged.
                        if (damage > 0)
                        {
                            owner_p_7.hit_ingList[tempnum].time = PhotonNetwork.time + 4.4f;
                            owner_p_7.hit_ingList[tempnum].value = damage * 0.25f;
                        }
                    }
                }
                else
                {
                    p_7.hit_ingClass t_h = new p_7.hit_ingClass();
                    t_h.uid = 73;
                    t_h.p_ctr = ppList[a];
                    t_h.time = PhotonNetwork.time + 4.4f;
                    t_h.value = damage * 0.25f;
                    owner_p_7.hit_ingList.Add(t_h);
                }

                float[] temp = new float[2];
                temp[0] = 4;
                temp[1] = dur;

                // Each target gets ccFunc with 4 and the skill's dur value.
                ppList[a].p_cc.ccFunc(5, temp, ppList[a], owner);
            }
        }
    }
}
