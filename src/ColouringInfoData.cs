using UnityEngine;

/// <summary>
/// Holds one picture's settings on a child of ColouringManager, which copies them into its
/// catalogue in Awake and then destroys this object.
/// </summary>
public class ColouringInfoData : MonoBehaviour
{
	public ColouringManager.ColouringInfo data;
}
