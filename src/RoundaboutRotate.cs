using UnityEngine;

/// <summary>
/// Spins the object about its own Z axis every frame.
/// </summary>
public class RoundaboutRotate : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

	
		// 100 degrees per second, independent of frame rate.
		float speed = 100 * Time.deltaTime;
		
		//Caution - z rotation (roll) works but jiggles in train sub view
		//but if you set Z None and X & Y Gimbal – you get free Y rotation when view is from above - x & z only roll
		//if you set interpolate to none, you get solid y rotation but jiggly with no verticals
		transform.Rotate(new Vector3(0, 0, speed), Space.Self);
			
	}
}
