/*
 * Holds a followed transform, its own transform and a sprite, in the same shape as nmp.
 */
using UnityEngine;

public class tmp : MonoBehaviour
{
	public Transform target;
	public Transform tf;
	public UISprite sprite;
}
