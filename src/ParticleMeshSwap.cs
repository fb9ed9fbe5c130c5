/*
 * Cycles a particle system through a list of meshes, turning each vertex into one particle. Start
 * shows the first mesh, and each left mouse press moves on to the next. The index wraps with a
 * modulo, so with three meshes the order is 1, 2, 0, 1.
 */
using UnityEngine;

public class ParticleMeshSwap : MonoBehaviour
{
	public Mesh[] meshes;
	
	private ParticleSystem.Particle[ ] points;
	private int currentMeshIndex = 0;
	
	void Start()
	{
		SetParticlePoints();
	}
	
	void SetParticlePoints()
	{
		// The index advances before use, so Start's first call already skips element 0.
		++currentMeshIndex;
		currentMeshIndex %= meshes.Length;
		
		Mesh mesh = meshes[currentMeshIndex];
		Debug.Log("This mesh has " + mesh.vertexCount + " points");
		
		
		// The array is sized to the mesh's vertex count, so it is rebuilt whenever the mesh
		// changes.
		points = new ParticleSystem.Particle[mesh.vertexCount];
		
		for( int i = 0; i < mesh.vertexCount; ++i)
		{
			points[i].position = mesh.vertices[i];
			points[i].size = 1;
			points[i].color = Color.red;
			points[i].startLifetime = 5f;
			points[i].velocity = Vector3.up;
		}
		
		// An empty mesh leaves the particle system as it was.
		if (points.Length > 0)
			GetComponent<ParticleSystem>().SetParticles(points, points.Length);
	}
	
	void Update()
	{
		if( Input.GetMouseButtonDown(0))
		{
			SetParticlePoints();
		}
	}
}
