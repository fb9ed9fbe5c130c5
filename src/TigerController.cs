/*
 * While goFindOasis is set, each frame turns the object toward the oasis position, moves it
 * forward and plays Walk, switching to Eat once it is within one unit.
 */
using UnityEngine;

public class TigerController : MonoBehaviour {
	public Vector3 oasisPosition;
	public float maxTurnPerSecond = 90.0f;
	public float speed = 0.4f;

	public bool goFindOasis;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		if (goFindOasis && (transform.position != oasisPosition)) {
			Debug.DrawLine (transform.position, oasisPosition);

			Vector3 toTarget = oasisPosition - transform.position;

			if (toTarget.magnitude > 1.0f) {
				Debug.DrawRay (transform.position, toTarget, Color.magenta);
				Debug.DrawRay (transform.position, this.transform.forward, Color.blue);

				Quaternion targetRotation = Quaternion.LookRotation (oasisPosition - transform.position); 
				// The turn step is a fixed 5 degrees per frame, not scaled by frame time, so at 60
				// fps it turns up to 300 degrees a second.
				Quaternion newRot = Quaternion.RotateTowards (this.transform.rotation, targetRotation, 5.0f);
				transform.rotation = newRot;
		
				//rotates int eh correct direction, but does it slowly!
				transform.position = transform.position + this.transform.forward * speed * Time.deltaTime;
				GetComponent<Animation>().CrossFade ("Walk", 0.5f);
			} else {
				GetComponent<Animation>().CrossFade ("Eat", 0.5f);
			}
		}
	}
}
