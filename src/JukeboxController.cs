using UnityEngine;

/// <summary>
/// Animates the speaker while music other than livingRoomMusic is playing, and stops it otherwise.
/// </summary>
public class JukeboxController : MonoBehaviour {

    public AudioClip livingRoomMusic;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        //Check if music is playing, make controller animate in accordance with that.

        AudioSource audioToCheck = GameObject.Find("/Music").GetComponent<AudioSource>();
        if (audioToCheck != null)
        {
            if (audioToCheck.isPlaying && audioToCheck.clip != livingRoomMusic)
            {

                // Checking the enabled state keeps the loop from restarting every frame.
                if (this.GetComponent<Animation>()["SpeakerLoop"].enabled == false)
                {
                    this.GetComponent<Animation>().Play("SpeakerLoop");
                }
            }
            else
                this.GetComponent<Animation>()["SpeakerLoop"].enabled = false;
        }
	}
}
