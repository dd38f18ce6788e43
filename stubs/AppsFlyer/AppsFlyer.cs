// Stand-in for the AppsFlyer analytics plug-in: events are only logged.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class AppsFlyer
{
	public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
	{
		Debug.Log("AppsFlyer " + eventName + " " + string.Join(",", eventValues.Select(p => p.Key + "=" + p.Value)));
	}
}
