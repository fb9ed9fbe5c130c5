// Stand-in for UnityEngine's Input and Touch: reports the touches, mouse, keys and axes the host set, with per-frame phases.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public struct Touch
	{
		internal int id;
		internal Vector2 pos;
		internal TouchPhase ph;

		public int fingerId { get { return id; } }
		public Vector2 position { get { return pos; } }
		public TouchPhase phase { get { return ph; } }
	}

	public static class Input
	{
		// What the host set (raw) and what this frame reports.
		class Finger { public int id; public Vector2 pos, last; public bool up, reported; }
		static readonly List<Finger> fingers = new List<Finger>();
		static readonly List<Touch> frameTouches = new List<Touch>();
		static Vector2 rawMouse;
		static bool rawButton, held, wasHeld;
		static Vector3 mouse;
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 is tracked, so buttons 1 and 2 always read false here, unlike Unity, which
		/// reports the right and middle buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }
		public static Touch[] touches { get { return frameTouches.ToArray(); } }
		public static int touchCount { get { return frameTouches.Count; } }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// An axis the host never set reads 0 here, unlike Unity, which throws an ArgumentException
		/// for an axis name not set up in its input settings.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0f; }

		internal static void SetTouch(int fingerId, Vector2 pos)
		{
			Finger f = fingers.Find(x => x.id == fingerId && !x.up);
			if (f == null) fingers.Add(f = new Finger { id = fingerId, pos = pos, last = pos });
			f.pos = pos;
		}
		internal static void EndTouch(int fingerId)
		{
			Finger f = fingers.Find(x => x.id == fingerId && !x.up);
			if (f != null) f.up = true;
		}
		internal static void SetMouse(Vector2 pos, bool down) { rawMouse = pos; rawButton = down; }
		internal static void PressKey(KeyCode key) { pressed.Add(key); }
		internal static void SetAxis(string name, float value) { axes[name] = value; }

		// Start of a frame: a new finger is Began, then Moved or Stationary, an ended one is Ended for one frame.
		internal static void BeginFrame()
		{
			frameTouches.Clear();
			foreach (Finger f in fingers.ToArray()) {
				Touch t = new Touch { id = f.id, pos = f.pos };
				if (!f.reported) { t.ph = TouchPhase.Began; f.reported = true; }
				else if (f.up) { t.ph = TouchPhase.Ended; fingers.Remove(f); }
				else if (f.pos != f.last) { t.ph = TouchPhase.Moved; }
				else t.ph = TouchPhase.Stationary;
				f.last = f.pos;
				frameTouches.Add(t);
			}
			wasHeld = held;
			if (frameTouches.Count > 0) {
				rawMouse = frameTouches[0].pos;
				held = frameTouches[0].ph != TouchPhase.Ended;
			}
			else held = rawButton;
			mouse = new Vector3(rawMouse.x, rawMouse.y, 0f);
			keys.Clear();
			keys.UnionWith(pressed);
			pressed.Clear();
		}

		internal static void Clear()
		{
			fingers.Clear(); frameTouches.Clear(); pressed.Clear(); keys.Clear(); axes.Clear();
			rawMouse = Vector2.zero; mouse = Vector3.zero; rawButton = held = wasHeld = false;
		}
	}
}
