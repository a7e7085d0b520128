// Stand-in for the Unity Ads helper, written for this project: an ad is always ready, "plays" at
// once, and onFinished runs.
using UnityEngine;

public static class UnityAdsHelper
{
	public static Action onFinished;

	public static bool IsReady() => true;

	public static void ShowAd(string zone)
	{
		Debug.Log("Ad played" + (zone == null ? string.Empty : " (" + zone + ")"));
		onFinished?.Invoke();
	}
}
