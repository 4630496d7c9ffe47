// Stand-in for the two ad plug-ins (rewarded videos and interstitials, and the more-games content with
// its badge). Ad services are not rebuilt: no ad is ever available unless a test's own call makes one
// so, and what is shown is written to the console.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class HZIncentivizedAd
{
	public delegate void AdDisplayListener(string state, string tag);

	private static readonly List<string> available = new List<string>();
	private static AdDisplayListener listener;

	public static void setDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

	/// <summary>For tests only: a video for that tag is ready.</summary>
	public static void MakeAvailable(string tag) { available.Add(tag); }

	public static bool isAvailable(string tag) { return available.Contains(tag); }

	/// <summary>Plays a ready video to its end and reports it "finished".</summary>
	public static void show(string tag)
	{
		if (!available.Remove(tag)) return;
		Debug.Log("ad: rewarded video " + tag);
		if (listener != null) listener("finished", tag);
	}
}

public static class HZInterstitialAd
{
	public static void show(string tag) { Debug.Log("ad: interstitial " + tag); }
}

public static class Playhaven
{
	/// <summary>The more-games badge count, as the content service reports it.</summary>
	public static event Action<int> OnBadgeCount = delegate { };

	public static readonly List<string> Requests = new List<string>();

	public static void sendContentRequest(string placement, bool showsOverlay, bool rewardsEnabled, object listener)
	{
		Requests.Add(placement);
		Debug.Log("ad: content " + placement);
	}

	/// <summary>For tests only: the service reports a badge count.</summary>
	public static void ReportBadge(int count) { OnBadgeCount(count); }
}
