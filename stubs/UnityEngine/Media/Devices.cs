// Stand-in for UnityEngine's device and host-program APIs (Handheld movies, webcam, Android Java bridge, immediate GUI, GL): plain stand-ins that record what was asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Handheld, AndroidJavaObject, GUI and GL calls land in Host lists and answer with fixed
	/// values instead of reaching a device or a Java runtime.
	/// </summary>
	public enum FullScreenMovieControlMode { CancelOnInput = 2, Hidden = 3 }
	public enum FullScreenMovieScalingMode { AspectFit = 1, AspectFill = 2 }

	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode)
		{
			return PlayFullScreenMovie(path, bgColor, controlMode, FullScreenMovieScalingMode.AspectFit);
		}

		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			Host.Movies.Add(path);
			return true;
		}
	}

	public struct WebCamDevice
	{
		public WebCamDevice(string name, bool isFrontFacing) : this() { this.name = name; this.isFrontFacing = isFrontFacing; }
		public string name { get; private set; }
		public bool isFrontFacing { get; private set; }
	}

	// A webcam that delivers a plain grey frame of the size asked for while playing.
	public sealed class WebCamTexture : Texture
	{
		public string deviceName;
		int reqW, reqH;
		bool playing;

		public WebCamTexture(string deviceName, int requestedWidth, int requestedHeight)
		{
			this.deviceName = deviceName; reqW = requestedWidth; reqH = requestedHeight; w = h = 16;
		}

		public static WebCamDevice[] devices { get { return (WebCamDevice[])Host.WebCamDevices.Clone(); } }
		public bool isPlaying { get { return playing; } }
		public int videoRotationAngle { get { return Host.WebCamRotationAngle; } }

		public void Play()
		{
			if (playing) return;
			playing = true;
			if (w != reqW || h != reqH) { w = reqW; h = reqH; px = null; }
			Fill(new Color(0.5f, 0.5f, 0.5f, 1f));
		}

		public void Pause() { playing = false; }
		public void Stop() { playing = false; }
	}

	// Every construction and call is recorded in Host.AndroidCalls; calls return default values or stand-in objects.
	public class AndroidJavaObject : IDisposable
	{
		internal string className;

		internal AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args)
		{
			this.className = className;
			Host.AndroidCalls.Add("new " + className + Args(args));
		}

		internal static string Args(object[] args)
		{
			List<string> s = new List<string>();
			if (args != null) foreach (object a in args) s.Add(a is AndroidJavaObject ? ((AndroidJavaObject)a).className : a == null ? "null" : a.ToString());
			return "(" + string.Join(", ", s.ToArray()) + ")";
		}

		T Result<T>(string what)
		{
			// Any result type other than AndroidJavaObject comes back as its default (Call<string>
			// gives null, Call<int> 0), whereas Unity returns the Java method's own value.
			if (typeof(T) != typeof(AndroidJavaObject)) return default(T);
			AndroidJavaObject r = new AndroidJavaObject();
			r.className = what;
			return (T)(object)r;
		}

		public void Call(string methodName, params object[] args) { Host.AndroidCalls.Add(className + "." + methodName + Args(args)); }

		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			string call = className + "." + methodName + Args(args);
			Host.AndroidCalls.Add(call);
			return Result<ReturnType>(call);
		}

		public ReturnType GetStatic<ReturnType>(string fieldName)
		{
			string field = className + "." + fieldName;
			Host.AndroidCalls.Add(field);
			return Result<ReturnType>(field);
		}

		public void Dispose() { }
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			this.className = className;
			Host.AndroidCalls.Add("class " + className);
		}
	}

	public static class AndroidJNI
	{
		/// <summary>
		/// Always reports no pending exception; in Unity this returns the pending Java exception
		/// when a call threw one.
		/// </summary>
		public static IntPtr ExceptionOccurred() { return IntPtr.Zero; }
		public static void ExceptionDescribe() { }
		public static void ExceptionClear() { }
	}

	public class GUI
	{
		// True once for each press of that text that the host made (Host.PressGuiButton).
		public static bool Button(Rect position, string text) { return Host.guiPresses.Remove(text); }

		// The labels of the latest frame that showed any are kept in Host.GuiLabels.
		public static void Label(Rect position, string text)
		{
			if (Host.guiLabelFrame != Time.frameCount) { Host.GuiLabels.Clear(); Host.guiLabelFrame = Time.frameCount; }
			Host.GuiLabels.Add(text);
		}
	}

	public static class GL
	{
		public static void SetRevertBackfacing(bool revertBackFaces) { Host.GLRevertBackfacing = revertBackFaces; }
	}
}
