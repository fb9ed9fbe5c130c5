// Stand-in for the engine's player loop: the host's API (frames, time, devices, folders, recordings) and the life cycle.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Host
	{
		static Host() { NativeResolver.Install(); }

		internal static event Action Resetting, BeforeUpdate;

		/// <summary>
		/// Every frame lasts exactly this long in this stub, scaled only by timeScale, while in
		/// Unity deltaTime follows the real time each frame took.
		/// </summary>
		public static float FrameTime = 1f / 30f;
		public static RuntimePlatform Platform = RuntimePlatform.Android;
		public static string PersistentDataPath, StreamingAssetsPath, ResourcesPath;
		public static NetworkReachability InternetReachability = NetworkReachability.NotReachable;
		public static SystemLanguage SystemLanguage = SystemLanguage.English;
		public static int SystemMemorySize = 2048;
		public static Action<string> LevelLoader;

		// What the app asked of the device.
		public static readonly List<string> Log = new List<string>(), OpenedUrls = new List<string>(), LevelRequests = new List<string>();
		public static bool QuitRequested;

		internal static int screenWidth = 768, screenHeight = 1366;
		public static void SetScreen(int w, int h) { screenWidth = w; screenHeight = h; }

		public static void SetTouch(int fingerId, Vector2 screenPos) { Input.SetTouch(fingerId, screenPos); }
		public static void EndTouch(int fingerId) { Input.EndTouch(fingerId); }
		public static void SetMouse(Vector2 pos, bool button0Down) { Input.SetMouse(pos, button0Down); }
		public static void PressKey(KeyCode key) { Input.PressKey(key); }
		public static void SetAxis(string axisName, float value) { Input.SetAxis(axisName, value); }

		// A prefab: kept out of the scene (no messages, not found), Instantiate makes live copies of it.
		public static GameObject MakePrefab(GameObject root)
		{
			root.prefab = true;
			root.active = true;
			Sync(root);
			return root;
		}

		internal static AsyncOperation DoneOperation() { return new AsyncOperation(true); }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Component> pendingStart = new List<Component>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();

		// Everything goes at once (no messages); time, input and recordings start again; PlayerPrefs are read from the file.
		public static void Reset()
		{
			foreach (GameObject go in objects) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear(); pendingStart.Clear(); pendingDestroy.Clear();
			foreach (Coroutine co in coroutines) co.stopped = true;
			coroutines.Clear();
			Time.Clear();
			Input.Clear();
			Random.rng = new System.Random(0);
			Application.level = "";
			Application.pendingLevel = null;
			Application.additive.Clear();
			Log.Clear(); OpenedUrls.Clear(); LevelRequests.Clear();
			QuitRequested = false;
			PlayerPrefs.Unload();
			PlayerPrefs.Load();
			if (Resetting != null) Resetting();
		}

		public static void Step(int frames) { for (int i = 0; i < frames; i++) Step(); }
		// Steps until Time.time has advanced that much (by real time while timeScale is 0).
		public static void Run(float seconds)
		{
			float end = Time.t + seconds - 1e-5f, realEnd = Time.real + seconds - 1e-5f;
			while (Time.t < end && (Time.timeScale > 0f || Time.real < realEnd)) Step();
		}

		public static void Step()
		{
			Time.Advance(FrameTime);
			Input.BeginFrame();
			foreach (var kv in Application.additive.ToArray()) {
				Application.additive.Remove(kv);
				if (LevelLoader != null) LevelLoader(kv.Key);
				kv.Value.done = true;
			}
			RunStarts();
			if (BeforeUpdate != null) BeforeUpdate();
			Broadcast(Messages.Update);
			Resume(false);
			Broadcast(Messages.LateUpdate);
			// OnGUI is sent once per frame in this stub, while Unity sends it several times per
			// frame, once for each GUI event such as layout and repaint.
			Broadcast(Messages.OnGUI);
			Resume(true);
			for (int n = 0; n < 10; n++) {
				var due = pendingDestroy.FindAll(d => Time.t >= d.Value - 1e-5f);
				if (due.Count == 0) break;
				pendingDestroy.RemoveAll(d => Time.t >= d.Value - 1e-5f);
				foreach (var d in due) DestroyNow(d.Key);
			}
			string level = Application.pendingLevel;
			if (level != null) {
				Application.pendingLevel = null;
				foreach (GameObject go in objects.ToArray())
					if (go.transform.p == null && !go.dontDestroy && !go.destroyed) DestroyNow(go);
				Application.level = level;
				if (LevelLoader != null) LevelLoader(level);
			}
		}

		static void RunStarts()
		{
			for (int n = 0; n < 10 && pendingStart.Count > 0; n++) {
				Component[] list = pendingStart.ToArray();
				pendingStart.Clear();
				foreach (Component c in list) {
					if (c.destroyed || c.started || !c.raised) continue;
					c.started = true;
					MethodInfo m = Messages.Of(c, Messages.Start);
					if (m == null) continue;
					object r = Call(c, m, null);
					if (r is IEnumerator && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, (IEnumerator)r, null);
				}
			}
		}

		static void Broadcast(int message)
		{
			foreach (GameObject go in objects.ToArray()) {
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components.ToArray()) {
					if (!c.raised || !c.started || c.destroyed) continue;
					MethodInfo m = Messages.Of(c, message);
					if (m != null) Call(c, m, null);
				}
			}
		}

		// Brings every component below root in line with its object's active state: Awake once, OnEnable / OnDisable.
		internal static void Sync(GameObject root)
		{
			foreach (GameObject go in root.Tree())
				foreach (Component c in go.components.ToArray()) SyncComponent(c);
		}
		internal static void SyncComponent(Component c)
		{
			if (c.destroyed || c.go == null || c is Transform) return;
			if (c.go.activeInHierarchy) {
				if (!c.awoken) {
					c.awoken = true;
					Call(c, Messages.Of(c, Messages.Awake), null);
					if (c.destroyed || !c.go.activeInHierarchy) return;
				}
				if (c.IsEnabled && !c.raised) {
					c.raised = true;
					if (!c.started) pendingStart.Add(c);
					Call(c, Messages.Of(c, Messages.OnEnable), null);
				}
				else if (!c.IsEnabled && c.raised) {
					c.raised = false;
					Call(c, Messages.Of(c, Messages.OnDisable), null);
				}
			}
			else {
				if (c.raised) {
					c.raised = false;
					Call(c, Messages.Of(c, Messages.OnDisable), null);
				}
				if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
			}
		}

		// Calls a script's method; an exception is logged and the frame goes on, as in the engine.
		internal static object Call(Component c, MethodInfo m, object[] args)
		{
			if (m == null) return null;
			try { return m.Invoke(c, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); }
			return null;
		}
		static void LogException(Exception e)
		{
			Debug.LogError(e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e);
		}

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			int i = pendingDestroy.FindIndex(d => ReferenceEquals(d.Key, obj));
			if (i < 0) pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.t + delay));
			else if (Time.t + delay < pendingDestroy[i].Value) pendingDestroy[i] = new KeyValuePair<Object, float>(obj, Time.t + delay);
		}
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			GameObject root = obj as GameObject;
			Component comp = obj as Component;
			if (root != null) {
				List<GameObject> tree = root.Tree();
				foreach (GameObject go in tree)
					foreach (Component c in go.components.ToArray())
						if (c.raised && !c.destroyed) { c.raised = false; Call(c, Messages.Of(c, Messages.OnDisable), null); }
				foreach (GameObject go in tree)
					foreach (Component c in go.components.ToArray()) Kill(c);
				if (root.transform.p != null) root.transform.p.children.Remove(root.transform);
				foreach (GameObject go in tree) { go.destroyed = true; objects.Remove(go); }
			}
			else if (comp is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (comp != null) { Kill(comp); comp.go.components.Remove(comp); }
			else obj.destroyed = true;
		}
		static void Kill(Component c)
		{
			if (c.destroyed) return;
			if (c.raised) { c.raised = false; Call(c, Messages.Of(c, Messages.OnDisable), null); }
			if (c.awoken) Call(c, Messages.Of(c, Messages.OnDestroy), null);
			if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, co => true);
			c.destroyed = true;
		}

		// Coroutines run at once to their first yield, then resume after Update (or at the end of the frame).
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			if (routine == null) return null;
			if (!owner || !owner.go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, method = method };
			coroutines.Add(co);
			Advance(co);
			return co;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co)) { co.stopped = true; coroutines.Remove(co); }
		}

		static void Advance(Coroutine co)
		{
			if (co.finished) return;
			if (!co.owner) { co.stopped = true; coroutines.Remove(co); return; }
			bool more = false;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { LogException(e); }
			if (co.finished) return;
			if (!more) {
				co.done = true;
				coroutines.Remove(co);
				foreach (Coroutine w in co.waiters.ToArray()) Advance(w);
				return;
			}
			object y = co.routine.Current;
			if (y is IEnumerator) y = StartCoroutine(co.owner, (IEnumerator)y, null);
			Coroutine child = y as Coroutine;
			if (child != null && !child.finished) child.waiters.Add(co);
			else if (child != null) y = null;   // already over: go on next frame
			co.wait = y;
			co.frame = Time.frames;
			if (y is WaitForSeconds) co.until = Time.t + ((WaitForSeconds)y).seconds;
		}

		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray()) {
				if (co.finished) continue;
				object w = co.wait;
				bool ready;
				if (w is Coroutine) ready = false;   // its child resumes it
				else if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || co.frame >= Time.frames) ready = false;
				else if (w is WaitForSeconds) ready = Time.t >= co.until - 1e-5f;
				else if (w is IEngineWait) ready = !((IEngineWait)w).KeepWaiting;
				else ready = true;
				if (ready) Advance(co);
			}
		}
	}
}
