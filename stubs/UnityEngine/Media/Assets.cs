// Stand-in for UnityEngine's Resources, WWW and AssetBundle: local files and folders only (bundles are folders), no network.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Resources
	{
		internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }

		// What the host registered under path, else the image <ResourcesPath>/path.png or .jpg as a Texture2D.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object o;
			if (!assets.TryGetValue(path, out o) || o == null) {
				o = null;
				foreach (string ext in new[] { ".png", ".jpg" }) {
					string f = Host.ResourcesPath == null ? null : Path.Combine(Host.ResourcesPath, path + ext);
					if (f != null && File.Exists(f)) { o = Texture2D.FromImage(File.ReadAllBytes(f), Path.GetFileName(path)); break; }
				}
				if (o != null) assets[path] = o;
			}
			return o != null && systemTypeInstance.IsInstanceOfType(o) ? o : null;
		}

		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }

		public static AsyncOperation UnloadUnusedAssets() { return Host.DoneOperation(); }
	}

	public sealed class WWW : IDisposable, IEngineWait
	{
		public string error { get; private set; }
		string folder;
		byte[] data;
		AssetBundle bundle;

		// file:// URLs and plain paths are read at once; any other URL fails at once (no network).
		public WWW(string url)
		{
			string p = url.StartsWith("file://") ? url.Substring(7) : url.Contains("://") ? null : url;
			if (p == null) error = "Cannot resolve destination host (no network): " + url;
			else if (Directory.Exists(p)) folder = p;
			else if (File.Exists(p)) data = File.ReadAllBytes(p);
			else error = "Couldn't open file " + p;
		}

		public bool isDone { get { return true; } }
		bool IEngineWait.KeepWaiting { get { return false; } }
		public byte[] bytes { get { return data ?? new byte[0]; } }
		public string text { get { return data == null ? "" : Encoding.UTF8.GetString(data).TrimStart((char)0xFEFF); } }
		public Texture2D texture { get { return data == null ? null : Texture2D.FromImage(data, ""); } }
		public Texture2D textureNonReadable { get { return texture; } }
		public AssetBundle assetBundle { get { if (bundle == null && folder != null) bundle = new AssetBundle(folder); return bundle; } }
		public void Dispose() { data = null; }
	}

	// A bundle is a folder of images named after the bundle.
	public sealed class AssetBundle : Object
	{
		string folder;
		Dictionary<string, Object> loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		internal AssetBundle(string folder) { this.folder = folder; name = Path.GetFileName(folder.TrimEnd('/')); }

		// "file.png" -> that image as a Texture2D; a bare name whose image is here -> a sprite object of that name.
		public Object LoadAsset(string name)
		{
			if (folder == null) return null;
			Object o;
			if (loaded.TryGetValue(name, out o) && o != null) return o;
			bool bare = !Path.HasExtension(name);
			string file = null;
			foreach (string f in Directory.GetFiles(folder, "*", SearchOption.AllDirectories)) {
				string fn = Path.GetFileName(f), ext = Path.GetExtension(f).ToLowerInvariant();
				if (bare ? (ext == ".png" || ext == ".jpg") && string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase)
					: string.Equals(fn, name, StringComparison.OrdinalIgnoreCase)) { file = f; break; }
			}
			Texture2D tex = file == null ? null : Texture2D.FromImage(File.ReadAllBytes(file), Path.GetFileNameWithoutExtension(file));
			if (tex == null) return null;
			o = bare ? (Object)Sprite(name, tex) : tex;
			loaded[name] = o;
			return o;
		}

		// A prefab (out of the scene, Instantiated by the app): the image on a SpriteRenderer, a BoxCollider2D of its size (100 pixels a unit).
		static GameObject Sprite(string name, Texture2D tex)
		{
			GameObject go = new GameObject(name);
			Host.MakePrefab(go);
			SpriteRenderer r = go.AddComponent<SpriteRenderer>();
			r.sharedMaterial = new Material((Shader)null);
			r.sharedMaterial.mainTexture = tex;
			go.AddComponent<BoxCollider2D>().size = new Vector2(tex.width / 100f, tex.height / 100f);
			return go;
		}

		public void Unload(bool unloadAllLoadedObjects)
		{
			if (unloadAllLoadedObjects)
				foreach (Object o in loaded.Values) {
					GameObject go = o as GameObject;
					if (go != null) Destroy(go.GetComponent<SpriteRenderer>().sharedMaterial.mainTexture);
					Destroy(o);
				}
			loaded.Clear();
			folder = null;
			Destroy(this);
		}
	}
}
