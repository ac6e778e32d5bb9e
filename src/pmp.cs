/*
 * Holds the same marker fields as nmp, plus an owning p_ctr and a border sprite.
 */
using UnityEngine;

public class pmp : MonoBehaviour
{
	public p_ctr p_ctr;
	public Transform target;
	public Transform tf;
	public UISprite sprite;
	public UISprite border;
}
