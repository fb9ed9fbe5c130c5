/*
 * Destroys its own object whenever it is enabled while isIOS is set.
 */
using UnityEngine;

public class DestroyOnBuildType : MonoBehaviour {

	public bool isIOS = true;
	
	void OnEnable () {
		if(isIOS)
			Destroy(gameObject);
	}
}
