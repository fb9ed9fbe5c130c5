/*
 * Spawns a random prefab from fruitParts as a child of this object, at most once per
 * timeBetweenSpawns seconds.
 */
using UnityEngine;

public class FruitSpawner : MonoBehaviour {

	public GameObject[] fruitParts;
	public float timeBetweenSpawns = 1.0f;
	
	/// <summary>
	/// Starting at -1 means with the default interval of 1 the first spawn comes as soon as
	/// Time.time exceeds 0.
	/// </summary>
	private float lastSpawnTime = -1;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (Time.time > lastSpawnTime + timeBetweenSpawns && fruitParts.Length > 0)
		{
			int which = Random.Range(0, fruitParts.Length);
            GameObject child = Instantiate(fruitParts[which], transform.position, Quaternion.identity) as GameObject;
            child.transform.parent = transform;
            child.transform.localScale = Vector3.one;
			lastSpawnTime = Time.time;
		}
	}
}
