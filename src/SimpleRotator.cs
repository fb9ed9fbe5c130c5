using UnityEngine;

public class SimpleRotator : MonoBehaviour 
{
		
	public Vector3 rotationPerSecond;

	// Use this for initialization
	void Start () 
	{
			
	}
		
	// Update is called once per frame
	void Update () 
	{
		// Scaling by deltaTime makes rotationPerSecond degrees per second, whatever the frame
		// rate.
		transform.Rotate( rotationPerSecond * Time.deltaTime );
	}
}
