/*
 * Spins a stack marker and damages its target once per second while the stack lasts. setStack sets
 * the visible stack object, stackValue and stackTime, which Update and hitFunc read. hitFunc stops
 * itself and sends Sendps_off to all clients when the target is null or its first bar reaches
 * zero.
 */
using UnityEngine;
using System.Collections;

public class ps_2_p : MonoBehaviour {
	public int UID;
	public Transform tf;
	public p_ctr owner;
	public p_2 owner_p_2;
	public p_ctr target;
	public GameObject[] stackObj;
	public GameObject fStackObj;
	public int stackValue;
	public double stackTime;
	float rotValue;
	
	public IEnumerator hitCoroution;

	/// <summary>
	/// Stops the damage loop and hides fStackObj, which setStack never turns off.
	/// </summary>
	void OnDisable(){
		hitFunc_off ();
		fStackObj.SetActive (false);
	}

	// Update is called once per frame
	void Update () {
		if(PhotonNetwork.room == null){return;}

		// Turns 120 degrees a second, a full turn every three seconds.
		rotValue += Time.deltaTime * 120f;
		if(rotValue >= 360f){
			rotValue = 0f;
		}
		tf.rotation = Quaternion.Euler (0f, rotValue, 0f);

		if(PhotonNetwork.time >= stackTime){
			StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 20));
		}
	}

	public void setStack(int stack, double time, float size = 0.8f){
		// Clamps to the last index: with five objects, stack 7 becomes 4, which also shows
		// fStackObj.
		if(stack >= stackObj.GetLength (0)){
			stack = stackObj.GetLength(0) - 1;
		}
		if(stack == stackObj.GetLength(0) - 1){
			fStackObj.SetActive(true);
		}
		for(int a = 0; a < stackObj.GetLength (0); a++){
			if(a == stack){
				stackObj[a].SetActive(true);
				stackObj[a].transform.localScale = new Vector3(size, 0f, size);
			}else{
				stackObj[a].SetActive(false);
			}
		}
		stackValue = stack;
		stackTime = time;
	}

	public void hitFunc_on(){
		// Runs only when owner is mg_g.GetInst.p_ctr, and the null check below keeps a second call
		// from starting a duplicate loop.
		if(owner == null || owner != mg_g.GetInst.p_ctr || mg_g.GetInst.p_ctr == null){return;}

		if(hitCoroution == null){
			hitCoroution = hitFunc();
			StartCoroutine(hitCoroution);
		}
	}

	public void hitFunc_off(){
		if(hitCoroution != null){
			StopCoroutine(hitCoroution);
		}
		hitCoroution = null;
	}

	public IEnumerator hitFunc(){
		bool roop = true;
		while(roop){
			if(target != null){
				float p_a_2 = owner.p_sta.cur_stat_add(2);
				float temp0 = owner.p_sta.cur_stat(10);
				float temp1 = target.p_sta.cur_stat(4);
				float temp2 = target.p_sta.cur_stat(18);
				float tTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[0].value0[0]);
				float bhTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[0].value1[0]);
				float lhTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[0].value2[0]) * System.Convert.ToSingle(owner.p_sta.cLvFunc());
				float ahTemp = mg_b.GetInst.d_float(mg_ps.GetInst.ps[2].sList[0].value3[0]) * p_a_2;
				float rsTemp1 = (bhTemp + lhTemp + ahTemp);
				// For example, temp1 50 and temp0 20 give 100 / 130, about 0.77.
				float rsTemp2 = (100f / (temp1 - temp0 + 100f));
				// For example, temp2 20, stack 2 and tTemp 25 give 0.8 * 2 * 1 = 1.6.
				float rsTemp3 = ((100f - temp2) * 0.01f) * System.Convert.ToSingle(stackValue) * (tTemp * 0.04f);
				float rs = rsTemp1 * rsTemp2 * rsTemp3;
				target.p_sta.func_Hit(rs, owner.view.viewID, -1, reason_type.na, false, 1f);
			}else{
				roop = false;
				hitFunc_off();
				owner_p_2.photonView.RPC("Sendps_off", PhotonTargets.All, UID);
			}
			// Ten 0.1-second waits space the hits one second apart and check the target's first
			// bar between them; a = 10 ends the waits early.
			for(int a = 0; a < 10; a++){
				yield return new WaitForSeconds(0.1f);
				if(target == null || target.mg_bar.bar[0].value <= 0){
					roop = false;
					a = 10;
					hitFunc_off();
					owner_p_2.photonView.RPC("Sendps_off", PhotonTargets.All, UID);
				}
			}
		}
	}
}
