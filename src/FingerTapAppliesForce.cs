/*
 * Lets a finger drag pick up this rigidbody and carry it under the finger, then hand it back to
 * physics, and plays a random sound on collisions. OnDrag claims the gesture's first finger on
 * Started only when the drag began on this object; later Updated phases from that same finger move
 * the body, and any other phase from it releases the body.
 */
using UnityEngine;

public class FingerTapAppliesForce : MonoBehaviour {

	public float force = 10;
	
	public bool dragMovesCameraDepth = false;
	public float dragCameraDepth = 1.0f;
	
	public AudioClip[] collisionSFX;
	
	private int dragFingerIndex = -1;
	
	private bool isbeingMoved = false;
	private float spawnTime = 0;
	
	void OnCollisionEnter(Collision collision)
	{
		// The half-second guard after Start keeps collisions from the first moments after spawning
		// silent.
		if (Time.time > spawnTime + 0.5f)
		{
			NGUITools.PlaySoundRandom(collisionSFX);
		}
	}
	
	void Start()
	{
		spawnTime = Time.time;
	}
	
	void OnDrag(DragGesture gesture) {
		
		Debug.Log("Drag gesture detected");
		
		// move
		FingerGestures.Finger f0 = gesture.Fingers[0];
		if (gesture.Phase == ContinuousGesturePhase.Started)
		{
			Debug.Log("Selection was: " + gesture.Selection);
			if (gesture.Selection != gameObject) return; // only process when the finger started over this button
			dragFingerIndex = f0.Index;
			isbeingMoved = true;
			// Kinematic with gravity off lets MovePosition put the body exactly under the finger
			// without physics pulling it away.
			GetComponent<Rigidbody>().isKinematic = true;
			GetComponent<Rigidbody>().useGravity = false;
		} else if (f0.Index == dragFingerIndex) {
			if (gesture.Phase == ContinuousGesturePhase.Updated)
			{
				Rigidbody rb = GetComponent<Rigidbody>();
				
				Camera cam = gesture.Recognizer.Raycaster.Cameras[0];
				Plane p = new Plane(cam.transform.forward, cam.transform.position);
				// Depth is either the fixed dragCameraDepth or the body's current distance from
				// the camera plane, so by default it keeps the depth it had.
				float d = dragMovesCameraDepth ? dragCameraDepth : p.GetDistanceToPoint(GetComponent<Rigidbody>().transform.position);
				Vector3 newPos = cam.ScreenToWorldPoint( new Vector3(gesture.Position.x, gesture.Position.y, d) );
				
				rb.MovePosition(newPos);
			}
			else
			{
				// Back to -1 so no finger owns the drag; zeroing velocity drops the body instead
				// of flinging it.
				dragFingerIndex = -1;
				Rigidbody rb = GetComponent<Rigidbody>();
				rb.isKinematic = false;
				rb.useGravity = true;
				rb.velocity = Vector3.zero;
				isbeingMoved = false;
			}
		}		
	}
}
