// Stand-in for UnityEngine's Camera and GeometryUtility: real orthographic/perspective projection maths; Render only clears its target.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3 }

	public sealed class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float depth;
		public int cullingMask = -1;
		public Color backgroundColor = new Color(0.192f, 0.302f, 0.475f, 0f);
		public CameraClearFlags clearFlags = CameraClearFlags.Skybox;
		public RenderTexture targetTexture;
		public Rect rect = new Rect(0f, 0f, 1f, 1f);
		internal Shader replacementShader;
		internal string replacementTag;
		float fixedAspect;
		bool aspectSet;

		public float near { get { return nearClipPlane; } set { nearClipPlane = value; } }
		public float far { get { return farClipPlane; } set { farClipPlane = value; } }

		// Width over height of the camera's pixels, unless set.
		public float aspect {
			get { return aspectSet ? fixedAspect : (pixelHeight == 0 ? 1f : pixelWidth / (float)pixelHeight); }
			set { fixedAspect = value; aspectSet = true; }
		}

		public static Camera main {
			get {
				foreach (Camera c in FindObjectsOfType<Camera>())
					if (c.isActiveAndEnabled && c.tag == "MainCamera") return c;
				return null;
			}
		}

		public static Camera[] allCameras {
			get {
				List<Camera> l = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>()) if (c.isActiveAndEnabled) l.Add(c);
				return l.ToArray();
			}
		}

		// The camera's pixel rectangle on its target (the render texture, or the screen).
		float TargetW { get { return targetTexture != null ? targetTexture.width : Screen.width; } }
		float TargetH { get { return targetTexture != null ? targetTexture.height : Screen.height; } }
		float PixelX { get { return Mathf.Clamp01(rect.xMin) * TargetW; } }
		float PixelY { get { return Mathf.Clamp01(rect.yMin) * TargetH; } }
		public int pixelWidth { get { return Mathf.RoundToInt((Mathf.Clamp01(rect.xMax) - Mathf.Clamp01(rect.xMin)) * TargetW); } }
		public int pixelHeight { get { return Mathf.RoundToInt((Mathf.Clamp01(rect.yMax) - Mathf.Clamp01(rect.yMin)) * TargetH); } }

		// Half the view's height at distance z along the camera's forward axis.
		float HalfHeight(float z) { return orthographic ? orthographicSize : z * Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad); }

		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float hh = HalfHeight(v.z), hw = hh * aspect;
			Vector3 local = new Vector3((v.x * 2f - 1f) * hw, (v.y * 2f - 1f) * hh, v.z);
			return transform.position + transform.rotation * local;
		}

		public Vector3 WorldToViewportPoint(Vector3 p)
		{
			Vector3 l = Quaternion.Inverse(transform.rotation) * (p - transform.position);
			float hh = HalfHeight(l.z), hw = hh * aspect;
			return new Vector3(l.x / hw * 0.5f + 0.5f, l.y / hh * 0.5f + 0.5f, l.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			return ViewportToWorldPoint(new Vector3((p.x - PixelX) / pixelWidth, (p.y - PixelY) / pixelHeight, p.z));
		}

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 v = WorldToViewportPoint(p);
			return new Vector3(PixelX + v.x * pixelWidth, PixelY + v.y * pixelHeight, v.z);
		}

		// From the near plane: along forward when orthographic, away from the eye when perspective.
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = ScreenToWorldPoint(new Vector3(p.x, p.y, nearClipPlane));
			return new Ray(o, orthographic ? transform.rotation * Vector3.forward : o - transform.position);
		}

		// Nothing is drawn: the target is cleared as clearFlags say, between OnPreRender and OnPostRender.
		public void Render()
		{
			SendMessage("OnPreRender", SendMessageOptions.DontRequireReceiver);
			if (targetTexture != null && clearFlags != CameraClearFlags.Depth) targetTexture.Fill(backgroundColor);
			SendMessage("OnPostRender", SendMessageOptions.DontRequireReceiver);
		}

		public void SetReplacementShader(Shader shader, string replacementTag)
		{
			// The shader and tag are only stored: Render draws nothing, so they change no output,
			// unlike Unity, which renders with them.
			replacementShader = shader; this.replacementTag = replacementTag;
		}
	}

	public static class GeometryUtility
	{
		// Left, right, bottom, top, near, far; normals point into the frustum.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			float n = camera.nearClipPlane, f = camera.farClipPlane;
			Vector3 n00 = camera.ViewportToWorldPoint(new Vector3(0, 0, n)), n10 = camera.ViewportToWorldPoint(new Vector3(1, 0, n));
			Vector3 n01 = camera.ViewportToWorldPoint(new Vector3(0, 1, n)), n11 = camera.ViewportToWorldPoint(new Vector3(1, 1, n));
			Vector3 f00 = camera.ViewportToWorldPoint(new Vector3(0, 0, f)), f10 = camera.ViewportToWorldPoint(new Vector3(1, 0, f));
			Vector3 f01 = camera.ViewportToWorldPoint(new Vector3(0, 1, f)), f11 = camera.ViewportToWorldPoint(new Vector3(1, 1, f));
			Vector3 inside = camera.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, (n + f) * 0.5f));
			return new Plane[] {
				Face(n00, n01, f00, inside), Face(n10, n11, f10, inside), Face(n00, n10, f00, inside),
				Face(n01, n11, f01, inside), Face(n00, n10, n01, inside), Face(f00, f10, f01, inside) };
		}

		static Plane Face(Vector3 a, Vector3 b, Vector3 c, Vector3 inside)
		{
			Plane p = new Plane(Vector3.Cross(b - a, c - a), a);
			return p.GetDistanceToPoint(inside) < 0f ? new Plane(-p.normal, a) : p;
		}

		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			Vector3 e = bounds.extents;
			foreach (Plane p in planes) {
				Vector3 nrm = p.normal;
				float r = e.x * Mathf.Abs(nrm.x) + e.y * Mathf.Abs(nrm.y) + e.z * Mathf.Abs(nrm.z);
				if (p.GetDistanceToPoint(bounds.center) + r < 0f) return false;
			}
			return true;
		}
	}
}
