/*
 * On Start, tweens this object's position to targetPosition over lobTime seconds using the
 * positionTo extension.
 */
using UnityEngine;

public class Bomb : MonoBehaviour {
	
	
	public Vector3 targetPosition;
	
	float lobHeight = 4;
	float lobTime = 0.7f;
	
	// Use this for initialization
	void Start () {
		OnNewMovement();
	}
	
	void CleanUp() {
		
		Destroy(this.gameObject);

	}
	
	
	public void OnNewMovement () {
		
		transform.positionTo(lobTime, targetPosition);
	}

}
