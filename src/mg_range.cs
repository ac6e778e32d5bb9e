/*
 * Keeps the skill range indicators centred on the local player's champion every frame, once a
 * champion exists.
 */
using UnityEngine;

public class mg_range : MonoBehaviour {
	public static mg_range GetInst = null;
	public void Awake() {GetInst = this;}



	public Transform tf;
	public ParticleSystem[] rParticle;
	public Transform[] r2Obj;
	public Transform[] r3Obj;


	void Update () {
		if (mg_g.GetInst.p_ctr == null)
			return;

		tf.position = mg_g.GetInst.p_ctr.tf.position;
	}
}
