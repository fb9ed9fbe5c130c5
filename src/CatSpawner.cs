using UnityEngine;

public class CatSpawner : MonoBehaviour {
	
	public GameObject spawnMe;
	GameObject spawnedObject;
	
	// Use this for initialization
	public void OnEnable () {
		
		Debug.Log("Spawning: " + spawnMe.name);
		
		// Each enable replaces the previous copy with a new one; the last is destroyed in OnDestroy.
		if (spawnedObject != null) {
			Destroy(spawnedObject);
		}
		GameObject go = Instantiate(spawnMe, transform.position, transform.rotation) as GameObject;
		go.transform.parent = this.transform;
		go.transform.localScale = Vector3.one;
		spawnedObject = go;
	}
	
	public void OnDestroy () {
		if (spawnedObject != null) {
			Destroy(spawnedObject);
		}
		spawnedObject = null;
	}
}
