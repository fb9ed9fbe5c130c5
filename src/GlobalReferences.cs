using UnityEngine;

/// <summary>
/// Has no fields or behaviour, and its Start and Update are empty.
/// </summary>
public class GlobalReferences : MonoBehaviour 
{
	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
