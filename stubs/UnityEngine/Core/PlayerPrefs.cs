// Stand-in for UnityEngine's PlayerPrefs: typed key/values kept in a text file in the persistent data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static readonly Dictionary<string, object> values = new Dictionary<string, object>();
		static string loadedFrom;
		static bool loaded;

		public static int GetInt(string key, int defaultValue) { object v = Get(key); return v is int ? (int)v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { object v = Get(key); return v is float ? (float)v : defaultValue; }
		public static string GetString(string key) { object v = Get(key); return v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		internal static void Save()
		{
			string file = FilePath();
			if (file == null) return;
			Directory.CreateDirectory(Path.GetDirectoryName(file));
			var sb = new StringBuilder();
			foreach (var kv in values) {
				string type = kv.Value is int ? "int" : kv.Value is float ? "float" : "string";
				string val = kv.Value is float ? ((float)kv.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				sb.Append(type).Append('\t').Append(Escape(kv.Key)).Append('\t').Append(Escape(val)).Append('\n');
			}
			File.WriteAllText(file, sb.ToString());
		}

		static object Get(string key) { Load(); object v; return values.TryGetValue(key, out v) ? v : null; }
		/// <summary>
		/// Every Set rewrites the whole file at once, unlike Unity, which keeps changes in memory
		/// until PlayerPrefs.Save is called or the application quits; Save is also internal here
		/// rather than public.
		/// </summary>
		static void Set(string key, object value) { Load(); values[key] = value; Save(); }

		static string FilePath() { return string.IsNullOrEmpty(Host.PersistentDataPath) ? null : Path.Combine(Host.PersistentDataPath, "PlayerPrefs.txt"); }

		// Read on first use, again after Host.Reset and whenever the persistent folder changes.
		internal static void Load()
		{
			string file = FilePath();
			if (loaded && file == loadedFrom) return;
			loaded = true;
			loadedFrom = file;
			values.Clear();
			if (file == null || !File.Exists(file)) return;
			foreach (string line in File.ReadAllLines(file)) {
				string[] p = line.Split('\t');
				if (p.Length != 3) continue;
				string key = Unescape(p[1]), val = Unescape(p[2]);
				if (p[0] == "int") values[key] = int.Parse(val, CultureInfo.InvariantCulture);
				else if (p[0] == "float") values[key] = float.Parse(val, CultureInfo.InvariantCulture);
				else values[key] = val;
			}
		}
		internal static void Unload() { loaded = false; }

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++) {
				if (s[i] != '\\' || i + 1 == s.Length) { sb.Append(s[i]); continue; }
				char c = s[++i];
				sb.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return sb.ToString();
		}
	}
}
