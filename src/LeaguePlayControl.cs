using UnityEngine;

/// <summary>
/// Starts the player's next league match against the opponent chosen by LeagueController.
/// </summary>
public class LeaguePlayControl : MonoBehaviour {

	LeagueController leagueController;

	void Awake()
	{
		 // Needs an object tagged LeagueController in the scene, or Awake throws.
		 leagueController = GameObject.FindGameObjectWithTag(Tags.LeagueController).GetComponent<LeagueController>();
	}

	void OnClick()
	{
		// Slot 0 is always the player's own match; the other two slots come from
		// GenerateNewMatchup.
		LeagueController.matchups = new Matchup [3];
		int team2ID = leagueController.GetNextOpponent();
		LeagueController.matchups[0] = new Matchup(LeaguePlayer.GetID(),team2ID);
		LeagueController.matchups[1] = leagueController.GenerateNewMatchup();
		LeagueController.matchups[2] = leagueController.GenerateNewMatchup();

		// The game scene reads both teams from GameManager, so they are set before loading; after a
		// restart only the saved league player tells the player's own side.
		GameManager.PlayerTeamAttributes = TeamList.GetTeam(LeaguePlayer.GetID());
		GameManager.PlayerTeamAttributes.teamName = LeaguePlayer.GetTeamName();
		GameManager.AITeamAttributes = TeamList.GetTeam(team2ID);
		GameManager.LoadScene("GameScene");
	}
	
}
