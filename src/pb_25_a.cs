/*
 * Homing projectile of skill s_1_a that turns each frame toward its target's first hitPosition and
 * moves 25 units per second; it is pooled after 1 s if it never arrives. On reaching the target
 * every client pools it. Only the controlling client deals damage with the crit factor, sends a
 * share of it through Sendha and, when psw is above 0, lowers btnTime[3].
 */
using UnityEngine;
using System.Collections;

public class pb_25_a : MonoBehaviour {
  [HideInInspector] public int UID;
  [HideInInspector] public Transform tf;
  [HideInInspector] public p_ctr owner;
  [HideInInspector] public p_25 owner_p_25;
  [HideInInspector] public p_ctr target;
  bool collsw;
  bool removesw;
  public int psw;
  
  void OnTriggerEnter(Collider coll) {
    if (coll.CompareTag("s_10_1") && owner != null && owner.control && removesw == false) {
      owner.photonView.RPC("Sendremove_a", PhotonTargets.All, UID, 83, tf.position);
      removesw = true;
      return;
    }
    
    // A null target, which OnDisable resets, ignores all contacts, and collsw lets the hit happen
    // once.
    if (target == null || collsw)
      return;
    // Both tag and component must match, so other objects with the same tag do not trigger it.
    if (coll.CompareTag(target.tag) && target == coll.transform.GetComponent<p_ctr>()) {
      collsw = true;
      if (owner.control)
        hitFunc();
      StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 83));
    }
  }

  void OnEnable() {
    StartCoroutine(delay());
  }

  void OnDisable() {
    UID = 0;
    owner = null;
    owner_p_25 = null;
    target = null;
    collsw = false;
    removesw = false;
    psw = 0;
  }

  void Update() {
    if (target != null) {
      tf.LookAt(target.hitPosition[0].position);
      tf.Translate(Vector3.forward * 25f * Time.deltaTime);
    }
  }

  IEnumerator delay() {
    yield return new WaitForSeconds(1f);
    StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0f, 83));
  }
  
  void hitFunc() {
    // Calculate dmg
    float cc = owner.criCheck(owner, target);
    float ad = owner.p_sta.cur_stat(2) * cc;
    float pen = owner.p_sta.cur_stat(10);
    float df = target.p_sta.cur_stat(4);
    float pow = target.p_sta.cur_stat(18);
    float skill_bs = 1f;
    // Example: ad 100, cc 1, df 0, s_def 0 gives 100 damage, or 50 when psw is 2.
    if (psw == 2) skill_bs = 0.5f;
    float dmg = ad * skill_bs * (100f / (df - pen + 100f)) * ((100f - pow) * 0.01f);
    target.p_sta.func_Hit(dmg, owner.view.viewID, 186, reason_type.na, true, cc);

    // Ha
    if (target.objectType != objectType.Tw && target.objectType != objectType.Nx) {
      // ha acts as a percentage: 200 damage with ha 10 sends 20 through Sendha.
      float ha_p = dmg * owner.p_sta.cur_stat(12) * 0.01f;
      if (ha_p > 0) owner.p_sta.photonView.RPC("Sendha", PhotonTargets.All, ha_p);
    }

    if (psw > 0) {
      if (target.objectType == objectType.Cp)
        owner.p_sta.btnTime[3] -= 2;
      else owner.p_sta.btnTime[3]--;
    }
  }
}
