/*
 * Toggles the toolbench doors when this object is tapped: each tap alternates between DoorOpen and
 * DoorClose, with a random matching dialogue clip and a sound effect.
 */
using UnityEngine;

public class ToolbenchDoorsInteraction : PlayDialogueOnTap
{
    // doors
    bool doorsOpenBool;

    // toolbench object
    public GameObject toolbenchObject;
    // animation clips
    public AudioClip[] doorsOpenClip;
    public AudioClip[] doorsCloseClip;

    public AudioClip[] doorsSFXClip;

	
    protected override void OnTap(Gesture gesture)
    {
       
        // Ignore taps that hit nothing or a different object.
        if (!gesture.pickObject)
        {
            return;
        }

        if (gesture.pickObject != this.gameObject)
        {
            return;
        }

         
        Debug.Log("toolbench doors tapped");
        if (doorsOpenBool == false)
        {
            toolbenchObject.GetComponent<Animation>().Play("DoorOpen");
            doorsOpenBool = true;
            NGUITools.PlayDialogRandom(doorsOpenClip);
            // doorsSFXClip needs at least two entries: index 0 for opening and 1 for closing.
            NGUITools.PlaySound(doorsSFXClip[0]);
        }
        else
        {
            toolbenchObject.GetComponent<Animation>().Play("DoorClose");
            doorsOpenBool = false;
            NGUITools.PlayDialogRandom(doorsCloseClip);
            NGUITools.PlaySound(doorsSFXClip[1]);
        }

    }

}
