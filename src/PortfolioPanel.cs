using UnityEngine;

/// <summary>
/// Component for the portfolio panel.
/// </summary>
public class PortfolioPanel : MonoBehaviour
{
    /// <summary>
    /// Gameobject with all of the portfolio items.
    /// </summary>
    public GameObject newPicturePanels;

    /// <summary>
    /// Gameobject for the drawer panel parent.
    /// </summary>
    public GameObject drawerPanel;

    /// <summary>
    /// Gameobject for the drawer's 'x', or 'done' button. 
    /// </summary>
    public GameObject drawerPanelDoneButton;

    /// <summary>
    /// Intializes the object when it is enabled.
    /// </summary>
    private void OnEnable()
    {
        // This runs on every enable, so each time the panel is shown the pictures and the drawer
        // start from the same positions, whatever state they were left in.
        this.Reset();
    }

    /// <summary>
    /// Reset Graphical State of the objects to initial values
    /// </summary>
    /// <remarks>note this does not unset other gameobjects and components</remarks>
    private void Reset()
    {
        Debug.Log("Resetting drawer panels");
        // this gameobject is a gigantic bunch of preview images translating across the screen
        this.newPicturePanels.transform.localPosition = new Vector3(0, -2048, 0);

        // no interactive components are used, they hard coded reposition themselves
        this.newPicturePanels.GetComponent<TweenPosition>().ResetToBeginning();

        // this gameobject also reveals other gameobjects as a drawer when pulled out by the user
        this.drawerPanel.transform.localPosition = Vector3.zero;

        // this is a part of the bottom of the drawer, a button that closes the drawer when clicked
        this.drawerPanelDoneButton.SetActive(true);
    }
}
