// Stand-in for NGUI's UIGrid: lays out its active children in fixed-size cells, in sibling order or sorted by name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal }

	public Arrangement arrangement = Arrangement.Horizontal;
	public int maxPerLine = 0;	// cells a line before wrapping; 0 is one line
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public bool sorted = false;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	internal static List<Transform> ActiveChildren(Transform parent, bool sorted)
	{
		List<Transform> list = new List<Transform>();
		foreach (Transform t in parent) if (t.gameObject.activeSelf) list.Add(t);
		if (sorted) list = list.OrderBy(t => t.name, System.StringComparer.Ordinal).ToList();	// stable
		return list;
	}

	public void Reposition() { Layout(ActiveChildren(transform, sorted)); }

	// Lays out the others as if t were gone (its Destroy only lands at the end of the frame).
	public bool RemoveChild(Transform t)
	{
		List<Transform> list = ActiveChildren(transform, sorted);
		if (!list.Remove(t)) return false;
		Layout(list);
		return true;
	}

	void Layout(List<Transform> list)
	{
		for (int i = 0; i < list.Count; i++)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			float z = list[i].localPosition.z;
			list[i].localPosition = arrangement == Arrangement.Horizontal
				? new Vector3(cellWidth * x, -cellHeight * y, z)
				: new Vector3(cellWidth * y, -cellHeight * x, z);
		}
	}
}
