// Stand-in for NGUI's UICenterOnChild: moves the scroll view above it so a child sits in the view's centre (at once).
using UnityEngine;

public class UICenterOnChild : MonoBehaviour
{
	GameObject mCenteredObject;

	public GameObject centeredObject { get { return mCenteredObject; } }

	// Centres on the active child nearest the view's centre.
	public void Recenter()
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null) return;
		Vector4 clip = sv.panel.finalClipRegion;
		Vector3 centre = sv.transform.TransformPoint(new Vector3(clip.x, clip.y, 0f));
		Transform best = null;
		float min = float.MaxValue;
		foreach (Transform t in transform)
		{
			if (!t.gameObject.activeInHierarchy) continue;
			float d = (t.position - centre).sqrMagnitude;
			if (d < min) { min = d; best = t; }
		}
		if (best != null) CenterOn(best);
	}

	public void CenterOn(Transform target)
	{
		UIScrollView sv = NGUITools.FindInParents<UIScrollView>(gameObject);
		if (sv == null || target == null) return;
		Vector4 clip = sv.panel.finalClipRegion;
		Vector3 offset = sv.transform.InverseTransformPoint(target.position) - new Vector3(clip.x, clip.y, 0f);
		if (!sv.canMoveHorizontally) offset.x = 0f;
		if (!sv.canMoveVertically) offset.y = 0f;
		offset.z = 0f;
		sv.MoveRelative(-offset);
		mCenteredObject = target.gameObject;
	}
}
