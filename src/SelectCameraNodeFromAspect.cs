/*
 * At start, picks a camera root and field of view by screen aspect ratio, parents the camera there
 * with a fixed yaw, then destroys this component.
 */
using UnityEngine;

public class SelectCameraNodeFromAspect : MonoBehaviour {
	public GameObject mayaCamera;
	public GameObject[] mayaCameraRoots;
	public float[] fovs;

	// Use this for initialization
	void Start () 
	{
		float[] ar = new float[] {(float)16/12, (float)15/10, (float)16/9 }; // 1.3333, 1.5, 1.7777
		int idx = ar.Length-1;
		for (int i = 0; i < ar.Length; i++)
		{
			float bw = 0.01f; // buffer window
			float aspect = (float)Screen.width/(float)Screen.height;
			// The first ratio the screen falls under, with 0.01 slack, wins: 1024x768 gives 1.333
			// < 1.343, so index 0; anything wider than 16:9 keeps the last index, so the roots and
			// fovs arrays need three entries.
			if (aspect < ar[i] + bw)
			{
				idx = i;
				break;
			}
		}
		
		mayaCamera.transform.parent = mayaCameraRoots[idx].transform;
		mayaCamera.transform.localPosition = Vector3.zero;
		mayaCamera.transform.localEulerAngles = new Vector3(0, 270, 0);
		mayaCamera.GetComponentInChildren<Camera>().fieldOfView = fovs[idx];
		
		
		/*	(Tablet only for now)
			4:3 =  1.3333
			16:9 = 1.7777
			3:2 = 1.5
			*/
		
		
		//kill this script	
		Object.Destroy(this);
		
		
	}
	
}
