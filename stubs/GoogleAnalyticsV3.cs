// Stand-in for the analytics service: LogEvent writes the event to the output and sends nothing.
using UnityEngine;

public class GoogleAnalyticsV3 {
	public static GoogleAnalyticsV3 instance = new GoogleAnalyticsV3();
	public void LogEvent(string category, string action, string label, long value) {
		Debug.Log("Analytics event: " + category + ", " + action + ", " + label + ", " + value);
	}
}
