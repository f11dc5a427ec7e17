// Stand-in for the ChartBoost Android ads plugin: no ads here, it keeps what was cached and shown.
using System.Collections.Generic;
using UnityEngine;

public static class ChartBoostAndroid
{
	public static readonly HashSet<string> CachedInterstitials = new HashSet<string>();
	public static readonly List<string> ShownInterstitials = new List<string>();
	public static string AppId { get; private set; }
	public static bool MoreAppsCached { get; private set; }
	public static int MoreAppsShown { get; private set; }

	static ChartBoostAndroid()
	{
		Engine.Resetting += () => { CachedInterstitials.Clear(); ShownInterstitials.Clear(); AppId = null; MoreAppsCached = false; MoreAppsShown = 0; };
	}

	public static void init(string appId, string appSignature) { AppId = appId; }
	public static void cacheMoreApps() { MoreAppsCached = true; }
	public static void showMoreApps() { MoreAppsShown++; MoreAppsCached = false; }
	public static void cacheInterstitial(string location) { CachedInterstitials.Add(location); }

	// Showing uses up the cached ad of that location.
	public static void showInterstitial(string location)
	{
		ShownInterstitials.Add(location);
		CachedInterstitials.Remove(location);
	}
}

public class ChartBoostAndroidManager : MonoBehaviour { }
