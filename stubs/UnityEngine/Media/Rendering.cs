// Stand-in for UnityEngine's materials, shaders, meshes, renderers and gradients: they keep what is set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Shader : Object
	{
		static Dictionary<string, Shader> found = new Dictionary<string, Shader>();
		internal static void ResetAll() { found.Clear(); }

		// One shader object per name.
		public static Shader Find(string name)
		{
			Shader s;
			// Any name gives a shader here, made on its first request; Unity's Shader.Find gives
			// null for a shader it cannot find.
			if (!found.TryGetValue(name, out s) || s == null) { s = new Shader(); s.name = name; found[name] = s; }
			return s;
		}
	}

	public class Material : Object
	{
		public Shader shader;
		Dictionary<string, Texture> textures = new Dictionary<string, Texture>();
		Dictionary<string, float> floats = new Dictionary<string, float>();
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		/// <summary>
		/// Colours and vectors sit in separate tables, so a value set by SetVector is not read by
		/// GetColor; in Unity both reach the same property.
		/// </summary>
		Dictionary<string, Color> colors = new Dictionary<string, Color>();

		public Material(Shader shader) { this.shader = shader; colors["_Color"] = Color.white; }
		public Material(Material source)
		{
			shader = source.shader; name = source.name;
			textures = new Dictionary<string, Texture>(source.textures); floats = new Dictionary<string, float>(source.floats);
			vectors = new Dictionary<string, Vector4>(source.vectors); colors = new Dictionary<string, Color>(source.colors);
		}

		public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
		public Texture mainTexture { get { return GetTexture("_MainTex"); } set { SetTexture("_MainTex", value); } }

		// Kept as the engine does, in "_MainTex_ST" = (scale.x, scale.y, offset.x, offset.y).
		Vector4 MainST { get { Vector4 v; return vectors.TryGetValue("_MainTex_ST", out v) ? v : new Vector4(1f, 1f, 0f, 0f); } }
		public Vector2 mainTextureScale {
			get { Vector4 v = MainST; return new Vector2(v.x, v.y); }
			set { Vector4 v = MainST; vectors["_MainTex_ST"] = new Vector4(value.x, value.y, v.z, v.w); }
		}
		public Vector2 mainTextureOffset {
			get { Vector4 v = MainST; return new Vector2(v.z, v.w); }
			set { Vector4 v = MainST; vectors["_MainTex_ST"] = new Vector4(v.x, v.y, value.x, value.y); }
		}

		public void SetTexture(string name, Texture value) { textures[name] = value; }
		public Texture GetTexture(string name) { Texture t; textures.TryGetValue(name, out t); return t; }
		public void SetFloat(string name, float value) { floats[name] = value; }
		public float GetFloat(string name) { float f; floats.TryGetValue(name, out f); return f; }
		public void SetVector(string name, Vector4 value) { vectors[name] = value; }
		public void SetColor(string name, Color value) { colors[name] = value; }
		public Color GetColor(string name) { Color c; colors.TryGetValue(name, out c); return c; }
	}

	public sealed class Mesh : Object
	{
		Vector3[] v = new Vector3[0], n = new Vector3[0];
		Vector2[] uv0 = new Vector2[0], uv1 = new Vector2[0];
		Color32[] c32 = new Color32[0];
		int[] tris = new int[0];
		public Bounds bounds;

		static T[] Copy<T>(T[] a) { return a == null ? new T[0] : (T[])a.Clone(); }

		// Arrays go in and come out as copies, as in the engine.
		public Vector3[] vertices { get { return Copy(v); } set { v = Copy(value); } }
		public Vector3[] normals { get { return Copy(n); } set { n = Copy(value); } }
		public Vector2[] uv { get { return Copy(uv0); } set { uv0 = Copy(value); } }
		public Vector2[] uv2 { get { return Copy(uv1); } set { uv1 = Copy(value); } }
		public Color32[] colors32 { get { return Copy(c32); } set { c32 = Copy(value); } }
		public int[] triangles { get { return Copy(tris); } set { tris = Copy(value); RecalculateBounds(); } }
		public int vertexCount { get { return v.Length; } }

		public void Clear()
		{
			v = new Vector3[0]; n = new Vector3[0]; uv0 = new Vector2[0]; uv1 = new Vector2[0]; c32 = new Color32[0]; tris = new int[0];
			bounds = new Bounds();
		}

		public void MarkDynamic() { }

		public void RecalculateBounds()
		{
			if (v.Length == 0) { bounds = new Bounds(); return; }
			Bounds b = new Bounds(v[0], Vector3.zero);
			foreach (Vector3 p in v) b.Encapsulate(p);
			bounds = b;
		}

		internal Mesh Duplicate()
		{
			Mesh m = new Mesh();
			m.name = name + " Instance"; m.v = v; m.n = n; m.uv0 = uv0; m.uv1 = uv1; m.c32 = c32; m.tris = tris; m.bounds = bounds;
			return m;
		}

		// An axis-aligned box in local space, through a matrix, as an axis-aligned box.
		internal static Bounds Through(Matrix4x4 m, Vector3 center, Vector3 extents)
		{
			Vector3 x = m.MultiplyVector(new Vector3(extents.x, 0f, 0f)), y = m.MultiplyVector(new Vector3(0f, extents.y, 0f)), z = m.MultiplyVector(new Vector3(0f, 0f, extents.z));
			Vector3 e = new Vector3(Mathf.Abs(x.x) + Mathf.Abs(y.x) + Mathf.Abs(z.x), Mathf.Abs(x.y) + Mathf.Abs(y.y) + Mathf.Abs(z.y), Mathf.Abs(x.z) + Mathf.Abs(y.z) + Mathf.Abs(z.z));
			return new Bounds(m.MultiplyPoint3x4(center), e * 2f);
		}
	}

	public sealed class MeshFilter : Component
	{
		public Mesh sharedMesh;
		bool own;

		// The first get gives this filter its own copy of a shared mesh (or a new empty one).
		public Mesh mesh {
			get {
				if (!own || sharedMesh == null) { sharedMesh = sharedMesh == null ? new Mesh() : sharedMesh.Duplicate(); own = true; }
				return sharedMesh;
			}
			set { sharedMesh = value; own = true; }
		}
	}

	public class Renderer : Component
	{
		[SerializeField] bool m_Enabled = true;
		public Material sharedMaterial;
		public int sortingOrder;
		bool own;

		public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }

		// The first get gives this renderer its own copy of the shared material, as the engine does.
		public Material material {
			get {
				if (!own || sharedMaterial == null) {
					sharedMaterial = sharedMaterial == null ? new Material((Shader)null) : new Material(sharedMaterial);
					sharedMaterial.name += " (Instance)";
					own = true;
				}
				return sharedMaterial;
			}
			set { sharedMaterial = value; own = true; }
		}

		internal virtual Mesh BoundsMesh { get { MeshFilter f = GetComponent<MeshFilter>(); return f != null ? f.sharedMesh : null; } }

		// World-space box of the mesh through the transform, or a point at the transform.
		public Bounds bounds {
			get {
				Mesh m = BoundsMesh;
				if (m == null) return new Bounds(transform.position, Vector3.zero);
				return Mesh.Through(transform.localToWorldMatrix, m.bounds.center, m.bounds.extents);
			}
		}
	}

	public sealed class MeshRenderer : Renderer { }
	/// <summary>
	/// A sprite renderer has no mesh filter, so its bounds here are a point at its transform;
	/// Unity's span the sprite.
	/// </summary>
	public sealed class SpriteRenderer : Renderer { }

	public class SkinnedMeshRenderer : Renderer
	{
		public Mesh sharedMesh;
		internal override Mesh BoundsMesh { get { return sharedMesh; } }
	}

	public struct GradientColorKey { public Color color; public float time; }
	public struct GradientAlphaKey { public float alpha; public float time; }

	public sealed class Gradient
	{
		public GradientColorKey[] colorKeys = new GradientColorKey[0];
		public GradientAlphaKey[] alphaKeys = new GradientAlphaKey[0];
		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }
	}
}
