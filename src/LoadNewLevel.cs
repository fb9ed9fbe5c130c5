using UnityEngine;

/// <summary>
/// Simple utility class to load a new level.
/// </summary>
public class LoadNewLevel : MonoBehaviour 
{
	// Use this for initialization
	void Start () {
			// Loads the scene by name as soon as this object starts. The scene must be in the
			// build.
			Application.LoadLevel("MMCHPaintAndPlay");
	}
}
