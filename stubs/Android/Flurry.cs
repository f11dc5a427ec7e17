// Stand-in for the Flurry Android analytics plugin: the service is not here, so it keeps the sessions and events it was sent.
using System.Collections.Generic;
using UnityEngine;

public static class FlurryAndroid
{
	public class LoggedEvent
	{
		public string name;
		public Dictionary<string, string> parameters;
		public bool timed, ended;
	}

	public static readonly List<LoggedEvent> Events = new List<LoggedEvent>();
	public static bool SessionActive { get; private set; }
	public static int SessionsStarted { get; private set; }

	static FlurryAndroid() { Engine.Resetting += () => { Events.Clear(); SessionActive = false; SessionsStarted = 0; }; }

	public static void onStartSession(string apiKey, bool enableCrashReporting, bool enableLogging)
	{
		SessionActive = true;
		SessionsStarted++;
	}

	public static void onEndSession() { SessionActive = false; }

	public static void logEvent(string eventName, bool isTimed) { logEvent(eventName, new Dictionary<string, string>(), isTimed); }

	public static void logEvent(string eventName, Dictionary<string, string> parameters, bool isTimed)
	{
		Events.Add(new LoggedEvent { name = eventName, parameters = new Dictionary<string, string>(parameters), timed = isTimed });
	}

	// Ends the open timed event of that name.
	public static void endTimedEvent(string eventName)
	{
		foreach (LoggedEvent e in Events)
			if (e.name == eventName && e.timed && !e.ended) { e.ended = true; return; }
	}
}
