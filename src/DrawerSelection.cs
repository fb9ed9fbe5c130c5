/*
 * Logs tab show and hide requests and destroys the splash panel when the tab is shown.
 */
using UnityEngine;

public class DrawerSelection : MonoBehaviour
{
    public GameObject tabButton;
    public GameObject splashPanel;	 

    public void HideTab()
    {
        Debug.Log( "hiding tab" );
    }

    public void ShowTab()
    {
        Debug.Log( "showing tab" );

        if ( splashPanel != null ) Destroy( splashPanel );
    }

    public bool AtMainMenu()
    {
        // True only when local y is exactly zero and exactly two active UIKeyBinding components
        // exist.
        return ( transform.localPosition.y == 0 && ( NGUITools.FindActive<UIKeyBinding>().Length == 2 ) );
    }
}
