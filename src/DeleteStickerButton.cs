/*
 * While pressed, it marks the touch on GeoStickerBackground as UI and as not started on a sticker.
 * A click deletes the active sticker.
 */
using UnityEngine;

public class DeleteStickerButton : MonoBehaviour
{

    void OnPress(bool isPressed) {
        GeoStickerBackground.Instance.touchIsUI = isPressed;
        GeoStickerBackground.Instance.touchStartedOnSticker = !isPressed;
    }

    void OnClick() {
        GeometryStickerManagerCS.Instance.DeleteActiveSticker();
    }
}
