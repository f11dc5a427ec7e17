// Stand-in for the Facebook Android plugin: log-in and posting succeed at once and raise the events the callers wait for.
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
		sessionOpen = true;
		FacebookManager.Raise();
	}

	public static void reauthorizeWithPublishPermissions(string[] permissions, FacebookSessionDefaultAudience defaultAudience)
	{
		Permissions.AddRange(permissions);
	}
}

public class Facebook
{
	public static Facebook instance { get; private set; } = new Facebook();
	public readonly List<string> Posts = new List<string>();

	static Facebook() { Engine.Resetting += () => instance = new Facebook(); }

	public void postMessageWithLinkAndLinkToImage(string message, string link, string linkName, string linkToImage, string caption, Action<string, object> completionHandler)
	{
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
}
