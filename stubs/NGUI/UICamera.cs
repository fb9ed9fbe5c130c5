// Stand-in for NGUI's UICamera: the UI event system; delivers OnPress, OnClick, OnDrag and OnHover to what the host's pointer hits or the host names.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public static Camera currentCamera;
	public static int currentTouchID = -100;	// while delivering: the finger, or -1 for the mouse, a key or the host

	class Pointer { public GameObject pressed; public Vector2 last; public float travel; }
	static Dictionary<int, Pointer> pointers = new Dictionary<int, Pointer>();
	static GameObject hovered;
	const float clickTravel = 10f;	// a press that moved further than this (pixels) is a drag, not a click

	static UICamera()
	{
		Host.BeforeUpdate += Poll;
		Host.Resetting += () => { currentCamera = null; currentTouchID = -100; pointers.Clear(); hovered = null; };
	}

	// The UICamera (enabled or not) whose camera renders the layer, preferring one on that layer itself.
	public static UICamera FindCameraForLayer(int layer)
	{
		UICamera found = null;
		foreach (UICamera uc in Object.FindObjectsOfType<UICamera>())
		{
			Camera c = uc.GetComponent<Camera>();
			if (c != null ? (c.cullingMask & (1 << layer)) == 0 : uc.gameObject.layer != layer) continue;
			if (uc.gameObject.layer == layer) return uc;
			if (found == null) found = uc;
		}
		return found;
	}

	// Host-facing: a press or release of a named object, as if the pointer were on it. False when not delivered.
	public static bool HostPress(GameObject go, bool pressed)
	{
		if (pressed && !Hittable(go)) return false;
		return Deliver(go, "OnPress", pressed, -1);
	}

	// Host-facing: press, release and click on a named object.
	public static bool HostClick(GameObject go)
	{
		if (!Hittable(go) || !Deliver(go, "OnPress", true, -1)) return false;
		Deliver(go, "OnPress", false, -1);
		return Deliver(go, "OnClick", null, -1);
	}

	// Host-facing: a drag of a named object by delta screen pixels.
	public static bool HostDrag(GameObject go, Vector2 delta) { return Deliver(go, "OnDrag", delta, -1); }

	// An object whose colliders are all disabled (a disabled button) cannot be hit.
	static bool Hittable(GameObject go)
	{
		if (go == null) return false;
		Collider[] cols = go.GetComponents<Collider>();
		if (cols.Length == 0) return true;
		foreach (Collider c in cols) if (c.enabled) return true;
		return false;
	}

	// Not delivered to an inactive object, or one whose layer's UICamera is missing or disabled.
	static bool Deliver(GameObject go, string message, object arg, int touchId)
	{
		if (go == null || !go.activeInHierarchy) return false;
		UICamera uc = FindCameraForLayer(go.layer);
		if (uc == null || !uc.isActiveAndEnabled) return false;
		int prevTouch = currentTouchID;
		currentCamera = uc.GetComponent<Camera>();
		currentTouchID = touchId;
		if (arg == null) go.SendMessage(message, SendMessageOptions.DontRequireReceiver);
		else go.SendMessage(message, arg, SendMessageOptions.DontRequireReceiver);
		currentTouchID = prevTouch;
		return true;
	}

	// Each frame before Update: touches (or the mouse when no finger is down) against the colliders the enabled UI cameras see.
	static void Poll()
	{
		List<Camera> cams = new List<Camera>();
		foreach (UICamera uc in Object.FindObjectsOfType<UICamera>())
		{
			Camera c = uc.GetComponent<Camera>();
			if (uc.isActiveAndEnabled && c != null) cams.Add(c);
		}
		cams.Sort((a, b) => b.depth.CompareTo(a.depth));
		if (currentCamera == null && cams.Count > 0) currentCamera = cams[0];

		if (Input.touchCount > 0)
		{
			foreach (Touch t in Input.touches) Process(cams, t.fingerId, t.position, t.phase == TouchPhase.Began, t.phase == TouchPhase.Ended);
			return;
		}
		Vector2 mouse = Input.mousePosition;
		bool down = Input.GetMouseButtonDown(0), up = Input.GetMouseButtonUp(0);
		if (down || pointers.ContainsKey(-1)) Process(cams, -1, mouse, down, up);
		// A device's screen has no hover.
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) return;
		GameObject over = Raycast(cams, mouse);
		if (over == hovered) return;
		if (hovered != null) Deliver(hovered, "OnHover", false, -1);
		hovered = over;
		if (over != null) Deliver(over, "OnHover", true, -1);
	}

	// Press on down, drag deltas while held, release on up and a click if still over the pressed object.
	static void Process(List<Camera> cams, int id, Vector2 pos, bool down, bool up)
	{
		Pointer p;
		pointers.TryGetValue(id, out p);
		if (down)
		{
			p = new Pointer { pressed = Raycast(cams, pos), last = pos };
			pointers[id] = p;
			if (p.pressed != null) Deliver(p.pressed, "OnPress", true, id);
		}
		else if (p != null && pos != p.last)
		{
			Vector2 delta = pos - p.last;
			p.last = pos;
			p.travel += delta.magnitude;
			if (p.pressed != null) Deliver(p.pressed, "OnDrag", delta, id);
		}
		if (!up || p == null) return;
		pointers.Remove(id);
		if (p.pressed == null) return;
		Deliver(p.pressed, "OnPress", false, id);
		if (p.travel <= clickTravel && Raycast(cams, pos) == p.pressed) Deliver(p.pressed, "OnClick", null, id);
	}

	// The nearest enabled collider on a layer the camera renders, through the deepest camera that hits one.
	static GameObject Raycast(List<Camera> cams, Vector2 pos)
	{
		foreach (Camera cam in cams)
		{
			RaycastHit hit;
			if (!Physics.Raycast(cam.ScreenPointToRay(pos), out hit, Mathf.Infinity, cam.cullingMask)) continue;
			currentCamera = cam;
			return hit.collider.gameObject;
		}
		return null;
	}
}
