// Stand-in for NGUI's EventDelegate: a target and a method name (and optional arguments), called through the engine's reflection.
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public MonoBehaviour target;
	public string methodName;
	public object[] parameters;

	public EventDelegate() { }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute()
	{
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		return Engine.Call(target, methodName, parameters ?? new object[0]);
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate d in list.ToArray()) if (d != null) d.Execute();
	}
}
