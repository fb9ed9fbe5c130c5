using UnityEngine;

/// <summary>
/// Rebuilds the mesh UVs from its bounding box once at start, projecting onto the object's local Y
/// and Z axes.
/// </summary>
public class ObjectLinearMeshUVs : MonoBehaviour {


	// Use this for initialization
	void Start () {
	
		MeshFilter meshfilter = this.GetComponent<MeshFilter>();
		Mesh mesh = meshfilter.mesh;
		
		// Assuming you want to replace the existing mesh, you can do this:
		Vector3[] Verts = mesh.vertices;
		Vector2[] uvs = new Vector2[Verts.Length];
		
		//We need the bounding box values, which can be found with mesh.bounds
		//Object linear mapping is often created by dragging it onto the object in 3ds max;
		//you can simulate this by using the objects bounding box min and max values.
		Bounds bounds = mesh.bounds;
		Vector3 bMin = bounds.min;
		Vector3 bSize = bounds.size;
		
		for (int i = 0; i < Verts.Length; i++) {
			
			float OffZ = 0.03f;
			// With min y 0 and size 2, a vertex at y 0.5 gets u = 1 - 0.25 = 0.75; v is shifted up
			// by the fixed 0.03 offset.
			uvs[i] = new Vector2(1 - (Verts[i].y - bMin.y) / bSize.y, 1 + OffZ - (Verts[i].z - bMin.z) / bSize.z);    

		}
		
		mesh.uv = uvs;
		meshfilter.mesh = mesh;
		
		// Assumes a SkinnedMeshRenderer on the same object; it draws the sharedMesh, so the new
		// UVs only show once it is assigned here.
		SkinnedMeshRenderer smr = this.GetComponent<SkinnedMeshRenderer>();
		smr.sharedMesh = mesh;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
