/*
 * Starts push notifications, then the profile manager. Start sets up OneSignal, tags the device
 * with the publisher, and asks for the device ids. When the ids arrive they are stored in
 * UserProfile and saved. ChopUPProfileManager.Init runs once, on the arrival of the ids or ten
 * seconds after Start, whichever comes first.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PushManager : Singleton<PushManager> 
{
	bool chopupInitialized;
	void Start () 
	{
		OneSignal.Init ("YOUR_ONESIGNAL_APP_ID", "YOUR_GOOGLE_PROJECT_NUMBER", HandleNotification);
		OneSignal.SendTag ("publisher", GameManager.publisher);
		OneSignal.GetIdsAvailable (IdsAvailable);
		StartCoroutine (delaySignIn ());
	}

	static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive) 
	{
		Debug.Log ("Hello There...");
	}

	void IdsAvailable (string userId, string pushToken) 
	{
		UserProfile.SetPushId (userId);
		UserProfile.SetPushRegId (pushToken);

		if (!chopupInitialized) 
		{
			chopupInitialized = true;
			ChopUPProfileManager.Instance.Init ();
		}
		UserProfile.SaveData ();
	}

	IEnumerator delaySignIn()
	{
		yield return new WaitForSeconds (10);
		if (!chopupInitialized) 
		{
			chopupInitialized = true;
			ChopUPProfileManager.Instance.Init ();
		}
	}
}
