/*
 * Builds a wheel of sticker or pattern buttons once, on Awake, and then hides it. Buttons are
 * spaced evenly by angle and each gets a sprite and a press sound. typeToCreate decides whether a
 * button overrides the brush texture or the pattern name. When the stored language is en and the
 * locale is CA, GB, AU or NZ, any clip equal to zeeAudioClip is swapped for zedAudioClip.
 */
using UnityEngine;

public class CreateSpokedWheelButtons : MonoBehaviour
{
    public static bool CountrySaysZedProperlyNotZee() {
        // A missing key reads as an empty string, so the result stays false until both keys are
        // stored.
        string langKey = PlayerPrefs.GetString("YourLanguageKey");
        string localekey = PlayerPrefs.GetString("YourLocaleKey");
        if (langKey == "en")
        {
            if (localekey == "CA" || localekey == "GB" || localekey == "AU" || localekey == "NZ")
            {
                return true;
            }
        }
        return false;
    }

    public enum TypeToCreate
    {
        Stickers,
        Patterns
    }
    public string[] spriteNames;
    public Texture2D[] patternTextures;
    public AudioClip[] audioClips;
    public string[] patternNames;
    public GameObject basePatternButton;
    public AudioClip zeeAudioClip;
    public AudioClip zedAudioClip;

    public UIAtlas overrideAtlas;

    public bool hackReverseTheDataAtRuntimeStupid = false;
    public TypeToCreate typeToCreate;



    void Awake()
    {
        // The four arrays are reversed in place before the buttons are built.
        if(hackReverseTheDataAtRuntimeStupid) {
            System.Array.Reverse(spriteNames);
            System.Array.Reverse(patternTextures);
            System.Array.Reverse(audioClips);
            System.Array.Reverse(patternNames);
        }
        for (int i=0; i<spriteNames.Length; i++)
        {
            // The step is 360 divided by the button count: with 8 sprite names each step is 45
            // degrees, and button 3 sits at 135 degrees about z.
            float currentRotation = 360f/spriteNames.Length;
            GameObject newButton = NGUITools.AddChild(gameObject, basePatternButton);
            newButton.name = "Button" + i.ToString("000");
            newButton.transform.localRotation = Quaternion.Euler(new Vector3(0,0,currentRotation*i));
            // Shifts each button's local position by -270 on z.
            newButton.transform.localPosition += Vector3.forward*-270f;
            UISprite targetSprite = newButton.transform.Find("ObjectButton/ObjectSprite").GetComponent<UISprite>();
            if(overrideAtlas != null)
            { 
                targetSprite.atlas = overrideAtlas;
            }
            targetSprite.spriteName = spriteNames[i];
			
            SelectPatternButton patternButton = newButton.GetComponentInChildren<SelectPatternButton>();
            if(typeToCreate == TypeToCreate.Stickers)
            { 
                patternButton.overrideBrush = true;
                // Stickers read patternTextures and Patterns read patternNames at the same index,
                // so only the chosen type's array must match spriteNames in length. audioClips
                // must match in both cases.
                patternButton.brush = patternTextures[i];
            }
            else if(typeToCreate == TypeToCreate.Patterns)
            {
                patternButton.overridePattern = true;
                patternButton.patternName = patternNames[i];
            }
			
            UIToggle toggle = newButton.GetComponentInChildren<UIToggle>();
            var pressSound = newButton.GetComponentInChildren<UIPlaySound>();
            pressSound.audioClip = audioClips[i];
            if(zedAudioClip)
            { 
                if(audioClips[i] == zeeAudioClip && CountrySaysZedProperlyNotZee()) {
                    pressSound.audioClip = zedAudioClip;
                }
            }
        }
        // Deactivating at the end leaves the wheel built but hidden.
        gameObject.SetActive(false);
    }
}
