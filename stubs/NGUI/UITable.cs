// Stand-in for NGUI's UITable: lays out its active children in columns sized by the widgets they hold.
using System.Collections.Generic;
using UnityEngine;

public class UITable : MonoBehaviour
{
	public int columns = 0;	// 0 puts every child on one row
	public Vector2 padding = Vector2.zero;
	public bool sorted = false;
	public bool repositionNow = false;

	void Start() { Reposition(); }

	void Update()
	{
		if (!repositionNow) return;
		repositionNow = false;
		Reposition();
	}

	// Rows go down; each child's widget bounds sit at the top left of its cell.
	public void Reposition()
	{
		List<Transform> list = UIGrid.ActiveChildren(transform, sorted);
		if (list.Count == 0) return;
		int cols = columns > 0 ? columns : list.Count;
		Bounds[] b = new Bounds[list.Count];
		float[] colW = new float[cols];
		float[] rowH = new float[(list.Count + cols - 1) / cols];
		for (int i = 0; i < list.Count; i++)
		{
			b[i] = NGUIMath.CalculateRelativeWidgetBounds(transform, list[i]);
			b[i].center -= list[i].localPosition;	// relative to the child's position, in the table's space
			colW[i % cols] = Mathf.Max(colW[i % cols], b[i].size.x);
			rowH[i / cols] = Mathf.Max(rowH[i / cols], b[i].size.y);
		}
		float y = padding.y;
		for (int r = 0; r < rowH.Length; r++)
		{
			float x = padding.x;
			for (int c = 0; c < cols && r * cols + c < list.Count; c++)
			{
				int i = r * cols + c;
				list[i].localPosition = new Vector3(x - b[i].min.x, -y - b[i].max.y, list[i].localPosition.z);
				x += colW[c] + padding.x * 2f;
			}
			y += rowH[r] + padding.y * 2f;
		}
	}
}
