// Stand-in for EasyTouch (Hedgehog Team touch library): turns Input's touches and mouse into its gesture events.
using System.Collections.Generic;
using UnityEngine;

// One finger that is down; EasyTouch.fingers holds it at its finger index while it is down.
public class Finger {
	public Vector2 position;
	internal int index;
	internal Vector2 startPosition;
	internal float startTime;
	internal bool withOthers;	// another finger was down meanwhile: no simple tap
}

public class Gesture {
	public int fingerIndex;
	public int touchCount;
	public Vector2 startPosition;
	public Vector2 position;
	public float deltaPinch;
	public float twistAngle;
	public GameObject pickObject;
}

public class EasyTouch : MonoBehaviour {
	public delegate void TouchStartHandler(Gesture gesture);
	public delegate void TouchDownHandler(Gesture gesture);
	public delegate void TouchUpHandler(Gesture gesture);
	public delegate void SimpleTapHandler(Gesture gesture);
	public delegate void TouchStart2FingersHandler(Gesture gesture);
	public delegate void TouchDown2FingersHandler(Gesture gesture);
	public delegate void TwistHandler(Gesture gesture);
	public delegate void PinchInHandler(Gesture gesture);
	public delegate void PinchOutHandler(Gesture gesture);
	public delegate void PinchEndHandler(Gesture gesture);

	public static event TouchStartHandler On_TouchStart;
	public static event TouchDownHandler On_TouchDown;		// every frame after the start while the finger is down
	public static event TouchUpHandler On_TouchUp;
	public static event SimpleTapHandler On_SimpleTap;		// after On_TouchUp, for a short lone touch that hardly moved
	public static event TouchStart2FingersHandler On_TouchStart2Fingers;
	public static event TouchDown2FingersHandler On_TouchDown2Fingers;
	public static event TwistHandler On_Twist;
	public static event PinchInHandler On_PinchIn;
	public static event PinchOutHandler On_PinchOut;
	public static event PinchEndHandler On_PinchEnd;

	public const float TapTime = 0.3f;		// seconds from down to up, at most
	public const float TapDistance = 10f;	// pixels from the start position, at most

	public static EasyTouch instance { get; private set; }
	public Finger[] fingers = new Finger[10];

	Camera pickCamera;
	bool twoFingers, pinched;
	Vector2 twoStart, lastMid;
	Finger lastFirst;
	float lastDistance, lastAngle;

	static EasyTouch() {
		Host.Resetting += () => {
			instance = null;
			On_TouchStart = null; On_TouchDown = null; On_TouchUp = null; On_SimpleTap = null;
			On_TouchStart2Fingers = null; On_TouchDown2Fingers = null; On_Twist = null;
			On_PinchIn = null; On_PinchOut = null; On_PinchEnd = null;
		};
	}

	void Awake() { instance = this; }
	void OnDestroy() { if (instance == this) instance = null; }

	// The camera whose rays find pickObject; Camera.main when none is set.
	public static void SetCamera(Camera cam) { if (instance) instance.pickCamera = cam; }

	void Update() {
		int n = fingers.Length;
		bool[] seen = new bool[n], down = new bool[n];
		Vector2[] at = new Vector2[n];
		Touch[] touches = Input.touches;
		if (touches.Length > 0) {
			foreach (Touch t in touches) {
				if (t.fingerId < 0 || t.fingerId >= n) continue;
				seen[t.fingerId] = true; at[t.fingerId] = t.position; down[t.fingerId] = t.phase != TouchPhase.Ended;
			}
		} else if (Input.GetMouseButton(0) || fingers[0] != null) {
			seen[0] = true; at[0] = Input.mousePosition; down[0] = Input.GetMouseButton(0);
		}
		// A finger no longer reported is up where it was last seen.
		int count = 0;
		for (int i = 0; i < n; i++) {
			if (!seen[i] && fingers[i] != null) { seen[i] = true; at[i] = fingers[i].position; }
			if (seen[i] && (down[i] || fingers[i] != null)) count++;
			else seen[i] = false;
		}

		List<Finger> held = new List<Finger>();
		for (int i = 0; i < n; i++) {
			if (!seen[i]) continue;
			Finger f = fingers[i];
			if (f == null) {
				f = fingers[i] = new Finger { index = i, position = at[i], startPosition = at[i], startTime = Time.time };
				if (count > 1) f.withOthers = true;
				if (On_TouchStart != null) On_TouchStart(Make(f, count));
			} else {
				f.position = at[i];
				if (count > 1) f.withOthers = true;
				if (down[i]) { if (On_TouchDown != null) On_TouchDown(Make(f, count)); }
				else {
					fingers[i] = null;
					if (On_TouchUp != null) On_TouchUp(Make(f, count));
					if (!f.withOthers && Time.time - f.startTime <= TapTime && Vector2.Distance(f.position, f.startPosition) <= TapDistance && On_SimpleTap != null)
						On_SimpleTap(Make(f, count));
				}
			}
			if (down[i]) held.Add(f);
		}

		if (held.Count == 2) {
			Vector2 mid = (held[0].position + held[1].position) * 0.5f, d = held[1].position - held[0].position;
			float distance = d.magnitude, angle = Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg;
			if (!twoFingers) {
				twoFingers = true; pinched = false; twoStart = mid;
				if (On_TouchStart2Fingers != null) On_TouchStart2Fingers(MakeTwo(held[0], mid, 0f, 0f));
			} else {
				if (On_TouchDown2Fingers != null) On_TouchDown2Fingers(MakeTwo(held[0], mid, 0f, 0f));
				float pinch = distance - lastDistance, twist = Mathf.DeltaAngle(lastAngle, angle);
				if (pinch != 0f) pinched = true;
				if (pinch < 0f && On_PinchIn != null) On_PinchIn(MakeTwo(held[0], mid, -pinch, 0f));
				if (pinch > 0f && On_PinchOut != null) On_PinchOut(MakeTwo(held[0], mid, pinch, 0f));
				if (twist != 0f && On_Twist != null) On_Twist(MakeTwo(held[0], mid, 0f, twist));
			}
			lastDistance = distance; lastAngle = angle; lastMid = mid; lastFirst = held[0];
		} else if (twoFingers) {
			twoFingers = false;
			if (pinched && On_PinchEnd != null) On_PinchEnd(MakeTwo(lastFirst, lastMid, 0f, 0f));
		}
	}

	Gesture Make(Finger f, int count) {
		return new Gesture { fingerIndex = f.index, touchCount = count, startPosition = f.startPosition, position = f.position, pickObject = Pick(f.position) };
	}

	Gesture MakeTwo(Finger first, Vector2 mid, float pinch, float twist) {
		return new Gesture { fingerIndex = first.index, touchCount = 2, startPosition = twoStart, position = mid, deltaPinch = pinch, twistAngle = twist, pickObject = Pick(mid) };
	}

	// The object under a screen point: a physics ray from the EasyTouch camera.
	GameObject Pick(Vector2 screenPos) {
		Camera cam = pickCamera ? pickCamera : Camera.main;
		RaycastHit hit;
		// The ray hits colliders on every layer with no mask. EasyTouch itself limits picking to
		// its pickable layers.
		if (cam && Physics.Raycast(cam.ScreenPointToRay(screenPos), out hit, Mathf.Infinity)) return hit.collider.gameObject;
		return null;
	}
}
