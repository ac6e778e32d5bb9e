/*
 * Moves a minimap marker between two modes. While cmr_ctr is not in map view and mg_g.GetInst.egsw
 * is false, Update hides pointObj and places target from the camera controller's transform. A
 * press switches to map view, shows pointObj, takes targetCheck's position as the drag origin and
 * runs OnDrag at once. OnDrag then moves targetCheck to the pointer and copies its clamped local
 * position to target.
 */
using UnityEngine;
using System;



/// <summary>
/// Makes it possible to drag an object with your mouse or touch.
/// </summary>
[AddComponentMenu("NGUI/Interaction/Drag Object")]
public class mg_map : MonoBehaviour
{
	public float minx;
	public float maxx;
	public float miny;
	public float maxy;
	public pmp[] pmpList;
	public tmp[] tmpList;
	public nmp[] nmpList;
	public momp[] mompList;
	public GameObject pointObj;

	// 드래그시 보여질 타겟
	public Transform target;

	//타겟 안쪽으로 드래그 되지 않도록 막을 체크 타겟
	public Transform targetCheck;

	/// <summary>
	/// Scale the dragged object by the specified amount.
	/// </summary>

	public Vector3 scale = Vector3.one;

	public bool mPressed;

	public float radius = 40;

	private Vector3 userInitTouchPos = Vector3.zero;

	public Vector2 position = Vector2.zero;

	public bool centerOnPress = true;

	public float deadZone = 2;

	public float fadeOutAlpha = 0.2f;

	public float fadeOutDelay = 1f;

	public float doubleTapTimeWindow = 0.5f;

	public Camera uiCmr;
	public int tapCount;

	public bool normalize;
	public float ms;

	public float speed = 3f;

	public UIWidget[] widgetsToFade;

	public Transform[] widgetsToCenter;

	public GameObject doubleTapMessageTarget;
	public string doubleTabMethodeName;

	private static mg_map inst = null;
	public static mg_map GetInst()
	{
		return inst;
	}

	void Awake()
	{
		userInitTouchPos = Vector3.zero;
		// GetInst returns whichever instance ran Awake last.
		inst = this;
	}

	void Start()
	{
		pointObj.SetActive (false);
	}

	void Update()
	{
		// 맵으로 들어갔을때 맵 터치가 되기전까진 플레이어는 고정한다.
		if (!cmr_ctr.GetInst.mapView && !mg_g.GetInst.egsw) {

			if (pointObj.GetActive())
				pointObj.SetActive (false);



			// World x and z become map x and y. For example, world (10, y, -4) gives local (27.5,
			// -11, 0).
			target.localPosition = new Vector3 (cmr_ctr.GetInst.tf.position.x * 2.75f, cmr_ctr.GetInst.tf.position.z * 2.75f, 0);
		}
	}

	public void OnPress(bool pressed)
	{
		if(target != null)
		{
			mPressed = pressed;



			// This is set on release as well as on press, so map view stays on after the pointer
			// lifts.
			cmr_ctr.GetInst.mapView = true;

			if(pressed)
			{
				pointObj.SetActive (true);

				StopAllCoroutines();

				tapCount = 1;
			
				Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
				float distance = 0f ;

				Vector3 point = ray.GetPoint(distance);
				point.z = 0f;

				// The origin is targetCheck's current position, not the pointer, so OnDrag
				// measures the offset from there.
				userInitTouchPos = targetCheck.position;

				OnDrag (Vector2.zero);




			}
		}
	}

	/// <summary>
	/// Handler function that's called by NGUI when dragging occurs.
	/// </summary>
	public void OnDrag(Vector2 delta)
	{
			Ray ray = UICamera.currentCamera.ScreenPointToRay(UICamera.lastEventPosition);
			float distance = 0f ;
			Vector3 point = ray.GetPoint(distance);

			Vector3 posDiff;

			posDiff = point - userInitTouchPos;

			// Scale is applied along targetCheck's own axes. A zero x and y difference skips it
			// and leaves z as computed.
			if(posDiff.x != 0 || posDiff.y != 0)
			{
				posDiff = targetCheck.InverseTransformDirection(posDiff);
				posDiff.Scale(scale);
				posDiff = targetCheck.TransformDirection(posDiff);
				posDiff.z = 0;
			}


		targetCheck.position = userInitTouchPos + posDiff;


		Vector3 pos = targetCheck.localPosition;


		// Only target is clamped. With minx -100 and maxx 100, x = 130 becomes 100, while
		// targetCheck keeps 130.
		if (pos.x < minx)
			pos.x = minx;
		if (pos.x > maxx)
			pos.x = maxx;
		if (pos.y < miny)
			pos.y = miny;
		if (pos.y > maxy)
			pos.y =  maxy;

		target.localPosition = pos;
	}

	public void Disable()
	{
		gameObject.SetActive(false);
	}

}
