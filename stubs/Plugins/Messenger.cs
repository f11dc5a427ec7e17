// Stand-in for the Messenger event system (string-named events with 0-3 typed arguments) and its Callback delegates.
using System;
using System.Collections.Generic;
using UnityEngine;

public delegate void Callback();
public delegate void Callback<T>(T arg1);
public delegate void Callback<T, U>(T arg1, U arg2);
public delegate void Callback<T, U, V>(T arg1, U arg2, V arg3);

public static class Messenger
{
	public static Dictionary<string, Delegate> eventTable = new Dictionary<string, Delegate>();

	// All listeners are forgotten when a level loads, before the new scene's objects wake.
	static Messenger()
	{
		Engine.LevelUnloading += Cleanup;
		Engine.Resetting += Cleanup;
	}

	public static void Cleanup() { eventTable.Clear(); }

	static void Add(string eventType, Delegate listener)
	{
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d) && d.GetType() != listener.GetType())
			throw new InvalidOperationException("Attempting to add listener with inconsistent signature for event type " + eventType
				+ ". Current listeners have type " + d.GetType().Name + " and listener being added has type " + listener.GetType().Name);
		eventTable[eventType] = Delegate.Combine(d, listener);
	}

	static void Remove(string eventType, Delegate listener)
	{
		Delegate d;
		// Removing from an event name that has no listeners does nothing here, whereas the
		// Messenger this imitates throws a ListenerException in that case.
		if (!eventTable.TryGetValue(eventType, out d)) return;
		d = Delegate.Remove(d, listener);
		if (d == null) eventTable.Remove(eventType);
		else eventTable[eventType] = d;
	}

	// The listeners of that name and signature; none (or another signature) means nothing happens.
	static T Listeners<T>(string eventType) where T : class
	{
		Delegate d;
		return eventTable.TryGetValue(eventType, out d) ? d as T : null;
	}

	public static void AddListener(string eventType, Callback handler) { Add(eventType, handler); }
	public static void AddListener<T>(string eventType, Callback<T> handler) { Add(eventType, handler); }
	public static void AddListener<T, U>(string eventType, Callback<T, U> handler) { Add(eventType, handler); }
	public static void AddListener<T, U, V>(string eventType, Callback<T, U, V> handler) { Add(eventType, handler); }

	public static void RemoveListener(string eventType, Callback handler) { Remove(eventType, handler); }
	public static void RemoveListener<T>(string eventType, Callback<T> handler) { Remove(eventType, handler); }

	public static void Broadcast(string eventType)
	{
		Callback c = Listeners<Callback>(eventType);
		if (c != null) c();
	}

	public static void Broadcast<T>(string eventType, T arg1)
	{
		Callback<T> c = Listeners<Callback<T>>(eventType);
		if (c != null) c(arg1);
	}

	public static void Broadcast<T, U>(string eventType, T arg1, U arg2)
	{
		Callback<T, U> c = Listeners<Callback<T, U>>(eventType);
		if (c != null) c(arg1, arg2);
	}

	public static void Broadcast<T, U, V>(string eventType, T arg1, U arg2, V arg3)
	{
		Callback<T, U, V> c = Listeners<Callback<T, U, V>>(eventType);
		if (c != null) c(arg1, arg2, arg3);
	}
}
