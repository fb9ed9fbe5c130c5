using UnityEngine;

public class LateResizeScrollBar : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	
	// Update is called once per frame
	void LateUpdate () 
    {
	    Vector3 temp = transform.localScale;
        // Runs in LateUpdate so this fixed 40 x 40 scale wins over changes made in Update; z is
        // left alone.
        temp.x = 40.0f;
        temp.y = 40.0f;
        transform.localScale = temp;
	}
}
