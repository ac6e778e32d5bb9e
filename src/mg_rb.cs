/*
 * Turns a skill button into a small drag joystick that aims the skill before it is cast. On press
 * it looks up the skill's range code (rCode) for the local champion and slot sCode. It then shows
 * the matching indicator from mg_range and turns it toward the nearest visible enemy in range.
 * OnDrag moves the knob within radius, and Update turns the indicator or slides the area marker to
 * follow it. On release it turns the champion, runs onClick and resets; rCode 999 means no aiming.
 */
using UnityEngine;

[AddComponentMenu("NGUI/Interaction/Drag Object")]
public class mg_rb : MonoBehaviour
{
	public static mg_rb GetInst = null;
	public void Awake() {GetInst = this;}

	public int rCode = 0;
	public int state = 0;
	public int sCode = 999;
	public float radius = 40f;
	public UIEventTrigger trigger;
	public Transform target;
	public bool mPressed = false;

	public Vector2 position = Vector2.zero;
	public bool normalize = false;
	public float deadZone = 2f;

    public void OnPress(bool pressed){
		cmr_ctr.GetInst.mapView = false;

		if (target != null)
		{
			mPressed = pressed;
			if(mPressed){
				// Set before the champion check, so a press with no champion is handled on release
				// as a plain click.
				rCode = 999;
				if(mg_g.GetInst.p_ctr == null){
					return;
				}
				
				rCode = mg_ps.GetInst.ps[mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.objectIndex)].sList[sCode].rCode;
				if(rCode == 0){
					mg_range.GetInst.rParticle[rCode].gameObject.SetActive(true);
					state = 1;
					mg_range.GetInst.tf.rotation = Quaternion.LookRotation (mg_g.GetInst.p_ctr.tf.forward);

					// The skill level from spValue (1-based by sCode) minus one is the rValue
					// index. Level 3 reads rValue[2], and level 0 gives -1, so no range is
					// applied.
					int num = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.spValue[sCode-1]) - 1;
					if (num >=0){
						float rv = mg_b.GetInst.d_float (mg_ps.GetInst.ps [mg_b.GetInst.d_int (mg_g.GetInst.p_ctr.objectIndex)].sList [sCode].rValue [num]);

						mg_range.GetInst.rParticle[rCode].startSize = rv;
						mg_range.GetInst.rParticle[rCode].transform.localPosition = new Vector3 (0, 0, rv / 2) ;

						// If an enemy is in range, the indicator turns from the champion's facing
						// to the flat direction toward it; y is zeroed so the indicator stays
						// level.
						p_ctr rtt = searchTargetFunc_cp_mo (rv);
						if (rtt != null) {
							Vector3 rtTemp = rtt.tf.position - mg_g.GetInst.p_ctr.tf.position;
							rtTemp.y = 0;
							mg_range.GetInst.tf.rotation = Quaternion.LookRotation (rtTemp);
						}
					}

				}else if(rCode == 1){
					mg_range.GetInst.rParticle[rCode].gameObject.SetActive(true);
					state = 1;
					mg_range.GetInst.tf.rotation = Quaternion.LookRotation (mg_g.GetInst.p_ctr.tf.forward);

					// The added and subtracted champion position cancel out, leaving the movement
					// joystick's x and y as the X and Z of the direction.
					if(UIJoystick.GetInst().position != Vector2.zero){
						mg_range.GetInst.tf.rotation = Quaternion.LookRotation (mg_g.GetInst.p_ctr.tf.position + new Vector3(UIJoystick.GetInst().position.x, 0, UIJoystick.GetInst().position.y) - mg_g.GetInst.p_ctr.tf.position);
					}

				}else if(rCode == 2){
					mg_range.GetInst.rParticle[rCode].gameObject.SetActive(true);
					state = 1;
					mg_range.GetInst.tf.rotation = Quaternion.LookRotation (mg_g.GetInst.p_ctr.tf.forward);

					int num = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.spValue[sCode-1]) - 1;
					if (num >=0){
						float rv = mg_b.GetInst.d_float (mg_ps.GetInst.ps [mg_b.GetInst.d_int (mg_g.GetInst.p_ctr.objectIndex)].sList [sCode].rValue [num]);

						mg_range.GetInst.r2Obj[0].transform.localPosition = new Vector3 (0, 0.01f, rv);
						mg_range.GetInst.r2Obj[1].transform.localPosition = new Vector3 (0, 0.01f, rv / 2) ;
						mg_range.GetInst.r2Obj[1].transform.localScale = new Vector3 (1, 1, 1+rv) ;

						// Searches three times the range, so an rv of 4 finds targets up to 12
						// away.
						p_ctr rtt = searchTargetFunc_cp_mo (rv * 3);
						if (rtt != null) {
							Vector3 rtTemp = rtt.tf.position - mg_g.GetInst.p_ctr.tf.position;
							rtTemp.y = 0;
							mg_range.GetInst.tf.rotation = Quaternion.LookRotation (rtTemp);
						}
					}

				}else if(rCode == 3){
					mg_range.GetInst.rParticle[rCode].gameObject.SetActive(true);
					state = 1;
					
					mg_range.GetInst.r3Obj[1].localPosition = Vector3.zero;

					int num = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.spValue[sCode-1]) - 1;
					if (num >=0){

						float rv0 = 0;
						float rv = mg_b.GetInst.d_float (mg_ps.GetInst.ps [mg_b.GetInst.d_int (mg_g.GetInst.p_ctr.objectIndex)].sList [sCode].rValue [num]);
						mg_range.GetInst.r3Obj [0].transform.localScale = new Vector3 (0.2f * rv, 1, 0.2f * rv);
						// rv0 keeps the reach (rValue) for the outer circle and the target search,
						// while rv is reused for value0, the marker's size.
						rv0 = rv;

						rv = mg_b.GetInst.d_float (mg_ps.GetInst.ps [mg_b.GetInst.d_int (mg_g.GetInst.p_ctr.objectIndex)].sList [sCode].value0 [num]);
						mg_range.GetInst.r3Obj [1].transform.localScale = new Vector3 (0.2f * rv, 1, 0.2f * rv);

						// The knob offset becomes a ground offset scaled by value0: a knob at (40,
						// 0) with rv 10 puts the marker at x = 40 × 0.125 × 0.2 × 10 = 10.
						float posX = position.x * 0.125f * 0.2f * rv;
						float posZ = position.y * 0.125f * 0.2f * rv;
						mg_range.GetInst.r3Obj [1].localPosition = new Vector3 (posX, 0, posZ) ;




						p_ctr rtt = searchTargetFunc_cp_mo (rv0);
						if(rtt != null){
							// A found target moves the marker onto that target's ground position,
							// overriding the knob offset.
							mg_range.GetInst.r3Obj [1].position = new Vector3 (rtt.tf.position.x , 0 ,rtt.tf.position.z) ;
						}
					}
				}else if(rCode == 4){
					mg_range.GetInst.rParticle[rCode].gameObject.SetActive(true);
					state = 1;
					
					mg_range.GetInst.tf.rotation = Quaternion.LookRotation (mg_g.GetInst.p_ctr.tf.forward);
				}

			}else{
				// With no onClick nothing fires, but the knob is still reset below.
				if(trigger.onClick != null){
					if( rCode == 999){
						if(state == 0){
							EventDelegate.Execute (trigger.onClick);
						}
					}else{
						if(state == 0){
							// A release with state 0 first turns the champion along the movement
							// joystick, if it is pushed; rCode 3 leaves the facing alone.
							if (rCode == 0 || rCode == 2 || rCode == 4){
								if(UIJoystick.GetInst().position != Vector2.zero){
									mg_g.GetInst.p_ctr.tf.rotation = Quaternion.LookRotation (mg_g.GetInst.p_ctr.tf.position + new Vector3(UIJoystick.GetInst().position.x, 0, UIJoystick.GetInst().position.y) - mg_g.GetInst.p_ctr.tf.position);
								}
							}else if (rCode == 1){
								if(UIJoystick.GetInst().position != Vector2.zero){
									mg_g.GetInst.p_ctr.tf.rotation = Quaternion.LookRotation (mg_g.GetInst.p_ctr.tf.position + new Vector3(UIJoystick.GetInst().position.x, 0, UIJoystick.GetInst().position.y) - mg_g.GetInst.p_ctr.tf.position);
								}
							}else if (rCode == 3){
							}

							EventDelegate.Execute (trigger.onClick);
						}else if(state == 1){

							// After aiming, the champion takes only the indicator's yaw, so it
							// stays upright.
							mg_g.GetInst.p_ctr.tf.rotation = Quaternion.Euler (0, mg_range.GetInst.tf.eulerAngles.y, 0);

							EventDelegate.Execute (trigger.onClick);
						}
					}

				}
				ResetJoystick ();

			}
		}
    }


	void OnDrag()
	{
		if (rCode == 999)
			return;
		// GetPoint(0) is the ray's origin, the touch point as seen by the UI camera; z is then
		// dropped so the knob stays in the UI plane.
		Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
		var distance = 0f;

		var pos = ray.GetPoint(distance);

		if (pos.x != 0 || pos.y != 0) {
			pos = target.InverseTransformDirection (pos);
			pos = target.TransformDirection (pos);
			pos.z = 0;
		}
		target.position = pos;
		Vector3 pp = target.position;
		pp.z = 0;
		target.position = pp;

	

		// Knob distance from centre picks the case: under deadZone (2) the knob snaps back and
		// position becomes zero, and past radius (40) it is clamped to the rim.
		var magnitude = target.localPosition.magnitude;

		// check for the dead zone
		if (magnitude < deadZone)
		{
			position = Vector2.zero;
			target.localPosition = position;
		}
		// check for the distance overlap
		else if (magnitude > radius)
		{
			target.localPosition = Vector3.ClampMagnitude(target.localPosition, radius);
			position = target.localPosition;
		}

		if (normalize)
		{
			// With the defaults, InverseLerp(40, 2, 1) clamps to 1, so position becomes the offset
			// divided by radius; a knob at the rim gives length 1.
			position = position / radius * Mathf.InverseLerp(radius, deadZone, 1f);
		}
		else
		{
			position = target.localPosition;
		}
	}

	void Update(){

		if(rCode == 999){
			return;
		}

		// While held off centre, the indicator is shown again if hidden and follows the knob every
		// frame.
		if(mPressed){
			if(position != Vector2.zero ){

				if (mg_range.GetInst.rParticle[rCode].gameObject.GetActive () == false) {
					mg_range.GetInst.rParticle[rCode].gameObject.SetActive(true);
					state = 1;
				}

				if(rCode == 3){

					int num = mg_b.GetInst.d_int(mg_g.GetInst.p_ctr.p_sta.spValue[sCode-1]) - 1;
					if (num >=0){
						float rv = mg_b.GetInst.d_float (mg_ps.GetInst.ps [mg_b.GetInst.d_int (mg_g.GetInst.p_ctr.objectIndex)].sList [sCode].rValue [num]);

						// Here the offset scales by rValue: with radius 40, the rim maps to 40 ×
						// 0.125 × 0.2 = 1 times rv. Lerping at 10 × deltaTime eases the marker
						// toward that point.
						float posX = position.x * 0.125f * 0.2f * rv;
						float posZ = position.y * 0.125f * 0.2f * rv;
						mg_range.GetInst.r3Obj [1].localPosition = Vector3.Lerp (mg_range.GetInst.r3Obj [1].localPosition, new Vector3 (posX, 0, posZ), Time.deltaTime * 10);
					}
				}else{
					mg_range.GetInst.tf.rotation = Quaternion.LookRotation (new Vector3(position.x, 0, position.y));
				}
			}
		}
	}

	/// <summary>
	/// Centres the knob, clears state and hides the current indicator; with rCode 999 there is none
	/// to hide.
	/// </summary>
	void ResetJoystick()
	{
		position = Vector2.zero;
		target.localPosition = (Vector3)Vector2.zero;
		state = 0;

		if (rCode == 999)
			return;

		if (mg_range.GetInst.rParticle[rCode].gameObject.GetActive() == true) {
			mg_range.GetInst.rParticle[rCode].gameObject.SetActive(false);
		}
	}

	public void Disable(){
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Returns the nearest enemy champion within value on the ground plane whose bar body sprite is
	/// fully opaque, whose object is active and whose team is set. Only if none is found does it
	/// try Mo objects the same way. A candidate counts only if a ray toward it, limited to value,
	/// hits something not tagged Wall.
	/// </summary>
	p_ctr searchTargetFunc_cp_mo(float value){
		p_ctr rTarget = null;
		float num = Mathf.Infinity;

		for (int i =0; i < mg_g.GetInst.pList.Count; i++) {
			if (mg_g.GetInst.pList [i] != null && mg_g.GetInst.pList [i].objectType == objectType.Cp && mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList [i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != mg_g.GetInst.p_ctr.team) {
				Vector3 tfTemp_player = new Vector3 (mg_g.GetInst.p_ctr.tf.position.x , 0, mg_g.GetInst.p_ctr.tf.position.z);
				Vector3 tfTemp_target = new Vector3 (mg_g.GetInst.pList [i].transform.position.x , 0, mg_g.GetInst.pList [i].transform.position.z);
				float tfTemp = Vector3.Distance (tfTemp_player, tfTemp_target);

				if (tfTemp <= value && tfTemp < num) {	
					RaycastHit rch;
					if (Physics.Raycast(tfTemp_player , tfTemp_target - tfTemp_player, out rch, value) && !rch.collider.CompareTag("Wall")) {
						num = tfTemp;
						rTarget = mg_g.GetInst.pList [i];
					}
				}
			}
		}

		if(rTarget == null){
			for (int i =0; i < mg_g.GetInst.pList.Count; i++) {
				if (mg_g.GetInst.pList [i] != null && mg_g.GetInst.pList [i].objectType == objectType.Mo && mg_g.GetInst.pList [i].mg_bar.bodySprite.alpha == 1 && mg_g.GetInst.pList [i].gameObject.GetActive() && mg_g.GetInst.pList[i].team != teamType.None && mg_g.GetInst.pList[i].team != mg_g.GetInst.p_ctr.team) {
					Vector3 tfTemp_player = new Vector3 (mg_g.GetInst.p_ctr.tf.position.x , 0, mg_g.GetInst.p_ctr.tf.position.z);
					Vector3 tfTemp_target = new Vector3 (mg_g.GetInst.pList [i].transform.position.x , 0, mg_g.GetInst.pList [i].transform.position.z);
					float tfTemp = Vector3.Distance (tfTemp_player, tfTemp_target);

					if (tfTemp <= value && tfTemp < num) {	
						RaycastHit rch;
						if (Physics.Raycast(tfTemp_player , tfTemp_target - tfTemp_player, out rch, value) && !rch.collider.CompareTag("Wall")) {
							num = tfTemp;
							rTarget = mg_g.GetInst.pList [i];
						}
					}
				}
			}
		}
		return rTarget;
	}
}
