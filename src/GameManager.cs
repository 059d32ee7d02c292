/*
 * Holds game-wide static state: both teams' attributes, mode flags, the music source, the settings
 * and a shared ranking list. It also offers helpers for loading scenes, 2D vector maths and
 * filling a stats panel. Menu controls set the mode flags before LoadScene, and the loaded scene
 * reads them. CULBManager fills the ranking list through ClearRankings, AddToRankings and
 * SortRankings, in that order, and reads it back with GetRankings. Settings load from PlayerPrefs
 * when the statics first initialise, because the field constructs a Settings object.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameManager{

	public static string userData;
	public static Team PlayerTeamAttributes;
	public static Team AITeamAttributes;
	public static AudioSource MusicPlayer;
	/// <summary>
	/// PushManager sends this value to OneSignal as the "publisher" tag.
	/// </summary>
	public static string publisher= "samplepublisher";
	public static Settings settings = new Settings();
    /// <summary>
    /// LeagueGamesControl sets isLeague and clears isBluetooth and isServer before loading a scene.
    /// SetDefaultTeamNameIfEmpty reads isBluetooth and isServer.
    /// </summary>
    public static bool isServer = false;
	public static bool isBluetooth = false;
	public static bool isLeague = false;
	public static bool isOnline = false;
    public static string uniqueId = SystemInfo.deviceUniqueIdentifier;
	public static int DefaultCountDown = 15;
	/// <summary>
	/// GetRankings returns this same list, so changes made through the result change the shared
	/// rankings.
	/// </summary>
	protected static List<Stats> ranking = new List<Stats>();

	public static int GetGameDuration()
	{
		return settings.timeLimit;
	}

    public static void LoadScene(string sceneToLoad)
    {
        Time.timeScale = 1f; // make sure the game is not paused
        Application.LoadLevel(sceneToLoad);
    }

	public static Vector2 GetTouchPosition2D(Vector3 touch)
	{
		// ScreenToWorldPoint takes the touch's z as the distance from the main camera, and that z
		// is then dropped.
		Vector3 worldCoordinates = Camera.main.ScreenToWorldPoint(touch);
		return ConvertTo2D(worldCoordinates);
	}

	public static Vector2 ConvertTo2D(Vector3 vector)
	{
		return new Vector2(vector.x, vector.y);
	}

	public static Vector3 ConvertTo3D(Vector2 vector)
	{
		return new Vector3(vector.x, vector.y, 0);
	}

	/// <summary>
	/// Gives the direction from source to target in the xy plane. Equal points give a zero vector,
	/// because Normalize leaves very short vectors at zero.
	/// </summary>
	public static Vector2 GetUnitVectorIn2D(Vector3 source, Vector3 target)
	{
		Vector2 unitVector = ConvertTo2D(target) - ConvertTo2D(source);
		unitVector.Normalize();
		return unitVector;
	}

	/// <summary>
	/// Rotates counter-clockwise by angle degrees with the standard rotation matrix, so (1,0)
	/// turned by 90 gives about (0,1).
	/// </summary>
	public static Vector2 RotateVector(Vector2 vector, float angle)
	{
		angle = angle * Mathf.Deg2Rad;
		float cosA = Mathf.Cos(angle);
		float sinA = Mathf.Sin(angle);
		return new Vector2(vector.x * cosA - vector.y * sinA, vector.y * cosA + vector.x * sinA);
	}

	public static string GetPlayerName()
	{
		if(PlayerTeamAttributes.teamName != null)
		{
			return PlayerTeamAttributes.teamName;
		}
		else return string.Empty;
	}

	public static void SetDefaultTeamNameIfEmpty()
	{
		// Only an exactly empty name gets a default, and a null name is left as it is. In
		// Bluetooth play the server side gets "Player1" and the client gets "Player2". Every other
		// mode gets "Player1".
		if(PlayerTeamAttributes.teamName == string.Empty)
		{
			if(isBluetooth)
			{
				if(isServer)
					PlayerTeamAttributes.teamName = "Player1";
				else PlayerTeamAttributes.teamName = "Player2";
			}
			else PlayerTeamAttributes.teamName = "Player1";
		}
	}

	/// <summary>
	/// Clones the panel, gives the clone's CULBManager this Stats and fills the labels from it,
	/// then scales the clone up from zero over half a second. Subscribing UpdateName lets later
	/// profile updates reach this Stats object.
	/// </summary>
	public static void UpdateStatsPanel(GameObject statsPanel, Stats myStats)
	{
		GameObject newStatsPanel = GameObject.Instantiate(statsPanel);
		UserProfile.OnUpdate += myStats.UpdateName;
		newStatsPanel.GetComponent<CULBManager>().myStatsM = myStats;
		newStatsPanel.transform.localScale = Vector3.zero;
		UILabel gamesPlayed = newStatsPanel.GetChildWithName("LBGamesPlayed").GetComponent<UILabel>();
		gamesPlayed.text = myStats.gamesPlayed.ToString();
		UILabel wins = newStatsPanel.GetChildWithName("LBWins").GetComponent<UILabel>();
		wins.text = myStats.wins.ToString();
		UILabel draws = newStatsPanel.GetChildWithName("LBDraws").GetComponent<UILabel>();
		draws.text = myStats.draws.ToString();
		UILabel losses = newStatsPanel.GetChildWithName("LBLosses").GetComponent<UILabel>();
		losses.text = myStats.losses.ToString();

		UILabel gScored = newStatsPanel.GetChildWithName("LB_GS").GetComponent<UILabel>();
		gScored.text = myStats.goalsScored.ToString();
		UILabel gConceded = newStatsPanel.GetChildWithName("LB_GC").GetComponent<UILabel>();
		gConceded.text = myStats.goalsConceded.ToString();
		UILabel gDiff = newStatsPanel.GetChildWithName("LB_GD").GetComponent<UILabel>();
		// The goal difference is computed here, so 3 scored and 5 conceded shows -2.
		gDiff.text = (myStats.goalsScored - myStats.goalsConceded).ToString();

		UILabel points = newStatsPanel.GetChildWithName("LBPoints").GetComponent<UILabel>();
		points.text = myStats.overallScore.ToString();
		
		TweenScale.Begin(newStatsPanel, 0.5f, Vector3.one);
	}

	public static void SortRankings()
	{
		ranking.Sort();
	}

	public static void ClearRankings()
	{
		ranking.Clear();
	}

	public static void AddToRankings(Stats stat)
	{
	
		// An equal entry already present, by Stats' own equality, is removed first. The newest
		// stats then take its place at the end of the list until SortRankings runs.
		if(ranking.Contains(stat))
		{
			int index = ranking.IndexOf(stat);
			ranking.RemoveAt(index);
		}
		ranking.Add(stat);
		
	}

	public static List<Stats> GetRankings()
	{
		return ranking;
	}
}
