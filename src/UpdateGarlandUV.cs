/*
 * At start, copies the source mesh's second UV set onto every duplicate mesh.
 */
using UnityEngine;

public class UpdateGarlandUV : MonoBehaviour
{
	public MeshFilter source;
	public MeshFilter[] duplicates;

	// Use this for initialization
	void Start ()
	{
		foreach (MeshFilter copy in duplicates)
		{
			copy.mesh.uv2 = source.mesh.uv2;
		}
	}
}
