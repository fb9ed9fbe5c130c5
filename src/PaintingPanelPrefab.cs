/*
 * Disabling this panel destroys it, and its destruction then deactivates the parent object.
 */
using UnityEngine;


public class PaintingPanelPrefab : MonoBehaviour
{
  void OnDisable()
  {
    GameObject.Destroy( gameObject );
  }

  void OnDestroy()
  {
    transform.parent.gameObject.SetActive( false );
  }
}
