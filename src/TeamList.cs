/*
 * Holds the six teams in a static array built by LoadTeamList, which TeamSelectController calls in
 * Awake. The index constants give each team both its slot and its attribute id. Every team except
 * Blue takes its name from a store good looked up by item id. Each team gets an icon instantiated
 * from Resources that stays alive across scene loads.
 */
using UnityEngine;

public class TeamList 
{		
	public const int BLUE_TEAM_INDEX 	= 0;
	public const int GREEN_TEAM_INDEX 	= 1;
	public const int PURPLE_TEAM_INDEX 	= 2;
	public const int RED_TEAM_INDEX 	= 3;
	public const int ORANGE_TEAM_INDEX 	= 4;
	public const int TEAM_ULTRA_INDEX = 5;
	
	public static Team[] teams;
		
	public static void LoadTeamList()
	{	
		// Each call replaces the array and creates six new icons.
		teams = new Team[6];
		teams[BLUE_TEAM_INDEX] = new Team(BLUE_TEAM_INDEX, 1, 2, 2, 1, CreateGameObject("TeamSelect/BlueTeam"), 
			"Blue Team", new Color(0.28f, 0.69f, 0.86f));
		
		// These names come from the store, so the store must already hold these item ids when this
		// runs.
		teams[GREEN_TEAM_INDEX] = new Team(GREEN_TEAM_INDEX, 2, 1, 1, 2, CreateGameObject("TeamSelect/GreenTeam"), 
			((Soomla.Store.LifetimeVG)Soomla.Store.StoreInfo.GetItemByItemId("green_team")).Name, new Color(0.32f, 0.76f, 0.165f));
		
		teams[PURPLE_TEAM_INDEX] = new Team(PURPLE_TEAM_INDEX, 1, 2, 3, 0, CreateGameObject("TeamSelect/PurpleTeam"), 
			((Soomla.Store.LifetimeVG)Soomla.Store.StoreInfo.GetItemByItemId("purple_team")).Name, new Color(0.88f, 0.13f, 0.94f));
		
		teams[RED_TEAM_INDEX] = new Team(RED_TEAM_INDEX, 3, 3, 2, 1, CreateGameObject("TeamSelect/RedTeam"), 
			((Soomla.Store.LifetimeVG)Soomla.Store.StoreInfo.GetItemByItemId("red_team")).Name, new Color(0.9f, 0.043f, 0.043f));		
		
		teams[ORANGE_TEAM_INDEX] = new Team(ORANGE_TEAM_INDEX, 4, 4, 2, 3, CreateGameObject("TeamSelect/OrangeTeam"), 
			((Soomla.Store.LifetimeVG)Soomla.Store.StoreInfo.GetItemByItemId("orange_team")).Name, new Color(0.92f, 0.47f, 0.051f));
		
		teams[TEAM_ULTRA_INDEX] = new Team(TEAM_ULTRA_INDEX, 4, 5, 4, 4, CreateGameObject("TeamSelect/TeamUltra"), 
			((Soomla.Store.LifetimeVG)Soomla.Store.StoreInfo.GetItemByItemId("ultra_team")).Name, new Color(0.3f, 0.3f, 0.3f));
	}
	
	public static int GetLength()
	{
		return teams.Length;
	}
	
	/// <summary>
	/// An out-of-range index returns null instead of throwing; the list must be loaded before any
	/// call.
	/// </summary>
	public static Team GetTeam(int index)
	{
		if(index > -1 && index < teams.Length)
			return teams[index];
		return null;
	}
	
	private static GameObject CreateGameObject(string path)
	{
		// Icons are placed at (30, 30, 0), and DontDestroyOnLoad keeps them so the select screen
		// can instantiate copies in later scenes.
		GameObject teamIcon = (GameObject) GameObject.Instantiate(Resources.Load(path), 
				new Vector3(30.0f, 30.0f, 0.0f), Quaternion.identity);		
		GameObject.DontDestroyOnLoad(teamIcon);
		return teamIcon;
	}	
}
