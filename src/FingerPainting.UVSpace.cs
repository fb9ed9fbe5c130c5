using UnityEngine;

/// <summary>
/// Screen to canvas mapping, the inverse of uvSpaceToWorldSpace.
/// </summary>
public partial class FingerPainting
{
    /// <summary>
    /// A ray from the UI camera through screenPos that hits the canvas gives the hit point in the
    /// centred space of paintingUVSpaceTransform. Returns false when the canvas is missed.
    /// </summary>
    public bool ScreenToUVSpace(Vector2 screenPos, out Vector2 uvCoord)
    {
        Ray ray = uiCamera.ScreenPointToRay(screenPos);
        RaycastHit hit;
        if (GetComponent<Collider>().Raycast(ray, out hit, Mathf.Infinity)) {
            uvCoord = paintingUVSpaceTransform.InverseTransformPoint(hit.point);
            return true;
        }
        uvCoord = Vector2.zero;
        return false;
    }
}
