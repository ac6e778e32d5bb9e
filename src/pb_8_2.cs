/*
 * Drops a meteor toward the tf point and, on impact, deals area damage twice: first right away
 * with an effect on Cp targets, then 1.9 seconds later with an effect on every target. Update
 * drives the fall, and hitFunc does the first hit and starts DelayhitFunc. Only the client where
 * owner.control is true computes damage, while the sounds play on every client. Both hits use the
 * same skill-level lookup, target search and damage formula.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class pb_8_2 : MonoBehaviour
{
    // 유성우
    public int UID;
    public Transform tf;
    public Transform[] obj;
    public p_ctr owner;
    public p_8 owner_p_8;
    public AudioSource[] audioTemp;
    public AudioClip[] clipTemp;

    void OnEnable()
    {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 4.0f, 55));
    }
    /// <summary>
    /// Clears the owner links and hides both pieces, so a pooled reuse starts with the meteor
    /// falling again.
    /// </summary>
    void OnDisable()
    {
        UID = 0;
        owner = null;
        owner_p_8 = null;
        obj[0].gameObject.SetActive(false);
        obj[1].gameObject.SetActive(false);
    }

    void Update()
    {
        // obj[1] doubles as the impact flag: once it is switched on the fall stops, so the impact
        // block runs once per activation.
        if(!obj[1].gameObject.GetActive())
        {
            obj[0].LookAt(tf.position);
            // After LookAt, local forward points at tf, so the meteor closes in at 60 units per
            // second. Impact is judged by world height reaching 0, not by reaching tf.
            obj[0].Translate(Vector3.forward * 60 * Time.deltaTime);
            if(obj[0].position.y <= 0) 
            {
                audioTemp[0].clip = clipTemp[0];
                audioTemp[0].Play();

                audioTemp[1].Play();

                obj[1].gameObject.SetActive(true);
                hitFunc();
            }
        }
    }

    void hitFunc()
    {
        if(owner.control)
        {
            // The level from spValue[2] becomes a zero-based index into the value tables. Level 0
            // gives -1 and skips damage, though DelayhitFunc still starts.
            int slTemp = mg_b.GetInst.d_int(owner.p_sta.spValue[2])-1;
            if(slTemp >= 0)
            {
                float sttTemp = owner.p_sta.cur_stat(3);
                float value1Temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[3].value1[slTemp]);
                float value2Temp = sttTemp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[3].value2[slTemp]);
                float armorTemp = owner.p_sta.cur_stat(11);
                List<p_ctr> p_ctrTemp = new List<p_ctr>();

                for(int i=0;i<mg_g.GetInst.pList.Count;i++)
                {
                    if(mg_g.GetInst.pList[i] != null)
                    {
                        if(mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if(mg_g.GetInst.pList[i].uObjsw && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != owner.team)
                            {
                                // Range is measured on the XZ plane only, so height differences
                                // never keep a target outside the 2.25 radius.
                                float targetDis = Vector3.Distance(new Vector3(tf.position.x,0,tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z));
                                if(targetDis <= 2.25f)
                                {
                                    p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                }
                            }
                        }
                    }
                }

                for(int i=0;i<p_ctrTemp.Count;i++)
                {
                    float targetArmor = p_ctrTemp[i].p_sta.cur_stat(5);
                    float targetCorrection = p_ctrTemp[i].p_sta.cur_stat(19);
                    
                    // Example: value1 50 plus stat 100 times value2 0.5 gives 100. Target armor 30
                    // against owner stat 10 gives 100/120, and correction 20 keeps 80%, so the
                    // damage is about 66.7.
                    float result = (value1Temp + value2Temp) * (100/(targetArmor - armorTemp + 100)) * ((100-targetCorrection) * 0.01f);
                    p_ctrTemp[i].p_sta.func_Hit(result, owner.view.viewID, -1, reason_type.na, true, 1);

                    // Only Cp targets get the effect below; Mo targets take damage alone.
                    if(p_ctrTemp[i].objectType == objectType.Cp)
                    {
                        float[] numsTemp = new float[1] {2}; // 행동불가 2초
                        p_ctrTemp[i].p_cc.ccFunc(4, numsTemp, p_ctrTemp[i], owner);
                    }
                }
            }
        }
        
        // This starts on every client, outside the control check, so the delayed sound plays
        // everywhere. Unity stops the coroutine if this object is deactivated before it finishes.
        StartCoroutine(DelayhitFunc());
    }

    IEnumerator DelayhitFunc()
    {
        yield return new WaitForSeconds(1.9f);
        audioTemp[0].clip = clipTemp[1];
        audioTemp[0].Play();

        if(owner.control)
        {
            int slTemp = mg_b.GetInst.d_int(owner.p_sta.spValue[2])-1;
            if(slTemp >= 0)
            {
                float sttTemp = owner.p_sta.cur_stat(3);
                float value1Temp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[3].value1[slTemp]);
                float value2Temp = sttTemp * mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[3].value2[slTemp]);
                float armorTemp = owner.p_sta.cur_stat(11);
                // value3 at the same level index becomes the first number passed to the effect
                // below.
                float mrtTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[8].sList[3].value3[slTemp]);
                List<p_ctr> p_ctrTemp = new List<p_ctr>();
                
                // Targets are gathered again, so the second hit catches whoever is in range 1.9
                // seconds after impact.
                for(int i=0;i<mg_g.GetInst.pList.Count;i++)
                {
                    if(mg_g.GetInst.pList[i] != null)
                    {
                        if(mg_g.GetInst.pList[i].objectType == objectType.Cp || mg_g.GetInst.pList[i].objectType == objectType.Mo)
                        {
                            if(mg_g.GetInst.pList[i].uObjsw && mg_g.GetInst.pList[i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != owner.team)
                            {
                                float targetDis = Vector3.Distance(new Vector3(tf.position.x,0,tf.position.z), new Vector3(mg_g.GetInst.pList[i].transform.position.x,0,mg_g.GetInst.pList[i].transform.position.z));
                                if(targetDis <= 2.25f)
                                {
                                    p_ctrTemp.Add(mg_g.GetInst.pList[i]);
                                }
                            }
                        }
                    }
                }

                for(int i=0;i<p_ctrTemp.Count;i++)
                {
                    float targetArmor = p_ctrTemp[i].p_sta.cur_stat(5);
                    float targetCorrection = p_ctrTemp[i].p_sta.cur_stat(19);
                    
                    float result = (value1Temp + value2Temp) * (100/(targetArmor - armorTemp + 100)) * ((100-targetCorrection) * 0.01f);
                    p_ctrTemp[i].p_sta.func_Hit(result, owner.view.viewID, -1, reason_type.na, true, 1);

                    float[] numsTemp = new float[2]{mrtTemp,100}; // 이동불가
                    // Unlike the first hit, this effect goes to every target, Mo included.
                    p_ctrTemp[i].p_cc.ccFunc(5, numsTemp, p_ctrTemp[i], owner);
                }
            }
        }
    }
}
