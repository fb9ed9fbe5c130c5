/*
 * Hides the renderer on a child named CameraCube, or pCube1 if that is absent, and does nothing if
 * neither child or renderer exists.
 */
using UnityEngine;

public static class TransformExtensions {
	
	public static void HideChildCameraTransformNulls (this Transform t) {
		Transform child = t.Find ("CameraCube");

		if (child == null)
			child = t.Find ("pCube1");

		if (child != null) {
			Renderer renderer = child.GetComponent<Renderer> ();
			if (renderer != null) {
				renderer.enabled = false;
			}
		}
	}
	
}
