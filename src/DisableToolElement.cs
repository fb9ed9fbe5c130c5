/*
 * On enable, deactivates each listed object whose groups contain the current picture's palette
 * group, activates the rest, then re-lays out the child table.
 */
using UnityEngine;
using System.Collections.Generic;

public class DisableToolElement : MonoBehaviour
{
    public List<DisableSelection> elementsToDisable;

    void OnEnable()
    {
        foreach (DisableSelection disableSelection in elementsToDisable)
        {
            disableSelection.objectToDisable.SetActive( !disableSelection.groups.Contains( TypedSingleton<ColouringManager>.Instance.GetColouringInfo( FingerPainting.instance.pictureId ).paletteGroup ) );
        }
        GetComponentInChildren<UITable>().Reposition();
    }
}
/// <summary>
/// Serializable so the list of these pairs can be edited in the inspector.
/// </summary>
[System.Serializable]
public class DisableSelection
{
    public GameObject objectToDisable;
    public List<ColouringManager.ColourPaletteGroup> groups;
}
