using UnityEngine;

/// <summary>
/// Settings for one bone chain; the internal fields hold runtime state and Unity does not serialise
/// them.
/// </summary>
[System.Serializable]
public class BendingSegment
{
	public Transform firstTransform;
	public Transform lastTransform;
	internal float angleH;
	internal float angleV;
	internal Vector3 dirUp;
	internal Vector3 referenceLookDir;
	internal Vector3 referenceUpDir;
	internal int chainLength;
	internal Quaternion[] origRotations;

	public float bendingMultiplier = 0.6f;

	/// <summary>
	/// Maximum Angle Difference is the maximum difference between the actual rotation and the resetted rotation.
	/// </summary>
	public float maxAngleDifference = 30f;
	public float maxBendingAngle = 80f;
	public float thresholdAngleDifference;
	public float responsiveness = 5f;
}
