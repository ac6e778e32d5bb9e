// Stand-in for NGUI's UIEventTrigger: NGUI's OnPress/OnClick messages run its lists of EventDelegate.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onPress = new List<EventDelegate>();
	public List<EventDelegate> onRelease = new List<EventDelegate>();
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnPress(bool pressed) { EventDelegate.Execute(pressed ? onPress : onRelease); }
	void OnClick() { EventDelegate.Execute(onClick); }
}
