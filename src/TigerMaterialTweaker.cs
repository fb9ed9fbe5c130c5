/*
 * Each frame, copies the scale and offset fields into the target's skinned renderer material as
 * the _ScaleX, _ScaleY, _OffsX and _OffsY shader floats.
 */
using UnityEngine;

public class TigerMaterialTweaker : MonoBehaviour {

	public GameObject targetObject;
	public float offsX, offsY;
	public float scaleX = 1.0f;
	public float scaleY = 1.0f;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		SkinnedMeshRenderer smr = targetObject.GetComponent<SkinnedMeshRenderer>();		
		smr.material.SetFloat("_ScaleX", scaleX);
		smr.material.SetFloat("_ScaleY", scaleY);
		smr.material.SetFloat("_OffsX", offsX);
		smr.material.SetFloat("_OffsY", offsY);
	}
}
