/*
 * Spins this object 180 degrees per second about y, copies target's position each frame and starts
 * poolOff whenever it is enabled.
 */
using UnityEngine;

public class pb_4_1 : MonoBehaviour {
	public Transform tf;
	public Transform target;

	void Update () {
		tf.Rotate(new Vector3 (0, 180f * Time.deltaTime, 0));

		if(target!=null) {
			tf.position = target.position;
		}
	}

	void OnEnable() {
		StartCoroutine(mg_g.GetInst.poolOff(gameObject, 2f, 43));
	}
}
