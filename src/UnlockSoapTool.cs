/*
 * Activates the assigned soap tool on enable when the SoapEnabled preference equals 1.
 */
using UnityEngine;

public class UnlockSoapTool : MonoBehaviour
{
	public GameObject SoapTool;

	void OnEnable()
	{
        if (PlayerPrefs.GetInt("SoapEnabled", 0) == 1)
        {
            SoapTool.SetActive(true);
        }
    }
}
