/*
 * Moves a tool up and to the right while its UIToggle is on, and back to its remembered resting
 * position when off. Repositioned re-captures that position after layout moves the tool.
 */
using UnityEngine;

public class ToolState : MonoBehaviour {
	private Vector3 defaultPos;
	private float selectedOffset = 80.0f;
	private float selectedXOffset = 20f;
	private bool init = true;
	// Use this for initialization
	void Awake() {
		if(init){
			init = false;
			defaultPos = transform.localPosition;
			}
	}

	public void Repositioned(){
		defaultPos = transform.localPosition;
	}

	public void TogglePos () {
		// Only x and y come from defaultPos; z keeps its current value.
		if(GetComponent<UIToggle>().value)
			transform.localPosition = new Vector3(defaultPos.x, defaultPos.y, transform.localPosition.z) + Vector3.up * selectedOffset + Vector3.right * selectedXOffset;
		else
			transform.localPosition = new Vector3(defaultPos.x, defaultPos.y, transform.localPosition.z);
			
	}
}
