/*
 * Slides a position tween forward while painting or the camera panel is active and back otherwise.
 * On press it either shows a save confirmation overlay for a modified new picture or begins the
 * transition toward saving.
 */
using UnityEngine;

public class DoneButton : NGUISwitchMenu
{
    public GameObject savingPanel;
    bool paintingActive;

    public TweenPosition tween;
    /// <summary>
    /// True while the tween is reversed; flipping it on each play keeps Update from restarting the
    /// tween every frame.
    /// </summary>
    bool tweenOut = true;
    public GameObject confirmSaveOverlay;
    void Update()
    {
        paintingActive = FingerPainting.instance.paintingActive;

        if ( ( paintingActive || SecondaryPanelManager.Instance.currentActivePanel == SecondaryPanelManager.SecondarySelection.camera ) && tweenOut )
        {
            // Slides in quickly (0.3 s) and back out more slowly (1 s).
            tween.duration = 0.3f;
            tween.PlayForward();
            tweenOut = false;
        }
        else if ( !( paintingActive || SecondaryPanelManager.Instance.currentActivePanel == SecondaryPanelManager.SecondarySelection.camera ) && !tweenOut )
        {
            tween.duration = 1f;
            tween.PlayReverse();
            tweenOut = true;
        }


    }

    public override void ExecuteSwitchMenu()
    {
        if ( TypedSingleton<ColouringManager>.Instance.isModified && FingerPainting.instance.isNewPicture )
        {
            confirmSaveOverlay.SetActive( true );
        }
        else
        {
            ExecuteSwitchMenuSecondary();
        }

    }

    public void ExecuteSwitchMenuSecondary()
    {
        GeometryStickerManagerCS.Instance.DestroyStickerUIWhenSavingImage();

        // Disables UI input on this layer before the transition coroutine starts.
        UICamera uiCamera = UICamera.FindCameraForLayer( gameObject.layer );
        uiCamera.enabled = false;

        Debug.Log( "Transition to saving indication" );

        if ( TypedSingleton<ColouringManager>.Instance.saveImageOnDisable )
            savingPanel.SetActive( true );

        StartCoroutine( GoForward( uiCamera, 0.5f ) );
    }

}
