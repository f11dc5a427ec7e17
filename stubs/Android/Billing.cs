// Stand-in for the in-app billing service: there is no store here, so every purchase fails (only the tests may set it to paid).
using System;
using System.Collections.Generic;
using UnityEngine;

public static class BillingAndroid
{
	public static readonly List<string> Requests = new List<string>();
	// Set only by the tests (the stand-in's internals are visible to the test assembly alone).
	internal static bool paid;

	static BillingAndroid() { Engine.Resetting += () => { Requests.Clear(); paid = false; }; }

	// Answers at once through BillingAndroidManager's events.
	public static void purchaseProduct(string productId)
	{
		Requests.Add(productId);
		if (paid) BillingAndroidManager.RaiseSucceeded(productId);
		else BillingAndroidManager.RaiseFailed("unpaid");
	}
}

public static class BillingAndroidManager
{
	static BillingAndroidManager() { Engine.Resetting += () => { purchaseSucceededEvent = null; purchaseFailedEvent = null; }; }

	public static event Action<string> purchaseSucceededEvent;
	public static event Action<string> purchaseFailedEvent;

	internal static void RaiseSucceeded(string productId) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(productId); }
	internal static void RaiseFailed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
}
