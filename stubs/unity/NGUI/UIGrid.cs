// Stand-in for NGUI's UIGrid: Reposition lays the active children out in rows of maxPerLine cells, sorted as asked.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Sorting { None, Alphabetic, Number }
	public Sorting sorting = Sorting.None;
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine = 0;

	static int Num(Transform t) { int n; return int.TryParse(t.name, out n) ? n : 0; }

	public void Reposition()
	{
		List<Transform> list = new List<Transform>();
		for (int i = 0; i < transform.childCount; i++)
			if (transform.GetChild(i).gameObject.activeSelf) list.Add(transform.GetChild(i));
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Number) list.Sort((a, b) => Num(a).CompareTo(Num(b)));
		for (int i = 0; i < list.Count; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i, y = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(x * cellWidth, -y * cellHeight, list[i].localPosition.z);
		}
	}
}
