using UnityEngine;
using System.Collections;

// this is a weird lil class that destroys its gameObject (!?!?!?!) on Start(). It was made for use
// as a failsafe emergency button if for some reason the auto rating prompt system fails us
public class PromptForRatingThenDestroy : MonoBehaviour
{
	// Use this for initialization
    IEnumerator Start()
    {
        // the delay is to ensure that there have been some frames for initialisation of things to happen, if there is some
        // issue and we are firing this because of an error we don't want to go back in a circle!
		yield return new WaitForSeconds(1.2f);
		EtceteraAndroid.askForReview( 10, 48, 48, "Do you like this App?", "Please review it if you do", false );

		// Because the object is destroyed, each instance asks for a review only once.
		Destroy(gameObject);
	}
}
