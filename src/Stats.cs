/*
 * Holds a player's results and a score derived from them, saved as JSON in PlayerPrefs under
 * Score. UpdateStats records a finished game, recomputes the score, saves, and when Facebook is
 * logged in pushes the score through a coroutine run on the team. Instances built with a name and
 * score carry only those two values and are used for ranking rows. Sorting puts higher scores
 * first; equality goes by name alone.
 */
using UnityEngine;

public class Stats : System.IComparable< Stats >
{
	public int gamesPlayed	{get; private set;}
	public int wins			{get; private set;}
	public int losses		{get; private set;}
	public int draws		{get; private set;}
	public int goalsScored	{get; private set;}
	public int goalsConceded{get; private set;}
	public int overallScore	{get; private set;}
	public string name;
	
	public Stats(string name)
	{	
		LoadStats(name);
	}	
	
	public Stats(string name, int score)
	{
		this.name = name;		
		overallScore = score;
	}	
	
	public void SaveStats()
	{
		JSONObject j = new JSONObject(JSONObject.Type.OBJECT);		
		j.AddField("gamesPlayed", gamesPlayed);  
		j.AddField("wins", wins); 
		j.AddField("losses", losses); 
		j.AddField("draws", draws);
		j.AddField("goalsScored", goalsScored);
		j.AddField("goalsConceded", goalsConceded);
		
		// Only the counts are written; LoadStats recomputes overallScore from them.
		PlayerPrefs.SetString("Score", j.print());
	}
	
	public void LoadStats(string name)
	{
		this.name = name;
		//load stats
		JSONObject j = new JSONObject(PlayerPrefs.GetString("Score"));
		// With nothing saved, every count stays zero and overallScore stays 0.
		if(j.HasField("gamesPlayed"))
		{
			Debug.Log("Loading score: " + j.print());
			// JSONObject keeps numbers as floats in f, so each one is cast back to int.
			gamesPlayed = (int)j["gamesPlayed"].f;
			wins = (int)j["wins"].f;
			draws = (int)j["draws"].f;
			losses = (int)j["losses"].f;
			goalsScored = (int)j["goalsScored"].f;
			goalsConceded = (int)j["goalsConceded"].f;
			// Counted as UpdateStats counts it: 4 wins, 1 draw and 2 losses load as 9.
			overallScore = wins * 3 + draws * 1 - losses * 2;
		}
	}		
	
	//after a game...update stats
	public void UpdateStats(TeamController myTeam, TeamController other)
	{
		//update stats
		gamesPlayed++;
		goalsScored += myTeam.Score;
		goalsConceded += other.Score;
		// A win adds 3, a draw 1 and a loss costs 2, so a first game won 2-1 gives a score of 3.
		if(myTeam.Score > other.Score)
			wins++;
		else if(myTeam.Score < other.Score)
			losses++;
		else
			draws++;
		
		overallScore = wins * 3 + draws * 1 - losses * 2;
		SaveStats();
		
		if(FB.IsLoggedIn)
			myTeam.StartCoroutine(ChopUPProfileManager.Instance.UpdateScore(overallScore, false));
	}	
		
	//for rankings list
	public int CompareTo(Stats other)
	{
		// Reversed order, so sorting puts higher scores first: 9 sorts before 4, and equal scores
		// compare as 0.
		if(overallScore > other.overallScore)
			return -1;
		if(overallScore < other.overallScore)
			return 1;
		else
			return 0;
	}
	
	public override bool Equals(object obj) 
	{
		if (obj == null || this.GetType() != obj.GetType()) return false;
        Stats q = (Stats)obj;
        return this.name == q.name;
    }
	
	public override int GetHashCode()
	{
		// A constant hash keeps equal names in the same bucket, since Equals compares names only.
		return 0;
	}
			
	public override string ToString ()
	{
		return "name: " + name + ", overallScore: " + overallScore;
	}
	
	public void UpdateName()
	{
		name = UserProfile.GetUserName();
	}

	//stat1 == stat2
	public static bool operator == (Stats x, Stats y)
	{
		// A null on either side, even on both, gives false, so null != null is true.
		if ((object)x == null || (object)y == null)
    		return false;
		return x.name == y.name;
	}
	
	// != operator override to compare players (just the name)
	public static bool operator != (Stats x, Stats y)
	{
		return !(x == y);
	}	
}
