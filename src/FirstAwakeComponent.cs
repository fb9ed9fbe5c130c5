using UnityEngine;

public class FirstAwakeComponent : MonoBehaviour {

	// Use this for initialization
	void OnEnable() {
	
	}
	
	// Use this for initialization
	void Awake() {
	
	}
	
	
	// Use this for initialization
	void Start() {
	
	}
	
}
