// Stand-in for FingerGestures 3's recognizers and ScreenRaycaster: taps and drags from the fingers, sent as OnTap/OnDrag messages.
using UnityEngine;

public class ScreenRaycaster : MonoBehaviour {
	public Camera[] Cameras;

	// A physics ray through the screen point from the first camera, else Camera.main.
	internal bool Raycast(Vector2 screenPos, out RaycastHit hit) {
		Camera cam = Cameras != null && Cameras.Length > 0 ? Cameras[0] : Camera.main;
		hit = new RaycastHit();
		return cam && Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, Mathf.Infinity);
	}
}

public class GestureRecognizer : MonoBehaviour {
	public ScreenRaycaster Raycaster;	// a ScreenRaycaster on the same object when left empty

	protected virtual void Awake() { if (!Raycaster) Raycaster = GetComponent<ScreenRaycaster>(); }

	protected GameObject Pick(Vector2 screenPos, out RaycastHit hit) {
		hit = new RaycastHit();
		if (Raycaster) return Raycaster.Raycast(screenPos, out hit) ? hit.collider.gameObject : null;
		Camera cam = Camera.main;
		return cam && Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, Mathf.Infinity) ? hit.collider.gameObject : null;
	}

	// To this object, and to the selection when it is another one.
	protected void Send(string message, object gesture, GameObject selection) {
		gameObject.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
		if (selection && selection != gameObject) selection.SendMessage(message, gesture, SendMessageOptions.DontRequireReceiver);
	}
}

public class TapRecognizer : GestureRecognizer {
	void Update() {
		foreach (FingerGestures.Finger f in FingerGestures.Fingers) {
			if (!FingerGestures.IsTap(f)) continue;
			RaycastHit hit;
			GameObject selection = Pick(f.Position, out hit);
			Send("OnTap", new TapGesture { Position = f.Position, Hit = hit, Selection = selection }, selection);
		}
	}
}

// One-finger drags: a drag starts once the finger has moved more than FingerGestures.TapDistance from where it went down.
public class DragRecognizer : GestureRecognizer {
	DragGesture[] drags = new DragGesture[10];

	void Update() {
		foreach (FingerGestures.Finger f in FingerGestures.Fingers) {
			DragGesture g = drags[f.Index];
			if (g == null) {
				if (!f.IsDown || Vector2.Distance(f.Position, f.StartPosition) <= FingerGestures.TapDistance) continue;
				RaycastHit hit;
				g = drags[f.Index] = new DragGesture { Fingers = new FingerGestures.FingerList { f }, Recognizer = this, Selection = Pick(f.StartPosition, out hit), Phase = ContinuousGesturePhase.Started };
			} else g.Phase = f.IsDown ? ContinuousGesturePhase.Updated : ContinuousGesturePhase.Ended;
			g.Position = f.Position;
			if (!f.IsDown) drags[f.Index] = null;
			Send("OnDrag", g, g.Selection);
		}
	}
}
