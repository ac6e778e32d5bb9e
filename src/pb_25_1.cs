/*
 * Projectile of skill s_1_1 that moves 18 units per second for at most 0.38 s and deals no damage
 * itself. On the controlling client it ends early at the first enemy hero or minion, then
 * broadcasts its end position and yaw through Sends_1_hit.
 */
using UnityEngine;
using System.Collections;

public class pb_25_1 : MonoBehaviour {
  [HideInInspector] public int UID;
  [HideInInspector] public Transform tf;
  [HideInInspector] public teamType team;
  [HideInInspector] public p_ctr owner;
  [HideInInspector] public p_25 owner_p_25;
  [HideInInspector] public bool collcheck;
  bool removesw;

  void OnTriggerEnter(Collider coll) {
    // Touching an s_10_1-tagged object makes the controlling client broadcast one removal to all
    // clients. removesw blocks repeats until the object is disabled.
    if (coll.CompareTag("s_10_1") && owner != null && owner.control && removesw == false) {
      owner.photonView.RPC("Sendremove_s_1", PhotonTargets.All, UID, 85, tf.position);
      removesw = true;
      return;
    }

    if (!owner.control || team == teamType.None || collcheck)
      return;
    if (coll.CompareTag("player") || coll.CompareTag("minion")) {
      p_ctr code = coll.transform.GetComponent<p_ctr>();
      if (code.team != teamType.None && team != code.team && code.objectType != objectType.Tw && code.objectType != objectType.Nx) {
        // collcheck ignores later contacts until the object is pooled and reset.
        collcheck = true;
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
    tf.Translate(Vector3.forward * 18f * Time.deltaTime);
  }
  
  IEnumerator delay() {
    yield return new WaitForSeconds(0.38f);
    destroyObj();
  }

  public void destroyObj() {
    // Only the controlling client ends the projectile. Other clients' copies are switched off
    // through Sends_1_off, which is sent to Others only.
    if (owner.control) {
      owner.photonView.RPC("Sends_1_hit", PhotonTargets.All, tf.position, tf.eulerAngles.y);
      owner.photonView.RPC("Sends_1_off", PhotonTargets.Others, UID);
      StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0, 85));
    }
  }
}
