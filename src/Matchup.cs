/*
 * Holds two team ids, fixed when the object is built, and a score for each side. The scores start
 * at zero and are set afterwards.
 */
using UnityEngine;

public class Matchup {

	private int teamOneScore, teamTwoScore;
	private int teamOneID, teamTwoID;

	public Matchup(int teamOneID, int teamTwoID)
	{
		this.teamOneID = teamOneID;
		this.teamTwoID = teamTwoID;
	}

	public int GetTeamOneScore()
	{
		return teamOneScore;
	}

	public int GetTeamTwoScore()
	{
		return teamTwoScore;
	}

	public void SetTeamOneScore(int score)
	{
		teamOneScore = score;
	}

	public void SetTeamTwoScore(int score)
	{
		teamTwoScore = score;
	}
	
}
