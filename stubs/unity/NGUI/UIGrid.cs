// Stand-in for NGUI's UIGrid: Reposition lays the active children out in one row of NGUI's default 200-wide cells, sorted as asked.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Number }
	public Sorting sorting = Sorting.None;

	static int Num(Transform t) { int n; return int.TryParse(t.name, out n) ? n : 0; }

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeSelf) list.Add(transform.GetChild(i));
		if (sorting == Sorting.Number) list.Sort((a, b) => Num(a).CompareTo(Num(b)));
		for (int i = 0; i < list.Count; i++)
			list[i].localPosition = new Vector3(i * 200f, 0f, list[i].localPosition.z);
	}
}
