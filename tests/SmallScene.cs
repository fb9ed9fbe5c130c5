// Small scenes that the host builds around the room, game and effect scripts.
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SmallScene : IDisposable
{
	/// <summary>
	/// Set by MainCamera; ScreenOf and the Tap overload that takes an object need MainCamera to
	/// have been called first.
	/// </summary>
	protected Camera cam;

	public SmallScene()
	{
		// Each test gets its own GUID folder for persistent data, and Reset runs only after both
		// paths are set.
		Host.PersistentDataPath = Path.Combine(Path.GetTempPath(), "colouring-tests", Guid.NewGuid().ToString());
		Host.ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
		Host.Reset();
	}

	// Host settings outlive Host.Reset: the next test gets the defaults back.
	public void Dispose()
	{
		// Puts back the defaults: no level loader, Android, a 768x1366 screen and 30 frames a
		// second.
		Host.LevelLoader = null; Host.Platform = RuntimePlatform.Android; Host.SetScreen(768, 1366); Host.FrameTime = 1f / 30f;
	}

	protected static GameObject Make(string name, GameObject parent = null, float x = 0f, float y = 0f, bool active = true)
	{
		GameObject go = new GameObject(name);
		go.SetActive(active);
		// Parenting with worldPositionStays false keeps the local values, and x and y then become
		// the local position at z 0.
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = new Vector3(x, y, 0f);
		return go;
	}

	// An object that taps and rays can hit.
	protected static GameObject Box(string name, float x, float y, bool active = true)
	{
		GameObject go = Make(name, null, x, y, active);
		go.AddComponent<BoxCollider>();
		return go;
	}

	protected Camera MainCamera(float size = 5f)
	{
		GameObject go = Make("Main Camera", null, 0f, 0f);
		go.tag = "MainCamera";
		// The camera sits at z -10 facing +z toward objects at z 0, and size is half of the view
		// height in world units.
		go.transform.position = new Vector3(0f, 0f, -10f);
		cam = go.AddComponent<Camera>();
		cam.orthographic = true;
		cam.orthographicSize = size;
		return cam;
	}

	protected Vector2 ScreenOf(GameObject go) { return cam.WorldToScreenPoint(go.transform.position); }

	// A short touch: down one frame, up the next.
	protected void Tap(GameObject go) { Tap(ScreenOf(go)); }
	/// <summary>
	/// Touch down in one frame and up in the next, so a tap takes two steps.
	/// </summary>
	protected static void Tap(Vector2 p) { Host.SetTouch(0, p); Host.Step(); Host.EndTouch(0); Host.Step(); }

	protected static Animation Anim(GameObject go, float length, params string[] states)
	{
		Animation a = go.AddComponent<Animation>();
		foreach (string s in states) a.AddClip(new AnimationClip { length = length }, s);
		return a;
	}

	protected static AudioClip Clip(string name, float seconds = 1f) { return SceneBuilder.Clip(name, seconds); }
	/// <summary>
	/// Counts every play of that exact clip object.
	/// </summary>
	protected static int Played(AudioClip clip) { return Host.SoundsPlayed.FindAll(c => c == clip).Count; }
	protected static Material Mat() { return new Material(Shader.Find("Diffuse")); }
	protected static void NoErrors() { Assert.DoesNotContain(Host.Log, l => l.StartsWith("Error:")); }
	/// <summary>
	/// The failure message shows both vectors as x,y,z.
	/// </summary>
	protected static void Near(Vector3 expected, Vector3 actual, float within = 1e-3f) { Assert.True(Vector3.Distance(expected, actual) < within, expected.x + "," + expected.y + "," + expected.z + " != " + actual.x + "," + actual.y + "," + actual.z); }
}
