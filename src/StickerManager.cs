using UnityEngine;

public class StickerManager : MonoBehaviour 
{
	
	public GameObject[] stickerPrefabs;

	private void AddSticker()
	{
		// Always adds the first prefab, so stickerPrefabs needs at least one entry.
		NGUITools.AddChild(gameObject, stickerPrefabs[0]);
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		
	}

}
