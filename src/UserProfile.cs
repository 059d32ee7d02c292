using UnityEngine;

/// <summary>
/// Static store for the player's profile: the name shown on the leaderboard and the push ids.
/// Kept in PlayerPrefs under "UserProfile"; the name is the one typed at team select.
/// </summary>
public class UserProfile {

	static string userName;
	static string pushId;
	static string pushRegId;
	static bool profileUpdated;

	public delegate void UserProfileUpdate();
	public static event UserProfileUpdate OnUpdate;

	public static string GetUserName()
	{
		return userName;
	}

	public static void SetPushId(string id)
	{
		profileUpdated |= pushId != id;
		pushId = id;
	}

	public static void SetPushRegId(string id)
	{
		profileUpdated |= pushRegId != id;
		pushRegId = id;
	}

	public static void SaveData()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("pushId", pushId);
		json.AddField("pushRegId", pushRegId);
		PlayerPrefs.SetString("UserProfile", json.print(false));
		// OnUpdate is raised only when something changed since the last save.
		if(profileUpdated && OnUpdate != null) OnUpdate();
		profileUpdated = false;
	}

	public static void LoadData()
	{
		userName = PlayerPrefs.GetString("PlayerName", "Player1");
		JSONObject json = new JSONObject(PlayerPrefs.GetString("UserProfile"), false);
		if(json.HasField("pushId"))
		{
			pushId = json["pushId"].str;
			pushRegId = json["pushRegId"].str;
		}
	}
}
