// Stand-in for Xft's XWeaponTrail effect: keeps the trail colour; shown while enabled.
using UnityEngine;

namespace Xft
{
	public class XWeaponTrail : MonoBehaviour
	{
		public Color MyColor = Color.white;
	}
}
