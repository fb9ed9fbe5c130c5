/*
 * Logs a message and quits the application when the object is clicked.
 */
using UnityEngine;

public class QuitAppOnClick : MonoBehaviour 
{
	void OnClick () 
	{
		Debug.Log("Quitting app");
		Application.Quit();
	}
}
