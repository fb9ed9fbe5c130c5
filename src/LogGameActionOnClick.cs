/*
 * On click sends an analytics game action; with onceInLifeTime, a PlayerPrefs flag under
 * playerpref limits it to the first click ever.
 */
using UnityEngine;

public class LogGameActionOnClick : MonoBehaviour 
{
	public string context;
	public string action;
	public bool   onceInLifeTime;
	public string playerpref;
	
	void OnClick()
	{
		if (!onceInLifeTime)
			Analytics.DMOAnalyticsGameAction(context, action,string.Empty, string.Empty);
		
		else if (PlayerPrefs.GetInt(playerpref, 0) == 0)
		{
			Analytics.DMOAnalyticsGameAction(context, action,string.Empty, string.Empty);
			PlayerPrefs.SetInt(playerpref, 1);
		}
	}
}
