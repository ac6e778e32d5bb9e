/*
 * Holds minimap marker data: the followed transform, its own transform, and the sprite that b_n
 * tints.
 */
using UnityEngine;

public class nmp : MonoBehaviour
{
	public Transform target;
	public Transform tf;
	public UISprite sprite;
}
