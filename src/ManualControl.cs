/*
 * Each frame, passes the Horizontal and Vertical input axes to the assigned joystick, if one is
 * set.
 */
using UnityEngine;

public class ManualControl : MonoBehaviour
{
    public EasyJoystick Joystick;

    void Update()
    {
        if ( Joystick != null )
        {
            Joystick.On_Manual( new Vector2( Input.GetAxis( "Horizontal" ), Input.GetAxis( "Vertical" ) ) );
        }

    }
}
