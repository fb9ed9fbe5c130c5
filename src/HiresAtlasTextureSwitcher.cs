using UnityEngine;

public class HiresAtlasTextureSwitcher : MonoBehaviour {
	public UIAtlas[] targetAtlases;
	public string[] hiresTexureNames;
	// Use this for initialization
	void Awake ()
	{

		//Only use the new hires textures on the ipad3
		if (Application.platform != RuntimePlatform.IPhonePlayer)
			return;
		if (!ColouringManager.IsHighMemoryDevice())
			return;

		// Each name pairs with the atlas at the same index.
		for (int i = 0; i < hiresTexureNames.Length; i++) 
		{
			Texture tex = Resources.Load(hiresTexureNames[i], typeof(Texture)) as Texture;

			Debug.Log("Loaded atlas: " + tex.name);
			
			targetAtlases[i].spriteMaterial.mainTexture = tex;
			// Halves sprite scale, so these textures need twice the resolution.
			targetAtlases[i].pixelSize = 0.5f;
		}
	}
}
