// Stand-in for UnityEngine's Debug: log lines go to standard output and Host.Log; drawing is a no-op.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void DrawLine(Vector3 start, Vector3 end) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }

		static void Write(string prefix, object message)
		{
			string line = prefix + (message == null ? "Null" : message.ToString()).Replace("\r", "").Replace('\n', ' ');
			Console.WriteLine(line);
			Host.Log.Add(line);
		}
	}
}
