using UnityEngine;

public class SpawnUIPrefab : MonoBehaviour {
	
	public string prefabName;

	GameObject spawnRoot;
	
	public static bool shouldUnspawnOnDisable()
	{
		#if !UNITY_EDITOR	
		return true;
		#else
		return false;
		#endif
	}
	
	void OnEnable () {
		if (spawnRoot == null) {
			
			Object prefab = Resources.Load(prefabName);
			spawnRoot = Instantiate(prefab) as GameObject;		
			Transform t = spawnRoot.transform;
			t.parent = this.transform;
			t.localPosition = Vector3.zero;
			t.localRotation = Quaternion.identity;
			t.localScale = Vector3.one;
			spawnRoot.layer = this.gameObject.layer;
		}
	
	
	}
	
	void OnDisable () {
		if(shouldUnspawnOnDisable()){
			
			if (spawnRoot != null) {
				Destroy(spawnRoot);
				Resources.UnloadUnusedAssets();
			}
		}
	}
	
}
