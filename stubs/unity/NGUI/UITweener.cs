// Stand-in for NGUI's tweens (UITweener, TweenAlpha, TweenPosition, TweenColor): run over simulated time from 'from' to 'to', then stop and run onFinished.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// There is no style or animation curve here, so a tween runs once, linearly. NGUI's UITweener can
/// also loop or ping-pong and shapes its progress with its curve.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float delay = 0f, duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();
	float tweenFactor;
	float dir = 1f, startTime;
	bool started;

	protected abstract void OnUpdate(float factor);

	void Update()
	{
		float dt = Time.deltaTime;
		if (!started) { dt = 0f; started = true; startTime = Time.time + delay; }
		if (Time.time < startTime) return;
		tweenFactor += (duration > 0f ? dt / duration : 1f) * dir;
		bool end = dir > 0f ? tweenFactor >= 1f : tweenFactor <= 0f;
		tweenFactor = Mathf.Clamp01(tweenFactor);
		OnUpdate(tweenFactor);
		if (end) { enabled = false; EventDelegate.Execute(onFinished); }
	}

	public void Play(bool forward) { dir = forward ? 1f : -1f; if (!enabled) { started = false; enabled = true; } }
	public void ResetToBeginning() { started = false; tweenFactor = dir < 0f ? 1f : 0f; OnUpdate(tweenFactor); }
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void OnUpdate(float f) { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.alpha = Mathf.Lerp(from, to, f); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white, to = Color.white;
	protected override void OnUpdate(float f) { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = Color.Lerp(from, to, f); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void OnUpdate(float f)
	{
		Vector3 p = Vector3.Lerp(from, to, f);
		transform.localPosition = p;
	}
}
