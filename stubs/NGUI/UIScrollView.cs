// Stand-in for NGUI's UIScrollView: moves its panel (transform and clip offset) over the bounds of the widgets it holds.
using UnityEngine;

public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical }

	public Movement movement = Movement.Horizontal;
	public UIProgressBar horizontalScrollBar;	// follows the view, and moves it when its value changes
	bool mIgnoreBar;

	// Like NGUI's required component: the panel is on the same object.
	internal UIPanel panel
	{
		get
		{
			UIPanel p = GetComponent<UIPanel>();
			return p != null ? p : gameObject.AddComponent<UIPanel>();
		}
	}

	internal bool canMoveHorizontally { get { return movement != Movement.Vertical; } }
	internal bool canMoveVertically { get { return movement != Movement.Horizontal; } }
	internal Bounds bounds { get { return NGUIMath.CalculateRelativeWidgetBounds(transform, transform); } }

	public bool shouldMoveHorizontally
	{
		get { return canMoveHorizontally && Mathf.RoundToInt(bounds.size.x - panel.finalClipRegion.z) > 0; }
	}

	void Start()
	{
		if (horizontalScrollBar != null) EventDelegate.Add(horizontalScrollBar.onChange, OnScrollBar);
	}

	void OnScrollBar()
	{
		if (!mIgnoreBar) SetDragAmount(horizontalScrollBar.value, 0f, false);
	}

	// Content's top left in the view's top left.
	public void ResetPosition() { SetDragAmount(0f, 0f, true); }

	// 0 shows the content's left (top) edge at the view's left (top) edge, 1 its right (bottom) edge at the view's.
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		if (b.min.x == b.max.x || b.min.y == b.max.y) return;
		Vector4 clip = panel.finalClipRegion;
		float hx = clip.z * 0.5f, hy = clip.w * 0.5f;
		float ox = Mathf.Lerp(b.min.x + hx, b.max.x - hx, x);
		float oy = Mathf.Lerp(b.max.y - hy, b.min.y + hy, y);
		Move(new Vector3(canMoveHorizontally ? clip.x - ox : 0f, canMoveVertically ? clip.y - oy : 0f, 0f));
		if (updateScrollbars) UpdateScrollbars();
	}

	public void MoveRelative(Vector3 relative)
	{
		Move(relative);
		UpdateScrollbars();
	}

	// Content moves by relative while the clip region stays where it is on screen.
	void Move(Vector3 relative)
	{
		transform.localPosition += relative;
		UIPanel p = panel;
		p.clipOffset = new Vector2(p.clipOffset.x - relative.x, p.clipOffset.y - relative.y);
	}

	void UpdateScrollbars()
	{
		if (horizontalScrollBar == null) return;
		Bounds b = bounds;
		Vector4 clip = panel.finalClipRegion;
		float range = b.size.x - clip.z;
		mIgnoreBar = true;
		horizontalScrollBar.value = range > 0f ? (clip.x - clip.z * 0.5f - b.min.x) / range : 0f;
		mIgnoreBar = false;
	}
}
