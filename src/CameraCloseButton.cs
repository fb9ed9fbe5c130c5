/*
 * Shows itself only while the camera panel is the active secondary panel, and keeps the
 * reverse-camera button visible exactly while it is enabled. A click passes null to the background
 * processing.
 */
using UnityEngine;

public class CameraCloseButton : MonoBehaviour
{
    public GameObject reverseCameraButton;

    public void SetButtonActive()
    {
        if (SecondaryPanelManager.Instance.currentActivePanel == SecondaryPanelManager.SecondarySelection.camera)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    void OnClick()
    {
        FingerPainting.instance.ProcessNewBackground(null);
    }

    void OnEnable()
    {
        reverseCameraButton.SetActive(true);
    }

    void OnDisable()
    {
        reverseCameraButton.SetActive(false);
    }
}
