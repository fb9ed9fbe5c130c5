/*
 * Keeps this object across scene loads, then destroys it after its audio clip's length.
 */
using UnityEngine;

public class InitialSample : MonoBehaviour {
	void Awake ()
	{
		DontDestroyOnLoad(gameObject);
	}

    void Start()
    {
		Destroy(gameObject, GetComponent<AudioSource>().clip.length);
    }
}
