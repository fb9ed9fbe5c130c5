/*
 * Loads a named level additively and takes its root object as a child of this object.
 * spawnedObject is the shared state: SpawnMe loads only while it is null, DestroyMe clears it, and
 * the static lookup counts a spawner as active when it is set.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Collections;

public class SimpleSpawner : MonoBehaviour {
	public enum SpawnType {Prefab, SceneLoad};
	public SpawnType spawnType;
	public string levelName;
	public string levelRootName;
	public UIPanel inGameUI;
	
	GameObject spawnedObject;

	public GameObject GetSpawnedObject() {
		return spawnedObject;
	}
	
	public bool SpawnMe() {

		// Read before the coroutine starts, so the result reflects the state at call time.
		bool didNotExist = (spawnedObject == null);
		StartCoroutine(SpawnMeInternal());
		return didNotExist;

	}
	
	IEnumerator SpawnMeInternal() {
		
		if (inGameUI) {
			NGUITools.SetActive(inGameUI.gameObject, true);
		}
		
		
		Debug.Log("Calling spawn on " + NGUITools.GetHierarchy(gameObject));
		
		if (spawnedObject == null) {
			var asyncop = Application.LoadLevelAdditiveAsync(levelName);
			yield return asyncop;
			// The level's root has to sit at the top of the hierarchy under levelRootName; if it
			// is not found, spawnedObject stays null.
			GameObject go = GameObject.Find("/" + levelRootName);
			if (go == null) {
				Debug.LogError("Disaster: Didn't spawn level");
				yield break;
			}
			go.transform.parent = this.transform;
			spawnedObject = go;
		
		}
	}
	
	public void DestroyMe() {
	
		if(spawnedObject != null) {
			Destroy(spawnedObject);
		}
		
		spawnedObject = null;
		
		if (inGameUI) {
			inGameUI.gameObject.SetActive(false);
		}
		
		// After the root is released, this frees unused assets and forces a garbage collection.
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	
	}
	
	public static SimpleSpawner GetActiveSimpleSpawner() {
		SimpleSpawner[] arr = NGUITools.FindActive<SimpleSpawner>();
	
		List<SimpleSpawner> activeSpawners = new List<SimpleSpawner>();
		foreach (SimpleSpawner s in  arr) {
			if (s.GetSpawnedObject() != null) {
				activeSpawners.Add(s);
			}
		}
		
		// Two or more active spawners log an error and return null, the same result as none.
		if (activeSpawners.Count >= 2) {
			Debug.LogError("Something is very wrong - there are 2 active spawners");
		}
		
		if (activeSpawners.Count == 1) {
			return activeSpawners[0];
		}
		
		return null;
	}
}
