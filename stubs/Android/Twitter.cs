// Stand-in for the Twitter Android plugin: log-in succeeds at the next frame (its dialog), posting at once (only the tests may make it fail).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class TwitterAndroid
{
	public static string ConsumerKey { get; private set; }
	static bool loggedIn;
	public static readonly List<string> Posts = new List<string>();
	// Set only by the tests: the update request fails.
	internal static bool failing;

	static TwitterAndroid() { Engine.Resetting += () => { ConsumerKey = null; loggedIn = false; Posts.Clear(); failing = false; }; }

	public static void init(string consumerKey, string consumerSecret) { ConsumerKey = consumerKey; }
	public static bool isLoggedIn() { return loggedIn; }

	public static void showLoginDialog()
	{
		Engine.Later(() => { loggedIn = true; TwitterAndroidManager.RaiseLogin("player"); });
	}

	public static void postUpdate(string update)
	{
		if (failing) { TwitterAndroidManager.RaiseFailed("offline"); return; }
		Posts.Add(update);
		TwitterAndroidManager.RaisePosted(update);
	}
}

public static class TwitterAndroidManager
{
	static TwitterAndroidManager() { Engine.Resetting += () => { loginDidSucceedEvent = null; requestSucceededEvent = null; requestFailedEvent = null; }; }

	public static event Action<string> loginDidSucceedEvent;
	public static event Action<object> requestSucceededEvent;
	public static event Action<string> requestFailedEvent;

	internal static void RaiseLogin(string username) { if (loginDidSucceedEvent != null) loginDidSucceedEvent(username); }
	internal static void RaisePosted(object result) { if (requestSucceededEvent != null) requestSucceededEvent(result); }
	internal static void RaiseFailed(string error) { if (requestFailedEvent != null) requestFailedEvent(error); }
}
