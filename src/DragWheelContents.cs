/*
 * Forwards press and drag events from this object to the first active WheelSelectorRotate found at
 * start, so dragging the contents turns the wheel.
 */
using UnityEngine;

public class DragWheelContents : MonoBehaviour
{
    public WheelSelectorRotate wheelSelectorRotate;
    void Start()
    {
        wheelSelectorRotate = NGUITools.FindActive<WheelSelectorRotate>()[0];
    }
    public void OnPress( bool pressed )
    {
        // Ignored while this component is disabled, its object is inactive, or no wheel is
        // assigned.
        if ( enabled && NGUITools.GetActive( gameObject ) && wheelSelectorRotate != null )
        {
            wheelSelectorRotate.OnPress( pressed );
        }
    }

    public void OnDrag( Vector2 delta )
    {
        if ( enabled && NGUITools.GetActive( gameObject ) && wheelSelectorRotate != null )
        {
            Debug.Log( "calling wheelSelector OnDrag" );
            wheelSelectorRotate.OnDrag( delta );
        }
    }
}
