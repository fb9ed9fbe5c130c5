/*
 * Slices a fruit when a tap lands on its collider: each prefab in children is spawned at the
 * fruit's position under the same parent, a cut effect is spawned, and the fruit is destroyed. The
 * tap handler is subscribed only while the component is enabled.
 */
using UnityEngine;

public class Fruit : MonoBehaviour {

    public GameObject[] children;
    public GameObject cutEffect;

    void OnEnable()
    {
        FingerGestures.OnFingerTap += FingerGestures_OnFingerTap;
    }

    void OnDisable()
    {
        FingerGestures.OnFingerTap -= FingerGestures_OnFingerTap;
    }

    public void OnHit()
    {
        foreach (GameObject child in children)
        {
            GameObject sliceClone = Instantiate(child, transform.position, Quaternion.identity) as GameObject;
            sliceClone.transform.parent = transform.parent;
            sliceClone.transform.localScale = Vector3.one;
            // Giving each slice the whole fruit's velocity keeps the pieces moving along the
            // fruit's path.
            sliceClone.GetComponent<Rigidbody>().velocity = GetComponent<Rigidbody>().velocity;
        }

        GameObject effectClone = Instantiate(cutEffect, transform.position, Quaternion.identity) as GameObject;
        effectClone.transform.parent = transform.parent;
        effectClone.transform.localScale = Vector3.one* 0.001f;

        Destroy(gameObject);
    }

    void FingerGestures_OnFingerTap(int fingerIndex, Vector2 fingerPos)
    {
        Ray touchRay = Camera.main.ScreenPointToRay(fingerPos);

        RaycastHit rayHit;
        // Only this object's collider is tested, so other objects along the ray don't block the
        // hit.
        if (GetComponent<Collider>().Raycast(touchRay, out rayHit, 999999f))
        {
            OnHit();
        }
    }

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
