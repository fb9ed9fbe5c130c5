/*
 * Makes this transform trail rawCamera, smoothing position and Euler rotation separately on each
 * axis.
 */
using UnityEngine;

public class DampedCamera : MonoBehaviour
{
    public Transform rawCamera;
    public float dampingPositionSpeed = 2;
    public float dampingRotationSpeed = 2;

    /// <summary>
    /// The velocities carry over between frames, as SmoothDamp needs, and each axis uses its own
    /// component.
    /// </summary>
    Vector3 dampedVelocity = new Vector3();
    Vector3 dampedEulerVelocity = new Vector3();

    // Use this for initialization
    void Start ()
    {
	
    }
	
    // Update is called once per frame
    void LateUpdate ()
    {


        // This runs in LateUpdate, after rawCamera's Update moves. Smooth time is 1/speed, so the
        // default speed of 2 gives about 0.5 seconds.
        Vector3 currentPos = transform.position;
        Vector3 newCamPos = new Vector3();
        newCamPos.x = Mathf.SmoothDamp(currentPos.x, rawCamera.position.x, ref dampedVelocity.x, 1f/dampingPositionSpeed);
        newCamPos.y = Mathf.SmoothDamp(currentPos.y, rawCamera.position.y, ref dampedVelocity.y, 1f/dampingPositionSpeed);
        newCamPos.z = Mathf.SmoothDamp(currentPos.z, rawCamera.position.z, ref dampedVelocity.z, 1f/dampingPositionSpeed);
	
        Vector3 currentRot = transform.eulerAngles;
        Vector3 newCamRot = new Vector3();
        // SmoothDampAngle goes the shorter way round, so moving from 350 to 10 degrees turns 20
        // degrees rather than 340.
        newCamRot.x = Mathf.SmoothDampAngle(currentRot.x, rawCamera.eulerAngles.x, ref dampedEulerVelocity.x, 1f/dampingRotationSpeed);
        newCamRot.y = Mathf.SmoothDampAngle(currentRot.y, rawCamera.eulerAngles.y, ref dampedEulerVelocity.y, 1f/dampingRotationSpeed);
        newCamRot.z = Mathf.SmoothDampAngle(currentRot.z, rawCamera.eulerAngles.z, ref dampedEulerVelocity.z, 1f/dampingRotationSpeed);
	
        transform.position = newCamPos;
        transform.eulerAngles = newCamRot;
		
    }
}
