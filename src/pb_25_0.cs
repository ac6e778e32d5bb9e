/*
 * Timed hit area for skill s_1_0. Once enabled it waits 0.45 s, opens its box collider for 0.2 s,
 * then hands itself to poolOff. Only the controlling client damages enemy heroes or minions that
 * enter during that window, skipping Tw and Nx types.
 */
using UnityEngine;
using System.Collections;

public class pb_25_0 : MonoBehaviour {
  [HideInInspector] public int UID;
  [HideInInspector] public Transform tf;
  [HideInInspector] public teamType team;
  [HideInInspector] public p_ctr owner;
  [HideInInspector] public p_25 owner_p_25;
  public BoxCollider collTemp;

  void OnTriggerEnter(Collider coll) {
    if (!owner.control || team == teamType.None)
      return;
    if (coll.CompareTag("player") || coll.CompareTag("minion")) {
      p_ctr code = coll.transform.GetComponent<p_ctr>();
      if (code.team != teamType.None && team != code.team && code.objectType != objectType.Tw && code.objectType != objectType.Nx)
        hitFunc(code);
    }
  }

  void OnEnable() {
    StartCoroutine(delay());
  }

  void OnDisable() {
    UID = 0;
    owner = null;
    owner_p_25 = null;
    // The collider is closed here so a pooled instance starts shut and only delay reopens it.
    collTemp.enabled = false;
  }

  IEnumerator delay() {
    yield return new WaitForSeconds(0.45f);
    collTemp.enabled = true;
    yield return new WaitForSeconds(0.2f);
    destroyObj();
  }

  public void destroyObj() {
    StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0, 84));
  }

  void hitFunc(p_ctr target) {
    // When d_int returns 0, idx is -1 and no damage is dealt; otherwise idx picks the column of
    // sList[1].
    int idx = mg_b.GetInst.d_int(owner.p_sta.spValue[0]) - 1;
    if (idx >= 0) {
      float ad = owner.p_sta.cur_stat(2);
      float pen = owner.p_sta.cur_stat(10);
      float df = target.p_sta.cur_stat(4);
      float pow = target.p_sta.cur_stat(18);
      float bs = mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[1].value0[idx]);
      float bs2 = ad * mg_b.GetInst.d_float(mg_ps.GetInst.ps[25].sList[1].value1[idx]);
      // Example: bs 50 plus ad 100 × 0.5 gives 100; df 50 and pen 10 give 100/140; s_def 20 leaves
      // 0.8, so about 57 damage.
      float dmg = (bs + bs2) * (100f / (df - pen + 100f)) * ((100f - pow) * 0.01f);
      target.p_sta.func_Hit(dmg, owner.view.viewID, -1, reason_type.na, true, 1f);
    }
  }
}
