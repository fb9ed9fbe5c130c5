using UnityEngine;

// improved version of UIButtonMessage.cs, which seemed to be causing weirdnesses with UIButton components and force trigger
public class UIButtonActivateNew : MonoBehaviour
{
	public GameObject target;
	public bool state = true;
   
	/// <summary>
	/// Every click sets target to state; it does not toggle. With state false, each click hides
	/// target.
	/// </summary>
	void OnClick() { target.SetActive(state); }
}
