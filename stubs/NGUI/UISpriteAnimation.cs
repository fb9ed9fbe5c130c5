// Stand-in for NGUI's UISpriteAnimation (customised with CurrentIndex): steps through frame sprite names at framesPerSecond.
using UnityEngine;

public class UISpriteAnimation : MonoBehaviour
{
	public int framesPerSecond = 30;
	public bool loop = true;
	public string[] spriteNames = new string[0];	// the frames (NGUI reads them from the atlas by a name prefix)
	bool mActive = true;
	int mIndex = 0;
	float mDelta = 0f;

	public bool isPlaying { get { return mActive; } }
	public int CurrentIndex { get { return mIndex; } }

	// At most one frame a frame; a non-looping animation stops (back on frame 0) after its last frame.
	void Update()
	{
		if (!mActive || spriteNames == null || spriteNames.Length < 2 || framesPerSecond <= 0) return;
		mDelta += Time.deltaTime;
		float rate = 1f / framesPerSecond;
		if (mDelta <= rate) return;
		mDelta -= rate;
		if (++mIndex >= spriteNames.Length) { mIndex = 0; mActive = loop; }
		UISprite sprite = GetComponent<UISprite>();
		if (mActive && sprite != null) sprite.spriteName = spriteNames[mIndex];
	}
}
