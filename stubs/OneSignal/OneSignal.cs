// Stand-in for the OneSignal push service SDK. No push server is reached: tags are kept in memory,
// the device ids are made here (stable for the process) and no notification ever arrives.
using System;
using System.Collections.Generic;

public static class OneSignal {
	public delegate void NotificationReceived(string message, Dictionary<string, object> additionalData, bool isActive);
	public delegate void IdsAvailableCallback(string userId, string pushToken);

	static readonly string userId = Guid.NewGuid().ToString();
	static readonly string pushToken = Guid.NewGuid().ToString("N");
	static readonly Dictionary<string, string> tags = new Dictionary<string, string>();

	/// <summary>No push server is reached, so the handler is never called.</summary>
	public static void Init(string appId, string googleProjectNumber, NotificationReceived handler) {
		UnityEngine.Debug.Log("OneSignal: registered app " + appId);
	}

	public static void SendTag(string key, string value) {
		tags[key] = value;
	}

	/// <summary>The device is offline, so the ids never arrive (a test sets it).</summary>
	public static bool offline;

	/// <summary>Calls back at once with this device's ids, unless offline.</summary>
	public static void GetIdsAvailable(IdsAvailableCallback callback) {
		if (!offline) {
			callback(userId, pushToken);
		}
	}
}
