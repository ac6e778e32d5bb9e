// Stand-in for NGUI's UIProgressBar: keeps its value (clamped to 0..1 as NGUI does) and alpha.
using UnityEngine;

public class UIProgressBar : MonoBehaviour
{
	float mValue = 1f;
	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
	public float alpha = 1f;
}
