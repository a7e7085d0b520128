// Stand-in for the Google Analytics V3 plug-in, written for this project: a screen hit is only
// logged.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
	public void LogScreen(string title) => Debug.Log("Analytics screen: " + title);
}
