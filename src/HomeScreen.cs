/*
 * Logs a "home_screen" analytics page view each time this object becomes enabled.
 */
using UnityEngine;

public class HomeScreen : MonoBehaviour {
	void OnEnable()
	{
		Analytics.DMOAnalyticsPageView("home_screen");
	}
}
