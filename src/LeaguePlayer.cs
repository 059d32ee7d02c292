/*
 * Keeps the league player's team id and name in static fields and saves them to PlayerPrefs as
 * JSON under "LeaguePlayer". Each setter marks the profile as changed, and SaveData raises
 * OnUpdate only when that mark is set. LoadData restores both fields only when a stored id is
 * present, and casts the id back from the float JSON returns.
 */
using UnityEngine;

public class LeaguePlayer{

	static string teamName;
	static int id = 0;
	static bool profileUpdated;

	public delegate void LeaguePlayerUpdate();
	public static event LeaguePlayerUpdate OnUpdate;

	public static int GetID()
	{
		return id;
	}

	public static void SetID(int aID) 
	{
		id = aID;
		profileUpdated = true;
	}

	public static string GetTeamName()
	{
		return teamName;
	}

	public static void SetTeamName(string aTeamName) 
	{
		teamName = aTeamName;
		profileUpdated = true;
	}

	public static void SaveData()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("id", id);
		json.AddField("teamName", teamName);
		
		PlayerPrefs.SetString("LeaguePlayer", json.print(false));
		Debug.Log("LeaguePlayer: " + json.print(false));
		if(profileUpdated && OnUpdate != null) OnUpdate();
	}
	
	public static void LoadData()
	{
		JSONObject json = new JSONObject(PlayerPrefs.GetString("LeaguePlayer"), false);
		if(json.HasField("id"))
		{
			id = (int)json["id"].f;
			teamName = json["teamName"].str;
		}
	}
}
