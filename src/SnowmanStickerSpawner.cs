using UnityEngine;

/// <summary>
/// Holds an atlas and a sticker prefab, with no behaviour of its own.
/// </summary>
public class SnowmanStickerSpawner : MonoBehaviour
{
	public UIAtlas snowmanAtlas;
	public GameObject stickerPrefab;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
}
