using UnityEngine;

public class EnableBasedOnSpriteAnimation : MonoBehaviour {
	public UISpriteAnimation anim;
	public int frameIdx;
	private UISprite sprite;
	
	
	// Use this for initialization
	void Start () {
		sprite = GetComponent<UISprite>();
	}
	
	// Update is called once per frame
	void Update () {
		bool wasEnabled =  sprite.enabled;
		sprite.enabled = (anim.isPlaying && anim.CurrentIndex == frameIdx);
		
		// Refresh the panel only when visibility flips, sparing a redraw every frame.
		if(sprite.enabled != wasEnabled){
			UIPanel.Find(transform).Refresh();
		}
	}
	
	
}
