/*
 * Every frame, in edit mode too, sets this camera's orthographic size to the world height of a
 * point 1024 units up in the named UI root.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ScaleCameraToUI : MonoBehaviour
{
    void Start()
    {
 

    }

    void Update()
    {
        Transform UIRoot = transform.Find("/UI Root (2D) Portrait");
        Vector3 screenHeightLocal = Vector3.up * 1024f;
        Vector3 screenHeightWorld = UIRoot.transform.TransformPoint(screenHeightLocal);

        Debug.Log("UIRoot extent: " + screenHeightWorld.y);
        GetComponent<Camera>().orthographicSize = screenHeightWorld.y;
    }
}
