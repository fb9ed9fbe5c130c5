// Stand-in for UnityEngine's Screen, Time, Application and SystemInfo: values the host sets; requests are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return Host.screenWidth; } }
		public static int height { get { return Host.screenHeight; } }
	}

	public static class Time
	{
		internal static float t, dt, real;
		internal static int frames;
		static float scale = 1f;

		public static float time { get { return t; } }
		public static float deltaTime { get { return dt; } }
		public static float realtimeSinceStartup { get { return real; } }
		public static int frameCount { get { return frames; } }
		public static float timeScale { get { return scale; } set { scale = Mathf.Max(0f, value); } }

		internal static void Advance(float frameTime) { frames++; dt = frameTime * scale; t += dt; real += frameTime; }
		internal static void Clear() { t = dt = real = 0f; frames = 0; scale = 1f; }
	}

	public static class SystemInfo
	{
		public static int systemMemorySize { get { return Host.SystemMemorySize; } }
	}

	public static class Application
	{
		internal static string level = "", pendingLevel;
		internal static readonly List<KeyValuePair<string, AsyncOperation>> additive = new List<KeyValuePair<string, AsyncOperation>>();

		public static RuntimePlatform platform { get { return Host.Platform; } }
		public static string persistentDataPath { get { return Host.PersistentDataPath; } }
		public static string streamingAssetsPath { get { return Host.StreamingAssetsPath; } }
		public static SystemLanguage systemLanguage { get { return Host.SystemLanguage; } }
		public static NetworkReachability internetReachability { get { return Host.InternetReachability; } }
		public static int targetFrameRate { get; set; }
		public static string loadedLevelName { get { return level; } }

		// Loaded at the end of the frame: the scene's objects go (all but DontDestroyOnLoad ones), then the host's loader builds the level.
		public static void LoadLevel(string name) { Host.LevelRequests.Add(name); pendingLevel = name; }
		// The host's loader adds the level at the start of the next frame; the operation is then done.
		public static AsyncOperation LoadLevelAdditiveAsync(string levelName)
		{
			Host.LevelRequests.Add(levelName);
			var op = new AsyncOperation(false);
			additive.Add(new KeyValuePair<string, AsyncOperation>(levelName, op));
			return op;
		}
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); }
		public static void Quit() { Host.QuitRequested = true; }
	}
}
