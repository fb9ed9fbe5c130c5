using UnityEngine;

public class EnableOnStart : MonoBehaviour {
	public GameObject enableMe;
	
	// Use this for initialization
	void Start () {
		// Runs once at Start; nothing here deactivates the object again.
		enableMe.SetActive(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
