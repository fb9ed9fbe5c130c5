/*
 * Flips the active state of each listed object on every NGUI click.
 */
using UnityEngine;

public class ToggleOnClick : MonoBehaviour {
    public GameObject[] toToggle;

    void OnClick()
    {
        foreach (GameObject go in toToggle)
            go.SetActive(!go.activeSelf);
    }
}
