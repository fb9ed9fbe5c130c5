// Stand-in for FingerGestures (touch gesture library, 3.x with a 2.x tap event): finger tracking from Input's touches and mouse.
using System.Collections.Generic;
using UnityEngine;

public class FingerGestures : MonoBehaviour {
	public class Finger {
		public int Index { get; internal set; }
		public Vector2 Position { get; internal set; }
		public bool IsDown { get; internal set; }
		internal Vector2 StartPosition;
		internal float StartTime;
		internal bool Began, Ended;	// this frame
	}

	public interface IFingerList { Finger this[int index] { get; } }
	internal class FingerList : List<Finger>, IFingerList { }

	public delegate void FingerTapEventHandler(int fingerIndex, Vector2 fingerPos);
	public static event FingerTapEventHandler OnFingerTap;	// raised by the FingerGestures component's Update

	public const float TapTime = 0.3f;		// seconds from down to up, at most
	public const float TapDistance = 10f;	// pixels from the start position, at most

	static readonly Finger[] fingers = new Finger[10];
	static int polledFrame = -1;

	static FingerGestures() {
		for (int i = 0; i < fingers.Length; i++) fingers[i] = new Finger { Index = i };
		Host.Resetting += () => {
			OnFingerTap = null; polledFrame = -1;
			for (int i = 0; i < fingers.Length; i++) fingers[i] = new Finger { Index = i };
		};
	}

	public static Finger GetFinger(int index) { Poll(); return fingers[index]; }

	internal static Finger[] Fingers { get { Poll(); return fingers; } }

	internal static bool IsTap(Finger f) {
		return f.Ended && Time.time - f.StartTime <= TapTime && Vector2.Distance(f.Position, f.StartPosition) <= TapDistance;
	}

	// Reads Input once a frame: touches, else the mouse as finger 0.
	static void Poll() {
		if (polledFrame == Time.frameCount) return;
		polledFrame = Time.frameCount;
		bool[] seen = new bool[fingers.Length];
		foreach (Finger f in fingers) f.Began = f.Ended = false;
		Touch[] touches = Input.touches;
		if (touches.Length > 0) {
			foreach (Touch t in touches)
				if (t.fingerId >= 0 && t.fingerId < fingers.Length) { seen[t.fingerId] = true; Track(fingers[t.fingerId], t.position, t.phase != TouchPhase.Ended); }
		} else if (Input.GetMouseButton(0) || fingers[0].IsDown) {
			seen[0] = true; Track(fingers[0], Input.mousePosition, Input.GetMouseButton(0));
		}
		for (int i = 0; i < fingers.Length; i++) if (!seen[i] && fingers[i].IsDown) Track(fingers[i], fingers[i].Position, false);
	}

	static void Track(Finger f, Vector2 pos, bool down) {
		f.Began = down && !f.IsDown;
		f.Ended = !down && f.IsDown;
		f.Position = pos;
		if (f.Began) { f.StartPosition = pos; f.StartTime = Time.time; }
		f.IsDown = down;
	}

	void Update() {
		foreach (Finger f in Fingers)
			if (IsTap(f) && OnFingerTap != null) OnFingerTap(f.Index, f.Position);
	}
}
