// Stand-in for NGUI's UIPanel: the panel that holds widgets, with the clip region that scroll views move.
using UnityEngine;

public class UIPanel : MonoBehaviour
{
	public bool showInPanelTool = true;
	// Clip region in the panel's local space: centre x, y and size z, w; a zero size shows the whole screen.
	public Vector4 baseClipRegion = Vector4.zero;
	public Vector2 clipOffset = Vector2.zero;

	public static UIPanel Find(Transform trans) { return NGUITools.FindInParents<UIPanel>(trans); }

	// Rebuilding draw calls is the renderer's job, which is not rebuilt.
	public void Refresh() { }

	// The visible region in local space (centre and size), the screen in UI units when unclipped.
	internal Vector4 finalClipRegion
	{
		get
		{
			float w = baseClipRegion.z, h = baseClipRegion.w;
			if (w <= 0f || h <= 0f)
			{
				UIRoot root = NGUITools.FindInParents<UIRoot>(transform);
				float f = root != null ? root.activeHeight / (float)Screen.height : 1f;
				w = Screen.width * f;
				h = Screen.height * f;
			}
			return new Vector4(baseClipRegion.x + clipOffset.x, baseClipRegion.y + clipOffset.y, w, h);
		}
	}
}
