/*
 * Creates copies of spawnThis at a random point within 5 units of this object on the horizontal
 * plane. It spawns on a timer when spawnBasedOnTime is set, or whenever the Butterfly button is
 * pressed.
 */
using UnityEngine;

public class ButterflySpawner : MonoBehaviour {

	private float lastSpawnTime;
	public float delayBetweenSpawns = 5.0f;
	public bool spawnBasedOnTime = false;
	public GameObject spawnThis;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (!spawnBasedOnTime)
			return;
		
		// lastSpawnTime starts at zero, so the first timed spawn comes once Time.time passes
		// delayBetweenSpawns.
		if (Time.time > (lastSpawnTime + delayBetweenSpawns)) {
			SpawnObject ();
		}
	}
	
	void SpawnObject () {
		
			Vector3 randomInsideSphere = Random.insideUnitSphere * 5;
			randomInsideSphere.y = 0;
			GameObject go = Instantiate(spawnThis, transform.position + randomInsideSphere, Quaternion.identity) as GameObject;
			go.transform.parent = this.transform.parent;
			lastSpawnTime = Time.time;
	}
	
	void OnGUI() {
		if (GUI.Button(new Rect(100,10,100,100), "Butterfly")) {
			SpawnObject ();
		}
	}
}
