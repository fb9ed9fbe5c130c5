using UnityEngine;

public class ColouringAppStateManager : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void Transition_Colouring_To_AR () {
		
		Debug.Log("Disabling colouring");
		// Deactivates this object and all its children, hiding the colouring UI during AR.
		gameObject.SetActiveRecursively(false);
		
	}
	
	public void Transition_AR_To_Colouring () {
		
		Debug.Log("Re-enabling colouring");
		
		gameObject.SetActiveRecursively(true);
		
	}
	
}
