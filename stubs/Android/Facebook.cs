// Stand-in for the Facebook Android plugin: log-in succeeds at the next frame (its dialog), posting at once (only the tests may make it fail).
using System;
using System.Collections.Generic;
using UnityEngine;

public enum FacebookSessionDefaultAudience { None, OnlyMe, Friends, Everyone }

public static class FacebookAndroid
{
	public static bool Initialised { get; private set; }
	static bool sessionOpen;
	public static readonly List<string> Permissions = new List<string>();

	static FacebookAndroid() { Engine.Resetting += () => { Initialised = false; sessionOpen = false; Permissions.Clear(); }; }

	public static void init() { Initialised = true; }
	public static bool isSessionValid() { return sessionOpen; }

	public static void loginWithReadPermissions(string[] permissions)
	{
		Permissions.AddRange(permissions);
		Engine.Later(() => { sessionOpen = true; FacebookManager.Raise(); });
	}

	/// <summary>
	/// Only records the permissions: no dialog opens and no event follows, whereas the plugin asks
	/// the player in a dialog first.
	/// </summary>
	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Permissions.AddRange(permissions);
	}
}

public class Facebook
{
	public static Facebook instance { get; private set; } = new Facebook();
	public readonly List<string> Posts = new List<string>();
	// Set only by the tests: the post dialog fails.
	internal static bool failing;

	static Facebook() { Engine.Resetting += () => { instance = new Facebook(); failing = false; }; }

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
		if (failing) { FacebookManager.RaiseFailed("offline"); return; }
		Posts.Add(message);
		if (completionHandler != null) completionHandler(null, message);
	}
}

public static class FacebookManager
{
	static FacebookManager() { Engine.Resetting += () => { sessionOpenedEvent = null; dialogDidNotCompleteEvent = null; dialogFailedEvent = null; }; }

	public static event Action sessionOpenedEvent;
	public static event Action<string> dialogDidNotCompleteEvent;
	public static event Action<string> dialogFailedEvent;

	internal static void Raise() { if (sessionOpenedEvent != null) sessionOpenedEvent(); }
	internal static void RaiseFailed(string error) { if (dialogFailedEvent != null) dialogFailedEvent(error); }
}
