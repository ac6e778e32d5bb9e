/*
 * Spawns a pooled area burst that returns itself to pool 0.7 s after it is enabled. It opens its
 * capsule trigger after 0.1 s, or 0.2 s when asw is set. On the controlling client, it damages
 * each player or minion it touches once, tracking them in targetList. hitFunc scales level-table
 * values by the defense gap and the target's stat, and applies ccFunc when asw is set. OnDisable
 * resets every field so the pooled instance can be reused, so owner and the flags must be set
 * again before each activation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class pb_15_0 : MonoBehaviour {
    //양자 갈라짐, 910 : Repel Particle : 데미지 타입: 중력
    public int UID;// : _instance.cs 의 Update
    public int objectIndex;
    public Transform tf;
    public teamType team;
    public p_ctr owner;
    public p_15 owner_p_15;
	public bool hsw;
	public bool asw;
    public CapsuleCollider collTemp;
    /// <summary>
    /// Targets already hit during this activation. It is cleared on disable so that a reused
    /// instance can hit them again.
    /// </summary>
    private List<p_ctr> targetList = new List<p_ctr>();

    void OnTriggerEnter(Collider coll)
    {
        if (!owner.control || team==teamType.None)
        {
            return;
        }
        if (coll.CompareTag("player") || coll.CompareTag("minion"))
        {
            p_ctr tempTarget = coll.transform.GetComponent<p_ctr>();
            bool hitSw = false;
            for(int i=0; i<targetList.Count; i++)
            {
                if (targetList[i] == tempTarget)
                {
                    hitSw = true;
                }
            }
            // Tw and Nx object types are skipped entirely and never recorded.
            if (hitSw == false && tempTarget.objectType != objectType.Tw && tempTarget.objectType != objectType.Nx)
            {
                targetList.Add(tempTarget);
                hitFunc(tempTarget);
            }            
        }
    }

    void OnEnable()
    {
        StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0.7f, objectIndex));
        StartCoroutine(openColl());
    }

    private IEnumerator openColl()
    {
        // asw is read as soon as OnEnable starts this coroutine, so it must be set before
        // activation to get the longer delay.
        if (asw == false)
        {
            yield return new WaitForSeconds(0.1f);
        }
        else
        {
            yield return new WaitForSeconds(0.2f);
        }
        collTemp.enabled = true;
    }

    void OnDisable()
    {
        UID = 0;
        owner = null;
        owner_p_15 = null;
        hsw = false;
        asw = false;
        targetList.Clear();
        collTemp.enabled = false;
    }

    void hitFunc(p_ctr target)
    {
        if (team != teamType.None && team != target.team)
        {
			float aMag = owner.p_sta.cur_stat(2);			//14:적힘

			float myRes = owner.p_sta.cur_stat(10);		  	//20:관통력
			float targetRes = target.p_sta.cur_stat(4);   	//16:방어력
			float targetTension = target.p_sta.cur_stat(18); //38:텐션

			float scb = 0;
			float adb = 0;

            // A result below zero leaves scb and adb at 0, so func_Hit still runs but deals zero
            // damage.
            int level = mg_b.GetInst.d_int(owner.p_sta.spValue[0])-1;	//xml 테이블 레벨
            if (level >= 0)
            {
                scb = mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[1].value0[level]);				//xml 테이블 값
                adb = aMag * mg_b.GetInst.d_float(mg_ps.GetInst.ps[15].sList[1].value1[level]);
            }

			// Example: scb 10, adb 20, targetRes 50, myRes 0 and tension 20 give 30 * (100/150) *
			// 0.8 = 16.
			float atcDamage = (scb + adb) * (100f/(targetRes-myRes+100f)) * ((100f-targetTension)*0.01f);//최종 데미지
			int objNum = -1;
			// Only the first target of this activation gets objNum 203 or 205, chosen by
			// objectIndex. Later targets, and any other index, pass -1.
			if (hsw == false){
				hsw = true;
				if (objectIndex == 88){
					objNum = 203;
				}else if (objectIndex == 89){
					objNum = 205;
				}
			}
			target.p_sta.func_Hit(atcDamage, owner.view.viewID, objNum, reason_type.na, true, 1f);
			//불꽃,냉기
			if (asw == true){
				float scc = 1;
                float[] tempSt = { scc, 10f * scc };
                target.p_cc.ccFunc(1, tempSt, target, owner);
			}
		}
    }

}
