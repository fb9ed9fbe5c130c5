// Stand-in for UnityEngine's textures and Graphics: pixels held in memory (row 0 at the bottom), real blits, PNG/JPG coding.
using System;
using System.IO;
using StbImageSharp;
using StbImageWriteSharp;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, ARGB32 = 5 }
	public enum RenderTextureFormat { ARGB32 = 0, ARGB1555 = 10 }
	public enum FilterMode { Point = 0, Bilinear = 1 }

	public class Texture : Object
	{
		internal int w, h;
		internal Color32[] px;	// null until first written: reads as transparent black
		internal bool opaque;	// a format without alpha reads alpha 1
		public FilterMode filterMode = FilterMode.Bilinear;

		public int width { get { return w; } }
		public int height { get { return h; } }

		internal Color32[] Pixels { get { if (px == null) px = new Color32[w * h]; return px; } }

		internal Color32 Texel(int x, int y)
		{
			Color32 c = px == null ? new Color32() : px[Mathf.Clamp(y, 0, h - 1) * w + Mathf.Clamp(x, 0, w - 1)];
			if (opaque) c.a = 255;
			return c;
		}

		// This texture resampled to dw x dh, clamped at the edges, nearest or bilinear; uv' = uv * s + o.
		internal Color32[] Resample(int dw, int dh, Vector2 s, Vector2 o)
		{
			Color32[] r = new Color32[dw * dh], p = Pixels;
			bool point = filterMode == FilterMode.Point;
			int[] x0 = new int[dw], x1 = new int[dw];
			float[] tx = new float[dw];
			for (int x = 0; x < dw; x++) Coord(((x + 0.5f) / dw * s.x + o.x) * w, w, point, out x0[x], out x1[x], out tx[x]);
			for (int y = 0; y < dh; y++) {
				int y0, y1; float ty;
				Coord(((y + 0.5f) / dh * s.y + o.y) * h, h, point, out y0, out y1, out ty);
				y0 *= w; y1 *= w;
				for (int x = 0; x < dw; x++) {
					Color32 a = p[y0 + x0[x]], b = p[y0 + x1[x]], c = p[y1 + x0[x]], d = p[y1 + x1[x]];
					float u = tx[x];
					r[y * dw + x] = new Color32(Mix(a.r, b.r, c.r, d.r, u, ty), Mix(a.g, b.g, c.g, d.g, u, ty), Mix(a.b, b.b, c.b, d.b, u, ty), opaque ? (byte)255 : Mix(a.a, b.a, c.a, d.a, u, ty));
				}
			}
			return r;
		}

		static void Coord(float f, int n, bool point, out int i0, out int i1, out float t)
		{
			if (point) { i0 = i1 = Mathf.Clamp(Mathf.FloorToInt(f), 0, n - 1); t = 0f; return; }
			f -= 0.5f;
			int i = Mathf.FloorToInt(f);
			t = f - i; i0 = Mathf.Clamp(i, 0, n - 1); i1 = Mathf.Clamp(i + 1, 0, n - 1);
		}

		static byte Mix(byte a, byte b, byte c, byte d, float u, float v)
		{
			float top = a + (b - a) * u, bottom = c + (d - c) * u;
			return (byte)(top + (bottom - top) * v + 0.5f);
		}

		internal void Fill(Color32 c)
		{
			Color32[] p = Pixels;
			for (int i = 0; i < p.Length; i++) p[i] = c;
		}
	}

	public sealed class Texture2D : Texture
	{
		public Texture2D(int width, int height) : this(width, height, TextureFormat.ARGB32, true) { }
		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			w = width; h = height; opaque = format == TextureFormat.RGB24;
		}

		static int Wrap(int i, int n) { return ((i % n) + n) % n; }

		public Color GetPixel(int x, int y) { return Texel(Wrap(x, w), Wrap(y, h)); }
		public void SetPixel(int x, int y, Color color) { Pixels[Wrap(y, h) * w + Wrap(x, w)] = color; }

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length < w * h) throw new ArgumentException("Array size must be at least width*height");
			Color32[] p = Pixels;
			for (int i = 0; i < p.Length; i++) p[i] = colors[i];
		}

		public void Apply() { }

		// Copies a rectangle of RenderTexture.active (bottom-left origin) to destX, destY.
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture src = RenderTexture.active;
			if (src == null) return;	// the screen: there is none to read
			int x0 = (int)source.x, y0 = (int)source.y, rw = (int)source.width, rh = (int)source.height;
			Color32[] p = Pixels;
			for (int j = 0; j < rh; j++)
				for (int i = 0; i < rw; i++) {
					int sx = x0 + i, sy = y0 + j, dx = destX + i, dy = destY + j;
					if (sx >= 0 && sy >= 0 && sx < src.w && sy < src.h && dx >= 0 && dy >= 0 && dx < w && dy < h)
						p[dy * w + dx] = src.Texel(sx, sy);
				}
		}

		// PNG or JPG bytes; the texture takes the image's size (PNG -> ARGB32, JPG -> RGB24).
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			ImageResult img;
			try { img = ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha); }
			catch (Exception) { return false; }
			if (img == null) return false;
			opaque = data[0] != 0x89;	// a PNG keeps its alpha; a JPG has none
			w = img.Width; h = img.Height; px = new Color32[w * h];
			byte[] d = img.Data;
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) {
					int s = ((h - 1 - y) * w + x) * 4;
					px[y * w + x] = new Color32(d[s], d[s + 1], d[s + 2], d[s + 3]);
				}
			return true;
		}

		public byte[] EncodeToPNG() { return Encode(false); }
		public byte[] EncodeToJPG() { return Encode(true); }

		byte[] Encode(bool jpg)
		{
			int n = jpg || opaque ? 3 : 4;
			byte[] d = new byte[w * h * n];
			for (int y = 0; y < h; y++)
				for (int x = 0; x < w; x++) {
					Color32 c = Texel(x, y);
					int o = ((h - 1 - y) * w + x) * n;
					d[o] = c.r; d[o + 1] = c.g; d[o + 2] = c.b;
					if (n == 4) d[o + 3] = c.a;
				}
			var comp = n == 4 ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue;
			using (var ms = new MemoryStream()) {
				if (jpg) new ImageWriter().WriteJpg(d, w, h, comp, ms, 75);
				else new ImageWriter().WritePng(d, w, h, comp, ms);
				return ms.ToArray();
			}
		}

		// Decodes an image file's bytes into a new texture named name, or null.
		internal static Texture2D FromImage(byte[] data, string name)
		{
			Texture2D t = new Texture2D(2, 2);
			if (!t.LoadImage(data)) return null;
			t.name = name;
			return t;
		}
	}

	public sealed class RenderTexture : Texture
	{
		public static RenderTexture active;

		public RenderTexture(int width, int height, int depth, RenderTextureFormat format) { w = width; h = height; }

		public static RenderTexture GetTemporary(int width, int height, int depthBuffer, RenderTextureFormat format)
		{
			RenderTexture t = new RenderTexture(width, height, depthBuffer, format);
			t.name = "TempBuffer";
			return t;
		}

		public static void ReleaseTemporary(RenderTexture temp)
		{
			if (temp == null) return;
			temp.px = null;
			Destroy(temp);
		}
	}

	public static class Graphics
	{
		public static void Blit(Texture source, RenderTexture dest) { Blit(source, dest, null); }

		// Copies source into dest scaled; a material adds its main texture scale and offset, nothing of its shader.
		public static void Blit(Texture source, RenderTexture dest, Material mat)
		{
			if (mat != null) mat.mainTexture = source;
			if (dest == null || source == null) return;	// the screen: nothing to write to
			Vector2 s = mat != null ? mat.mainTextureScale : Vector2.one, o = mat != null ? mat.mainTextureOffset : Vector2.zero;
			if (source.w == dest.w && source.h == dest.h && s == Vector2.one && o == Vector2.zero && !source.opaque) {
				if (source != dest) dest.px = source.px == null ? null : (Color32[])source.px.Clone();
				return;
			}
			dest.px = source.Resample(dest.w, dest.h, s, o);
		}

		public static void DrawMesh(Mesh mesh, Vector3 position, Quaternion rotation, Material material, int layer)
		{
			Host.DrawnMeshes.Add(mesh);	// the renderer is not rebuilt: the call is only recorded
		}
	}
}
