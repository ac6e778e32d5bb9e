// Stand-in for NGUI's UIEventTrigger: NGUI's OnClick message runs its list of EventDelegate.
using System.Collections.Generic;
using UnityEngine;

public class UIEventTrigger : MonoBehaviour
{
	public List<EventDelegate> onClick = new List<EventDelegate>();

	void OnClick() { EventDelegate.Execute(onClick); }
}
