// Stand-in for the engine's host side, media part: what the host sets for, and reads back from, devices, assets, sounds and the renderer.
using System.Collections.Generic;

namespace UnityEngine
{
	public static partial class Host
	{
		internal static readonly bool mediaHooked = HookMedia();
		static bool HookMedia() { Resetting += ResetMedia; return true; }

		// Objects that Resources.Load returns under path (the prefabs the engine would load).
		public static void RegisterResource(string path, Object obj) { Resources.assets[path] = obj; }

		public static List<string> Movies = new List<string>();	// Handheld.PlayFullScreenMovie paths
		public static List<string> AndroidCalls = new List<string>();	// "new C(args)", "class C", "C.method(args)", "C.field"
		public static List<string> GuiLabels = new List<string>();	// GUI.Label texts of the latest frame that showed any
		public static List<AudioClip> SoundsPlayed = new List<AudioClip>();	// clips that AudioSource.Play started
		public static List<Mesh> DrawnMeshes = new List<Mesh>();	// Graphics.DrawMesh
		public static bool GLRevertBackfacing;
		public static WebCamDevice[] WebCamDevices = DefaultWebCams();
		public static int WebCamRotationAngle;
		internal static List<string> guiPresses = new List<string>();
		internal static int guiLabelFrame = -1;

		static WebCamDevice[] DefaultWebCams() { return new[] { new WebCamDevice("Camera 0", false), new WebCamDevice("Camera 1", true) }; }

		// GUI.Button(rect, text) returns true once, at its next call.
		public static void PressGuiButton(string text) { guiPresses.Add(text); }

		static void ResetMedia()
		{
			Resources.assets.Clear(); Shader.ResetAll();
			RenderTexture.active = null; AudioListener.volume = 1f;
			Movies.Clear(); AndroidCalls.Clear(); GuiLabels.Clear(); SoundsPlayed.Clear(); DrawnMeshes.Clear(); guiPresses.Clear();
			guiLabelFrame = -1; GLRevertBackfacing = false; WebCamDevices = DefaultWebCams(); WebCamRotationAngle = 0;
		}
	}
}
