// Stand-in for NGUI's UIWidget: colour, alpha, size, depth and pivot of a drawn UI element (nothing is drawn).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public enum Pivot { Center, Left, Right }

	public Color color = Color.white;
	public int width = 100;
	public int height = 100;
	public int depth = 0;
	public Pivot pivot = Pivot.Center;

	public float alpha
	{
		get { return color.a; }
		set { Color c = color; c.a = value; color = c; }
	}

	// The widget's rectangle in its own local space, placed by the pivot.
	internal Vector3[] localCorners
	{
		get
		{
			float x0 = pivot == Pivot.Left ? 0f : pivot == Pivot.Right ? -width : -width * 0.5f;
			float y0 = -height * 0.5f;
			return new Vector3[] { new Vector3(x0, y0, 0f), new Vector3(x0, y0 + height, 0f), new Vector3(x0 + width, y0 + height, 0f), new Vector3(x0 + width, y0, 0f) };
		}
	}
}
