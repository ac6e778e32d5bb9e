/*
 * Turns NGUI press and drag events into a knob offset clamped to radius and a four-way direction,
 * read by other code through the static instance that Awake sets; releasing the press recentres
 * everything.
 */
using UnityEngine;

// 이동 조이스틱 (NGUI OnPress / OnDrag)
public class UIJoystick : MonoBehaviour {
	public enum direction { none, up, down, left, right }

	static UIJoystick inst = null;
	public static UIJoystick GetInst() { return inst; }

	public Transform target;
	public Transform dirObj;
	public float radius = 40f;
	public float deadZone = 2f;
	public bool mPressed = false;
	public Vector2 position = Vector2.zero;
	public direction dirTemp = direction.none;

	void Awake() { inst = this; }

	public void OnPress(bool pressed)
	{
		mPressed = pressed;
		if (!pressed) ResetJoystick();
	}

	public void OnDrag(Vector2 delta)
	{
		// Adds the drag delta to the current knob offset, limits the result to radius, and snaps
		// anything shorter than deadZone back to the centre.
		Vector3 pos = Vector3.ClampMagnitude(target.localPosition + (Vector3)delta, radius);
		pos.z = 0;
		if (pos.magnitude < deadZone) pos = Vector3.zero;
		target.localPosition = pos;
		position = pos;
		// The larger axis decides the direction; a tie such as (3, 3) falls through to the
		// vertical branch and gives up.
		if (position == Vector2.zero) dirTemp = direction.none;
		else if (Mathf.Abs(position.x) > Mathf.Abs(position.y)) dirTemp = position.x > 0 ? direction.right : direction.left;
		else dirTemp = position.y > 0 ? direction.up : direction.down;
	}

	void ResetJoystick()
	{
		position = Vector2.zero;
		target.localPosition = Vector3.zero;
		dirTemp = direction.none;
	}
}
