/*
 * Moves the camera in LateUpdate, either tracking the mg_map marker in map view or following the
 * target on the ground plane, and runs a death countdown that ends by calling setRe on the dead
 * unit's p_sta.
 */
using UnityEngine;
using System.Collections;

// 카메라: 타겟 추적, 맵 보기, 사망 화면
public class cmr_ctr : MonoBehaviour {
	public static cmr_ctr GetInst = null;
	public Transform tf;
	public Transform target;
	public bool mapView;
	public AudioSource audioTemp;
	public Behaviour[] cmrObj;
	public Behaviour dEffect;
	public UILabel[] dLabel;

	void Awake()
	{
		GetInst = this;
		tf = transform;
	}

	void LateUpdate()
	{
		if (mapView)
		{
			if (mg_map.GetInst() != null)
			{
				// The marker's local x and y, divided by 2.75, become the camera's world x and z.
				Vector3 pos = mg_map.GetInst().target.localPosition / 2.75f;
				tf.position = new Vector3(pos.x, 0f, pos.y);
			}
		}
		else if (target != null && !dEffect.enabled)
		{
			// Following is suspended while dEffect is enabled, so the camera holds still during
			// the death screen.
			tf.position = new Vector3(target.position.x, 0f, target.position.z);
		}
	}

	public void dFunc(p_ctr value, float deadTime)
	{
		dEffect.enabled = true;
		dLabel[0].enabled = true;
		dLabel[1].enabled = true;
		StartCoroutine(dCount(value, deadTime));
	}

	IEnumerator dCount(p_ctr value, float deadTime)
	{
		float endTime = Time.time + deadTime;
		while (Time.time < endTime)
		{
			// Shows whole seconds rounded up: 4.2 seconds left reads 5, and the loop ends once
			// Time.time reaches endTime.
			dLabel[1].text = Mathf.CeilToInt(endTime - Time.time).ToString();
			yield return null;
		}
		value.p_sta.setRe();
	}
}
