/*
 * Builds a ring of colour pencil buttons once, on Awake, one for each colour. The buttons are
 * rotated evenly about z, and their sprites, opaque colour and press sound come from parallel
 * arrays.
 */
using UnityEngine;

public class CreateWheelColourButtons : MonoBehaviour
{
    public string[] spriteNames;
    public string[] spriteNamesSelected;
    public Color[] colors;
    public AudioClip[] audioClips;
    public GameObject basePencilButton;

    void Awake()
    {
        for (int i=0; i<colors.Length; i++)
        {
            float currentRotation = 360f/colors.Length;
            GameObject newButton = NGUITools.AddChild(gameObject, basePencilButton);
            newButton.name = "Button" + i.ToString("000");
            // The angle is negated, so with 6 colours button 2 sits at -120 degrees, stepping the
            // opposite way to a positive-angle ring.
            newButton.transform.localRotation = Quaternion.Euler(new Vector3(0,0,-currentRotation*i));
            newButton.transform.localPosition += Vector3.forward*-270f;
            newButton.transform.Find("PencilButtonPrefab/TintedPencilSprite").GetComponent<UISprite>().spriteName = spriteNames[i];
            newButton.transform.Find("PencilButtonPrefab/ColourHighlight").GetComponent<UISprite>().spriteName = spriteNamesSelected[i];
			
            var pencilButton = newButton.GetComponentInChildren<PencilButtonSetBrushColour>();
            Color tempC = colors[i];
            // Alpha is forced to 1, so the stored pencil colour is opaque whatever alpha the entry
            // has.
            tempC.a = 1;
            pencilButton.untintedColour = tempC;
			
            UIToggle toggle = newButton.GetComponentInChildren<UIToggle>();
            var pressSound = newButton.GetComponentInChildren<UIPlaySound>();
            pressSound.audioClip = audioClips[i];
        }
    }
}
