/*
 * Every frame, in edit mode too, draws the transform hierarchy under this object as debug lines: a
 * white segment for each parent-to-child link, and red, green and blue ticks along each child's
 * local axes.
 */
using UnityEngine;

[ExecuteInEditMode]
public class BoneDebug : MonoBehaviour {
	
    void drawbone(Transform t ) {
		foreach (Transform b in t) {
			
			float s = 0.05f;
			Vector3 x = new Vector3(s, 0,0);
			Vector3 y = new Vector3(0, s,0);
			Vector3 z = new Vector3(0, 0,s);
			
			x = b.rotation * x;
			y = b.rotation * y;
			z = b.rotation * z;
			
			// Draws only the middle of the link, from 10% to 90% of the way between parent and
			// child, so a small gap is left at each joint.
			Debug.DrawLine(t.position*0.1f + b.position*0.9f, t.position*0.9f + b.position*0.1f, Color.white);
			
			Debug.DrawLine( b.position, b.position+x, Color.red);
			Debug.DrawLine( b.position, b.position+y, Color.green);
			Debug.DrawLine( b.position, b.position+z, Color.blue);
			drawbone(b);
		}
    }
	
	// Update is called once per frame
	void Update () {
        drawbone(transform);
	}
	
}
