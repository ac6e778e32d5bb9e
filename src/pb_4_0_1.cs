/*
 * Moves this object to target's x and z at height zero while target's first bar value is positive;
 * otherwise it passes itself to mg_g.GetInst.poolOff.
 */
using UnityEngine;

public class pb_4_0_1 : MonoBehaviour {
	public int UID;
	public Transform tf;
	public p_ctr target;

	void Update() {
		if(target!=null) {
			if(target.mg_bar.bar[0].value>0) {
				tf.position = new Vector3(target.tf.position.x, 0, target.tf.position.z);
			} else {
				StartCoroutine(mg_g.GetInst.poolOff(gameObject, 0, 41));
			}
		}
	}

	void OnEnable() {
		StartCoroutine(mg_g.GetInst.poolOff(gameObject, 3, 41));
	}
}
