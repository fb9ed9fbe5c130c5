// Stand-in for NGUI's NGUIMath: index wrapping and the widget bounds that layouts and scroll views measure.
using UnityEngine;

public static class NGUIMath
{
	public static int RepeatIndex(int val, int max)
	{
		if (max < 1) return 0;
		return ((val % max) + max) % max;
	}

	// Bounds of the enabled widgets under content (itself included), in relativeTo's local space.
	internal static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content)
	{
		bool any = false;
		Bounds b = new Bounds(Vector3.zero, Vector3.zero);
		foreach (UIWidget w in content.GetComponentsInChildren<UIWidget>())
		{
			if (!w.enabled) continue;
			foreach (Vector3 c in w.localCorners)
			{
				Vector3 p = relativeTo.InverseTransformPoint(w.transform.TransformPoint(c));
				if (any) b.Encapsulate(p);
				else { b = new Bounds(p, Vector3.zero); any = true; }
			}
		}
		return b;
	}
}
