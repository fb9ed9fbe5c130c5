/*
 * Loads the StartMenu scene on any EasyButton release and subscribes only while enabled.
 */
using UnityEngine;

public class ExitButton : MonoBehaviour
{

    void OnEnable()
    {
        EasyButton.On_ButtonUp += On_ButtonUp;
    }
    void OnDisable()
    {
        EasyButton.On_ButtonUp -= On_ButtonUp;
    }
    void OnDestroy()
    {
        // Unsubscribes again on destroy; removing a handler that is no longer subscribed has no
        // effect.
        EasyButton.On_ButtonUp -= On_ButtonUp;
    }

    void On_ButtonUp( string buttonName )
    {
        Application.LoadLevel( "StartMenu" );
    }
}
