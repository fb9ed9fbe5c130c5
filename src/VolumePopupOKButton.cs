/*
 * On click, destroys this button's parent object and everything under it.
 */
using UnityEngine;

public class VolumePopupOKButton : MonoBehaviour
{
	
	void OnClick()
	{
		Destroy(transform.parent.gameObject);
	}

}
