// Stand-in for Vectrosity's VectorLine (line drawing library): measures and samples a polyline and builds its mesh, a quad a segment.
using UnityEngine;

namespace Vectrosity {

public enum LineType { Continuous, Discrete }

public class VectorLine {
	static Camera lineCamera;

	readonly Vector2[] points2;	// one of the two is the caller's array, read as it is now
	readonly Vector3[] points3;
	readonly float width;	// in the points' units
	readonly LineType lineType;

	public GameObject vectorObject { get; private set; }
	public Mesh mesh { get; private set; }

	public VectorLine(string name, Vector2[] points, Material material, float width, LineType lineType) : this(name, material, width, lineType) { points2 = points; }
	public VectorLine(string name, Vector3[] points, Material material, float width) : this(name, material, width, LineType.Discrete) { points3 = points; }

	VectorLine(string name, Material material, float width, LineType lineType) {
		this.width = width;
		this.lineType = lineType;
		mesh = new Mesh();
		vectorObject = new GameObject(name);
		vectorObject.AddComponent<MeshFilter>().mesh = mesh;
		MeshRenderer r = vectorObject.AddComponent<MeshRenderer>();
		if (material) r.material = material;
	}

	public static void SetCamera(Camera camera) { lineCamera = camera; }

	public static void Destroy(ref VectorLine line) {
		if (line == null) return;
		Object.Destroy(line.vectorObject);
		Object.Destroy(line.mesh);
		line = null;
	}

	int Count { get { return points2 != null ? points2.Length : points3.Length; } }
	Vector3 Point(int i) { return points2 != null ? (Vector3)points2[i] : points3[i]; }
	// Continuous: each point to the next; Discrete: each pair of points.
	int Segments { get { return lineType == LineType.Continuous ? Mathf.Max(Count - 1, 0) : Count / 2; } }
	int SegStart(int s) { return lineType == LineType.Continuous ? s : 2 * s; }

	public float GetLength() {
		float length = 0f;
		for (int s = 0; s < Segments; s++) length += Vector3.Distance(Point(SegStart(s)), Point(SegStart(s) + 1));
		return length;
	}

	// The point at fraction t (0..1) of the line's length.
	public Vector2 GetPoint01(float distance) {
		float d = Mathf.Clamp01(distance) * GetLength();
		for (int s = 0; s < Segments; s++) {
			Vector3 a = Point(SegStart(s)), b = Point(SegStart(s) + 1);
			float seg = Vector3.Distance(a, b);
			if (d <= seg || s == Segments - 1) return seg > 0f ? a + (b - a) * Mathf.Min(d / seg, 1f) : b;
			d -= seg;
		}
		return Count > 0 ? (Vector2)Point(0) : Vector2.zero;
	}

	// Fills the first 24 points with the 12 edges of a box, two points an edge.
	public void MakeCube(Vector3 position, float xSize, float ySize, float zSize) {
		Vector3 half = new Vector3(xSize, ySize, zSize) * 0.5f;
		int e = 0;
		for (int c = 0; c < 8; c++)
			for (int bit = 1; bit < 8; bit <<= 1) {
				if ((c & bit) != 0) continue;
				points3[e++] = Corner(position, half, c);
				points3[e++] = Corner(position, half, c | bit);
			}
	}

	static Vector3 Corner(Vector3 centre, Vector3 half, int c) {
		return centre + new Vector3((c & 1) != 0 ? half.x : -half.x, (c & 2) != 0 ? half.y : -half.y, (c & 4) != 0 ? half.z : -half.z);
	}

	// Rebuilds the mesh: per segment a quad of the line's width, facing the view (2D lines: the screen; 3D: the line camera).
	public void Draw() {
		Camera cam = lineCamera ? lineCamera : Camera.main;
		Vector3 view = points3 != null && cam ? cam.transform.forward : Vector3.forward;
		Vector3[] v = new Vector3[Segments * 4];
		int[] tris = new int[Segments * 6];
		for (int s = 0; s < Segments; s++) {
			Vector3 a = Point(SegStart(s)), b = Point(SegStart(s) + 1);
			Vector3 side = Vector3.Cross(b - a, view).normalized * (width * 0.5f);
			v[4 * s] = a - side; v[4 * s + 1] = a + side; v[4 * s + 2] = b - side; v[4 * s + 3] = b + side;
			int[] q = { 0, 1, 2, 2, 1, 3 };
			for (int k = 0; k < 6; k++) tris[6 * s + k] = 4 * s + q[k];
		}
		mesh.Clear();
		mesh.vertices = v;
		mesh.triangles = tris;
		mesh.RecalculateBounds();
	}
}
}
