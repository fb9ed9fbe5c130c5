using UnityEngine;
using System.Collections;
using System.Linq;

public class TextureFlipBook : MonoBehaviour {
	
	public Texture2D[] textures ;
	
	private int frameIndex = 0;
	
	// Use this for initialization
	void Start () {
		//sort the textures in alphabetical order
		//useful because they don't always import
		//in the right order - thank you Stack Overflow!
		Texture2D[] sorted = textures.OrderBy (si => si.name).ToArray();
		// Sorted by name so frame order follows the texture names, not the import order.
		textures = sorted;
	}
	
	// Update is called once per frame
	void Update () {
		// sets the main texture the the one for the correct frame..
		frameIndex = Mathf.FloorToInt ( (Time.realtimeSinceStartup * 15f) % textures.Length);
		GetComponent<Renderer>().material.mainTexture = textures[frameIndex];
	}
}
