/*
 * At start, sets the replacement mesh as the shared mesh of every active skinned renderer on this
 * object or below it.
 */
using UnityEngine;

public class SkinnedMeshSubstitute : MonoBehaviour
{
	public Mesh replacementMesh;

	// Use this for initialization
	void Start()
	{
		SkinnedMeshRenderer[] skinnedMeshes = GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer renderer in skinnedMeshes)
		{
			renderer.sharedMesh = replacementMesh;
		}
		
	}
}
