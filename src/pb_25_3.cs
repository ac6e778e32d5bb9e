/*
 * Projectile of skill s_1_3 that moves 20 units per second for up to 0.5 s. On the controlling
 * client, the first enemy hero or minion it touches takes damage scaled by ad and s_power. It is
 * then pooled, and other clients are told to turn their copies off.
 */
using UnityEngine;
using System.Collections;

public class pb_25_3 : MonoBehaviour {
  [HideInInspector] public int UID;
  [HideInInspector] public Transform tf;
  [HideInInspector] public teamType team;
  [HideInInspector] public p_ctr owner;
  [HideInInspector] public p_25 owner_p_25;
  [HideInInspector] public bool collcheck;
  bool removesw;
  
  void OnTriggerEnter(Collider coll) {
    if (coll.CompareTag("s_10_1") && owner != null && owner.control && removesw == false) {
      owner.photonView.RPC("Sendremove_s_3", PhotonTargets.All, UID, 87, tf.position);
      removesw = true;
      return;
    }

    if (!owner.control || team == teamType.None || collcheck)
      return;
    if (coll.CompareTag("player") || coll.CompareTag("minion")) {
      p_ctr code = coll.transform.GetComponent<p_ctr>();
      if (code.team != teamType.None && team != code.team && code.objectType != objectType.Tw && code.objectType != objectType.Nx) {
        // collcheck is set before hitFunc and destroyObj, so a second overlap arriving before the
        // pool return cannot hit again.
        collcheck = true;
        hitFunc(code);
        destroyObj();
      }
    }
  }
  
  void OnEnable() {
    StartCoroutine(delay());
  }

  void OnDisable() {
    UID = 0;
    owner = null;
    owner_p_25 = null;
    collcheck = false;
    removesw = false;
  }
  
  void Update() {
    tf.Translate(Vector3.forward * 20f * Time.deltaTime);
  }
  
  IEnumerator delay() {
    yield return new WaitForSeconds(0.5f);
    destroyObj();
  }

  public void destroyObj() {
    if (owner.control) {
      owner.photonView.RPC("Sends_3_off", PhotonTargets.Others, UID);
      StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0, 87));
    }
  }

  void hitFunc(p_ctr target) {
    // An idx below 0 skips damage; otherwise it selects the column in the value1, value2 and
    // value3 arrays of sList[4].
    int idx = mg_b.GetInst.d_int(owner.p_sta.spValue[3]) - 1;
    if (idx >= 0) {
      float ad = owner.p_sta.cur_stat(2);
      float ap = owner.p_sta.cur_stat(3);
      float pen = owner.p_sta.cur_stat(10);
      float df = target.p_sta.cur_stat(4);
      float pow = target.p_sta.cur_stat(18);
      float bs = mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[4].value1[idx]);
      float bs2 = ad * mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[4].value3[idx]);
      float bs3 = ap * mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[4].value2[idx]);
      // Example: bs 60 plus ad 100 × 0.4 and ap 50 × 0.4 gives 120; df 30 and pen 10 give 100/120;
      // s_def 0 leaves 1, so 100 damage.
      float dmg = (bs + bs2 + bs3) * (100f / (df - pen + 100f)) * ((100f - pow) * 0.01f);
      // For Mo targets this multiplies by four, so 100 becomes 400.
      if (target.objectType == objectType.Mo)
        dmg *= 4;
      target.p_sta.func_Hit(dmg, owner.view.viewID, 195, reason_type.na, true, 1f);
    }
  }
}
