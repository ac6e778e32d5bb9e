/*
	pb_3_, 영향 관장, 섬멸 광선 최대강타 Bullet 스크립트
*/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Faster homing bullet, moving 30 units per second and using pool id 24. It deals skill-table
/// damage plus a share of bonus stat 2, then knocks the target along `ccDir`. If the knockback
/// stops at a wall, it applies a second crowd-control effect.
/// </summary>
public class pb_3_e : MonoBehaviour {
	
	public int UID;
	public Transform tf;
	public p_ctr owner;
	public p_3 owner_p_3;
	public p_ctr target;
	/// <summary>
	/// Knockback direction; it must be set before the hit, otherwise the knockback vector is zero.
	/// </summary>
	public Vector3 ccDir = Vector3.zero;
	bool collsw;
	bool removesw;

	void OnTriggerEnter(Collider coll){
		if( coll.CompareTag("s_10_1") && owner != null && owner.control == true && removesw == false ){ /// 스킬 취소
			owner.photonView.RPC("Sendremove_s_2", PhotonTargets.All, UID, 24, tf.position);
			removesw = true;
		}else if( target != null && collsw == false ){ /// 일반 피격
			if( coll.CompareTag( target.tag ) == true && target == coll.transform.GetComponent<p_ctr>() ){ /// 컨트롤 캐릭 피격
				collsw = true;
				if( owner.control == true ){ /// 피격 판정은 owner 유저만
					hitFunc();
				}
				StartCoroutine( mg_g.GetInst.poolOff(this.gameObject, 0f, 24) );
			}
		}
	}

	void OnEnable(){
		StartCoroutine( delay() );
	}
	
	void OnDisable(){
		UID = 0;
		owner = null;
		owner_p_3 = null;
		target = null;
		ccDir = Vector3.zero;
		collsw = false;
		removesw = false;
	}
	
	void Update(){
		if( target != null ){
			tf.LookAt(target.hitPosition[0]);
			tf.Translate( Vector3.forward * 30f * Time.deltaTime );
		}
	}
	
	IEnumerator delay(){
		yield return new WaitForSeconds(1f);
		StartCoroutine( mg_g.GetInst.poolOff(this.gameObject, 0f, 24) );
	}
	
	void hitFunc(){
		float tempPen = owner.p_sta.cur_stat(10);
		float tempDef = target.p_sta.cur_stat(4);
		float tempArm = target.p_sta.cur_stat(18);
		
		// At level 0 all three skill terms stay 0, so only the HP bonus can deal damage.
		int sLvValue = mg_b.GetInst.d_int( owner.p_sta.spValue[2] )-1;
		float tempS1 = 0f;
		float tempS2 = 0f;
		float tempS3 = 0f;
		if( sLvValue >= 0 ){
			tempS1 = mg_b.GetInst.d_float( mg_ps.GetInst.ps[3].sList[3].value4[ sLvValue ] );
			tempS2 = mg_b.GetInst.d_float( mg_ps.GetInst.ps[3].sList[3].value0[ sLvValue ] );
			tempS3 = owner.p_sta.cur_stat_add(2) * mg_b.GetInst.d_float( mg_ps.GetInst.ps[3].sList[3].value1[ sLvValue ] );
		}
		
		
		/// 최대 Hp 비율 추가 대미지
		int uIDb = 0;
		float tempSizeP_2 = 0f;
		int sLvValue3 = mg_b.GetInst.d_int( owner.p_sta.spValue[1] )-1;
		if( sLvValue3 >= 0 ){
			uIDb = owner_p_3.s1Func(target);
			if( uIDb == 3 ){
				float pp3 = mg_b.GetInst.d_float( mg_ps.GetInst.ps[3].sList[2].value1[ sLvValue3 ] )*0.01f;
				float ppmin3 = mg_b.GetInst.d_float( mg_ps.GetInst.ps[3].sList[2].value3[ sLvValue3 ] );
				float ppmax3 = mg_b.GetInst.d_float( mg_ps.GetInst.ps[3].sList[2].value2[ sLvValue3 ] );
				float hpTemp3 = target.p_sta.cur_stat(0);
				tempSizeP_2 = hpTemp3 * pp3;
				if( tempSizeP_2 < ppmin3 )	tempSizeP_2 = ppmin3;
				if( target.objectType == objectType.Mo && tempSizeP_2 > ppmax3 )	tempSizeP_2 = ppmax3;
			}
		}
		
		// No crit roll here; `func_Hit` receives a multiplier of 1.
		float tempDmg = (tempS2 + tempS3) * (100f/(tempDef - tempPen + 100f)) * ((100f - tempArm) * 0.01f) + tempSizeP_2;
		target.p_sta.func_Hit( tempDmg, owner.view.viewID, 49, reason_type.na, true, 1f );
		
		float tempDis = 0f;
		bool wallh = false;
		// Probes from the target's ground-level position in 0.1 steps along `ccDir`, at most 50
		// steps (5.0 units), using a 0.6 radius sphere. On the first wall found it steps back once
		// and stops; for example, a wall at 1.2 leaves 1.1.
		for( int ab=0; ab<50; ab++ ){
			Vector3 originPos = new Vector3( target.tf.position.x, 0f, target.tf.position.z ) + ccDir*tempDis;
			Collider[] checkColl = Physics.OverlapSphere( originPos, 0.6f );
			wallh = false;
			for( int ac=0; ac<checkColl.GetLength(0); ac++ ){
				if( checkColl[ac] != null && checkColl[ac].CompareTag("Wall") == true ){
					wallh = true;
					// Assigning the array length ends the inner loop, and setting `ab` to 50 ends
					// the outer one.
					ac = checkColl.GetLength(0);
				}
			}
			
			if( wallh == false ){
				tempDis += 0.1f;
			}else{
				tempDis -= 0.1f;
				ab = 50;
			}
		}
		
		float kba = 7.25f;
		// The 1.45 scale maps the full 5.0 probe to 7.25 (`kba`), so `kbaa`/`kba` is the fraction
		// of maximum distance travelled.
		float kbaa = tempDis*1.45f;
		Vector3 kbv = ccDir*tempDis*1.45f;
		float[] sP1 = new float[3];
		sP1[0] = 0.4f;
		sP1[1] = kbv.x;
		sP1[2] = kbv.z;
		target.p_cc.ccFunc(3, sP1, target, owner);
		
		if( wallh == true ){ /// 벽에 낀경우
			float[] sP2 = new float[6];
			// With `tempDis` 1.1, `kbaa` is 1.595, giving 0.4 × 0.22 ≈ 0.088, and `tempS1` is
			// added on top in `sP2[1]`. `sP2[2]` repeats the damage without the HP bonus.
			sP2[0] = 0.4f*(kbaa/kba);
			sP2[1] = sP2[0] + tempS1;
			sP2[2] = (tempS2 + tempS3) * (100f/(tempDef - tempPen + 100f)) * ((100f - tempArm) * 0.01f);
			sP2[3] = 49f;
			sP2[4] = 25f;
			sP2[5] = 26f;
			target.p_cc.ccFunc(7, sP2, target, owner);
		}
		
	}
	

}
