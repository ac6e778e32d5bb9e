// Stand-in for NGUI's example UIFollowTarget: keeps the followed target and cameras, placing the object over the target each frame.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
	public Transform target;
	public Camera gameCamera, uiCamera;

	void LateUpdate()
	{
		if (target == null || gameCamera == null || uiCamera == null) return;
		Vector3 p = uiCamera.ViewportToWorldPoint(gameCamera.WorldToViewportPoint(target.position));
		transform.position = p;
	}
}
