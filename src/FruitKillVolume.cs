/*
 * Destroys any object with a Fruit component that enters this trigger.
 */
using UnityEngine;

public class FruitKillVolume : MonoBehaviour {

	void OnTriggerEnter (Collider other) {
		if (other.GetComponent<Fruit>() != null)
		{
			Debug.Log("Destroying fruit that fell into the kill volume");
			Destroy(other.gameObject);
		}
	}
}
