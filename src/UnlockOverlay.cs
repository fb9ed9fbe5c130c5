/*
 * Shows the UnlockTexture resource when enabled and destroys the parent object when disabled.
 */
using UnityEngine;

public class UnlockOverlay : MonoBehaviour
{
	
	void OnEnable()
	{
		GetComponent<UITexture>().mainTexture = Resources.Load("UnlockTexture") as Texture;
	}

	void OnDisable()
	{
		Destroy(transform.parent.gameObject);
	}

}
