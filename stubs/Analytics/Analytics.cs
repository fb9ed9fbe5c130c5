// Stand-in for the app's analytics facade (DMO* and ELVOFEN* events): records each event and logs it.
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Analytics
{
	// One line per event, e.g. "DMOAnalyticsPageView(home_screen)"; cleared by Host.Reset.
	public static List<string> Events = new List<string>();

	static Analytics() { Host.Resetting += () => Events.Clear(); }

	static void Record(string name, params object[] args)
	{
		string line = name + "(" + string.Join(", ", System.Array.ConvertAll(args, a => System.Convert.ToString(a, CultureInfo.InvariantCulture))) + ")";
		Events.Add(line);
		Debug.Log("Analytics: " + line);
	}

	public static void DMOAnalyticsPageView(string pageName) { Record("DMOAnalyticsPageView", pageName); }
	public static void DMOAnalyticsNavigationAction(string fromLocation, string toLocation) { Record("DMOAnalyticsNavigationAction", fromLocation, toLocation); }
	public static void DMOAnalyticsGameAction(string context, string action, string type, string value) { Record("DMOAnalyticsGameAction", context, action, type, value); }
	public static void ELVOFENAnalyticsAdAction(string adName) { Record("ELVOFENAnalyticsAdAction", adName); }
	public static void ELVOFENAnalyticsNavigationAction(string fromLocation, string toLocation) { Record("ELVOFENAnalyticsNavigationAction", fromLocation, toLocation); }
	public static void ELVOFENAnalyticsTimedEvent(string eventName, float seconds) { Record("ELVOFENAnalyticsTimedEvent", eventName, seconds); }
	public static void ELVOFENAnalyticsPaymentAction(string currency, string locale, string price, string productId, string productSummary, string productType, string context)
	{
		Record("ELVOFENAnalyticsPaymentAction", currency, locale, price, productId, productSummary, productType, context);
	}
}
