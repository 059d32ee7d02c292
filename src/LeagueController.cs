using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the league table from per-team results kept in PlayerPrefs and picks the player's next
/// computer opponent.
/// </summary>
public class LeagueController : MonoBehaviour {

	public GameObject LeagueTable;
	public GameObject LeagueRowPrefab;

	/// <summary>
	/// Prefix added to computer team names in the stats list; the display step splits on '.' to
	/// drop it again.
	/// </summary>
	public static string prepend = "League.";

	private List<Stats> LeagueStats = new List<Stats>();
	private int[][] GamesPlayed;
	public static Matchup[] matchups;
	/// <summary>
	/// Each pair of teams meets at most this many times; GetNextOpponent skips any opponent already
	/// played this often.
	/// </summary>
	private int maxNoOfGames = 2;

	void Awake()
	{
		// After a restart League opens here without team select, which is what loads TeamList.
		TeamList.LoadTeamList();
		// One row per team; each row is filled from PlayerPrefs in FetchLeagueStatsAndMatchupData.
		GamesPlayed = new int[TeamList.GetLength()][];
		LoadTournamentStats();
	}

	void LoadTournamentStats()
	{
		// Old rows are destroyed before rebuilding so a reload does not leave duplicate rows in
		// the table.
		GameObject[] childRows = LeagueTable.GetChildrenWithTag(Tags.LeagueRow);
		for(int i = 0; i < childRows.Length; i++)
			Destroy(childRows[i]);
		FetchLeagueStatsAndMatchupData();
		// Sorting must come before display, because rows are added to the grid in list order.
		LeagueStats.Sort();
		DisplayLeagueStats();
	}

	void FetchLeagueStatsAndMatchupData()
	{
		for(int i = 0; i < TeamList.GetLength(); i++)
		{
			// Row i holds how many times team i has met each team, defaulting to 0 for every team
			// on first run.
			GamesPlayed[i] = PlayerPrefsX.GetIntArray("GamesPlayedRow" + i, 0, TeamList.GetLength()); 
			// A team never plays itself; -1 marks the diagonal, which GetNextOpponent never compares.
			GamesPlayed[i][i] = -1;
			if(LeaguePlayer.GetID() == i)
			{
				// The player's own team is stored without the prefix, so its shown name has nothing
				// to strip.
				LeagueStats.Add(new Stats(LeaguePlayer.GetTeamName()));
			}
			else
			{
				LeagueStats.Add(new Stats(prepend + TeamList.GetTeam(i).teamName));
			}
		}
	}

	void DisplayLeagueStats()
	{
		
		for(int i = 0; i < TeamList.GetLength(); i++)
		{
			GameObject leagueRow = NGUITools.AddChild(LeagueTable,LeagueRowPrefab);
			UILabel playerName = leagueRow.GetChildWithName("PlayerName").GetComponent<UILabel>();
			// Names like "League.Reds" show as "Reds"; any other name is shown whole, '.' and all.
			string[] newName = LeagueStats[i].name.Split(new char[]{'.'});
			if(LeagueStats[i].name.StartsWith(prepend))
				playerName.text = newName[1];
			else
				playerName.text = LeagueStats[i].name;


			UILabel gamesPlayed = leagueRow.GetChildWithName("LBGamesPlayed").GetComponent<UILabel>();
			gamesPlayed.text = LeagueStats[i].gamesPlayed.ToString();

			UILabel wins = leagueRow.GetChildWithName("LBWins").GetComponent<UILabel>();
			wins.text = LeagueStats[i].wins.ToString();

			UILabel draws = leagueRow.GetChildWithName("LBDraws").GetComponent<UILabel>();
			draws.text = LeagueStats[i].draws.ToString();

			UILabel losses = leagueRow.GetChildWithName("LBLosses").GetComponent<UILabel>();
			losses.text = LeagueStats[i].losses.ToString();

			UILabel  scored = leagueRow.GetChildWithName("LB_GS").GetComponent<UILabel>();
			scored.text = LeagueStats[i].goalsScored.ToString();

			UILabel  conceded = leagueRow.GetChildWithName("LB_GC").GetComponent<UILabel>();
			conceded.text = LeagueStats[i].goalsConceded.ToString();

			UILabel  difference = leagueRow.GetChildWithName("LB_GD").GetComponent<UILabel>();
			// Goal difference is derived, not stored: 5 scored and 7 conceded shows -2.
			difference.text = (LeagueStats[i].goalsScored - LeagueStats[i].goalsConceded).ToString();

			UILabel points = leagueRow.GetChildWithName("LBPoints").GetComponent<UILabel>();
			points.text = LeagueStats[i].overallScore.ToString();
			LeagueTable.GetComponent<UIGrid>().Reposition();
		}
	}

	public int GetNextOpponent()
	{
		// Walks the player's row and returns the first opponent whose count is no higher than the
		// next opponent's and still below maxNoOfGames. The player's own team is no neighbour: the
		// teams on either side of it compare with each other.
		for(int i = 0; i < GamesPlayed[LeaguePlayer.GetID()].Length; i++)
		{
			int next = i+1 == LeaguePlayer.GetID() ? i+2 : i+1;
			int previous = i-1 == LeaguePlayer.GetID() ? i-2 : i-1;
			if(i == LeaguePlayer.GetID())
				continue;
			else if(next < GamesPlayed[LeaguePlayer.GetID()].Length)
			{
				if(GamesPlayed[LeaguePlayer.GetID()][i] <= GamesPlayed[LeaguePlayer.GetID()][next] 
						&& GamesPlayed[LeaguePlayer.GetID()][i] < maxNoOfGames)
					return i;
			}
			else
			{
				// The last opponent is only compared with the one before it, since it has no next
				// neighbour.
				if(GamesPlayed[LeaguePlayer.GetID()][i] < GamesPlayed[LeaguePlayer.GetID()][previous]
						&& GamesPlayed[LeaguePlayer.GetID()][i] < maxNoOfGames)
					return i;
				// When no earlier team qualified, falls back to team 0 and then team 1 if either
				// still has games left.
				if(GamesPlayed[LeaguePlayer.GetID()][0] < maxNoOfGames
						&& LeaguePlayer.GetID() != 0)
					return 0;
				if(GamesPlayed[LeaguePlayer.GetID()][1] < maxNoOfGames
						&& LeaguePlayer.GetID() != 1)
					return 1;
			}
		}
		// Returns -1 once every opponent has been met maxNoOfGames times.
		return -1; //no matches pending
	}

	public Matchup GenerateNewMatchup()
	{

		foreach(Matchup matches in matchups)
		{
		}
		return null;
	}
}
