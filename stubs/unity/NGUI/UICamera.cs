// Stand-in for NGUI's UICamera: the statics src/ reads about the current touch; the host sets them before sending press/drag events.
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static Vector2 lastEventPosition;
	public static GameObject selectedObject;
}
