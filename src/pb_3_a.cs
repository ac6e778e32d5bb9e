/*
	pb_3_, 영향 관장, 섬멸 광선 Bullet 스크립트
*/
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Homing bullet that chases `target` every frame and damages it on first contact. It hands itself
/// to `poolOff` either on that hit or one second after being enabled. `rBullet` decides which of
/// two pool ids, 27 or 22, is used for both pooling and the removal RPC.
/// </summary>
public class pb_3_a : MonoBehaviour {
	
	public bool rBullet;
	public int UID;
	public Transform tf;
	public p_ctr owner;
	public p_3 owner_p_3;
	public p_ctr target;
	/// <summary>
	/// When true, `hitFunc` multiplies the base damage by a skill-level bonus.
	/// </summary>
	public bool qState;
	/// <summary>
	/// Latches the first valid hit, so later trigger events before the bullet is disabled deal no
	/// more damage.
	/// </summary>
	bool collsw;
	/// <summary>
	/// Keeps the cancel RPC to a single broadcast per bullet.
	/// </summary>
	bool removesw;

	void OnTriggerEnter(Collider coll){
		// Cancellation is checked before hits, and only the owner's controlling client sends it,
		// so exactly one removal reaches all clients.
		if( coll.CompareTag("s_10_1") && owner != null && owner.control == true && removesw == false ){ /// 스킬 취소
			if( rBullet == true ){
				owner.photonView.RPC("Sendremove_a", PhotonTargets.All, UID, 27, tf.position);
			}else{
				owner.photonView.RPC("Sendremove_a", PhotonTargets.All, UID, 22, tf.position);
			}
			removesw = true;
		}else if( target != null && collsw == false ){ /// 일반 피격
			// Both the tag and the exact `p_ctr` must match, so other objects sharing the target's
			// tag are ignored.
			if( coll.CompareTag( target.tag ) == true && target == coll.transform.GetComponent<p_ctr>() ){ /// 컨트롤 캐릭 피격
				collsw = true;
				// Every client pools the bullet locally, but only the owner's client computes
				// damage, so a hit is applied once.
				if( owner.control == true ){ /// 피격 판정은 owner 유저만
					hitFunc();
				}
				if( rBullet == true ){
					StartCoroutine( mg_g.GetInst.poolOff(this.gameObject, 0f, 27) );
				}else{
					StartCoroutine( mg_g.GetInst.poolOff(this.gameObject, 0f, 22) );
				}
			}
		}
	}

	void OnEnable(){
		StartCoroutine( delay() );
	}
	
	/// <summary>
	/// Resets all fields so a pooled instance never keeps a previous owner, target or latch.
	/// </summary>
	void OnDisable(){
		UID = 0;
		owner = null;
		owner_p_3 = null;
		target = null;
		qState = false;
		collsw = false;
		removesw = false;
	}

	/// <summary>
	/// Faces the target's first hit position and moves 20 units per second; with no target the
	/// bullet stays in place.
	/// </summary>
	void Update(){
		if( target != null ){
			tf.LookAt(target.hitPosition[0]);
			tf.Translate( Vector3.forward * 20f * Time.deltaTime );
		}
	}
	
	IEnumerator delay(){
		yield return new WaitForSeconds(1f);
		if( rBullet == true ){
			StartCoroutine( mg_g.GetInst.poolOff(this.gameObject, 0f, 27) );
		}else{
			StartCoroutine( mg_g.GetInst.poolOff(this.gameObject, 0f, 22) );
		}
	}
	
	/// <summary>
	/// Example: attack 100, crit multiplier 1, defense 50, penetration 10, and stat 18 equal to 20
	/// give 100 × 100/140 × 0.8 ≈ 57.1 damage.
	/// </summary>
	void hitFunc(){
		float tempC = owner.criCheck(owner, target); /// 치명타 처리
		float tempHAtk = owner.p_sta.cur_stat(2) * tempC;
		float tempPen = owner.p_sta.cur_stat(10);
		float tempDef = target.p_sta.cur_stat(4);
		float tempArm = target.p_sta.cur_stat(18);
		float tsize = 1f;
		
		if( qState == true ){ /// q 스킬 사용중이면
			// The stored level is one-based, so level 0 becomes -1 and skips the bonus; a table
			// value of 30 gives `tsize` 1.3.
			int sLvValue = mg_b.GetInst.d_int( owner.p_sta.spValue[0] )-1;
			if( sLvValue >= 0 ){
				tsize = 1f + mg_b.GetInst.d_float( mg_ps.GetInst.ps[3].sList[1].value1[ sLvValue ] )*0.01f;
			}
		}
		
		/// 최대 Hp 비율 추가 대미지
		int uIDb = 0;
		float tempSizeP_2 = 0f;
		// The HP-based bonus is only applied when `s1Func` returns 3. It is a percentage of
		// `cur_stat(0)`, raised to `ppmin3`, and capped at `ppmax3` only for `Mo` targets; for
		// example, 2000 × 5% = 100.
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
		
		// The flat bonus is added after defense and `tsize`, so neither reduces nor scales it.
		float tempDmg = tempHAtk * (100f/(tempDef - tempPen + 100f)) * ((100f - tempArm) * 0.01f) * tsize + tempSizeP_2;
		
		// The hit reason code is 44 normally and 47 when the HP bonus condition held.
		if( uIDb < 3 ){
			target.p_sta.func_Hit( tempDmg, owner.view.viewID, 44, reason_type.na, true, tempC ); /// 피격 시작
		}else{
			target.p_sta.func_Hit( tempDmg, owner.view.viewID, 47, reason_type.na, true, tempC ); /// 피격 시작
		}
		
		if( target.objectType != objectType.Tw && target.objectType != objectType.Nx ){ /// 포탑 또는 넥서스가 아니면
			// Lifesteal is a percentage of the dealt damage; 57.1 damage with a stat of 10 heals
			// 5.71, broadcast to all clients.
			float tsh = tempDmg*owner.p_sta.cur_stat(12)*0.01f;
			if( tsh > 0 ){
				/// 생명력 흡수
				owner.p_sta.photonView.RPC("Sendha", PhotonTargets.All, tsh);
			}
		}

	}
	

}
