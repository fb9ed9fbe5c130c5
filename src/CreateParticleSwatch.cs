/*
 * Creates one particle button per sprite name once, on Awake. Each button gets its sprite,
 * particle prefab and press sound by the same index, and the grid is laid out at the end.
 */
using UnityEngine;

public class CreateParticleSwatch : MonoBehaviour {
    public string[] spriteNames;
    public GameObject[] particlePrefabs;
    public AudioClip[] audioClips;
    public GameObject baseParticleButton;
    public UIAtlas overrideAtlas;
    // Use this for initialization
    void Awake () {
        // particlePrefabs and audioClips are read at the same index, so each must be at least as
        // long as spriteNames.
        for(var i = 0; i < spriteNames.Length; i++)
        {
            var newButton = NGUITools.AddChild(gameObject, baseParticleButton);
            // Three-digit padding gives names like Button007, so name order matches index order.
            newButton.name = "Button" + i.ToString("000");
            var targetSprite = newButton.transform.Find("ObjectButton/ObjectSprite").GetComponent<UISprite>();
            if(overrideAtlas != null)
            { 
                targetSprite.atlas = overrideAtlas;
            }
            targetSprite.spriteName = spriteNames[i];
			
            var particleButton = newButton.GetComponentInChildren<SelectParticleButton>();
            particleButton.prefab = particlePrefabs[i];
			
            var toggle = newButton.GetComponentInChildren<UIToggle>();
            var pressSound = newButton.GetComponentInChildren<UIPlaySound>();
            pressSound.audioClip = audioClips[i];
			
        }
        GetComponent<UIGrid>().Reposition();
    }
	

}
