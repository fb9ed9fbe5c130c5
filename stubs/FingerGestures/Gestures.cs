// Stand-in for FingerGestures 3's gesture records (no shared Gesture base: EasyTouch owns that global name).
using UnityEngine;

public enum ContinuousGesturePhase { Started, Updated, Ended }

public class DragGesture {
	public FingerGestures.IFingerList Fingers { get; internal set; }
	public Vector2 Position { get; internal set; }
	public GameObject Selection { get; internal set; }
	public GestureRecognizer Recognizer { get; internal set; }
	public ContinuousGesturePhase Phase { get; internal set; }
}

public class TapGesture {
	public Vector2 Position { get; internal set; }
	public RaycastHit Hit { get; internal set; }
	public GameObject Selection { get; internal set; }
}
