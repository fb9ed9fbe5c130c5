using UnityEngine;

/// <summary>
/// Start-up settings read by the rest of the app. Non-retina devices (the default) get the halved
/// canvas render textures.
/// </summary>
public class BootStrap : MonoBehaviour
{
	public static bool useRetinaAssets = false;
}
