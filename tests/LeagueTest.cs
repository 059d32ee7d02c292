/*
 * Covers the league flow from the title menu. Joining saves a league player and opens the six-team
 * table, and Play loads a match against the opponent the league controller picks. The saved player
 * also survives Restart. The constructor saves settings with the tutorial off and loads the title,
 * so every test begins on the title menu. Column reads one label from every row tagged LeagueRow.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The league: join through team select, the table, the next match and coming back after a restart.
/// </summary>
public class LeagueTest : GameTest
{
	public LeagueTest()
	{
		GameManager.settings.showTutorial = false;
		// The setting is saved, not only set, so it outlasts Restart, which builds a new Settings
		// from the preferences.
		GameManager.settings.SaveSettings();
		Load("TitleScene");
	}

	static void Join()
	{
		Do("click LeagueGamesControl", "wait 0.1", "type PlayerName Ann", "click StartGameControl", "wait 0.1");
	}

	static string[] Column(string label)
	{
		return GameObject.FindGameObjectsWithTag("LeagueRow").Select(row => row.GetChildWithName(label).GetComponent<UILabel>().text).ToArray();
	}

	[Fact]
	public void JoiningSavesTheLeaguePlayerAndShowsTheTable()
	{
		Join();
		Assert.Equal("LeagueScene", Application.loadedLevelName);
		// A new player gets id 0 and takes the typed name as its team name.
		Assert.Equal("{\"id\":0,\"teamName\":\"Ann\"}", PlayerPrefs.GetString("LeaguePlayer"));
		Assert.Equal(new[] { "Ann", "Green Team", "Purple Team", "Red Team", "Orange Team", "Team Ultra" }, Column("PlayerName"));
		Assert.All(Column("LBGamesPlayed"), games => Assert.Equal("0", games));
		Assert.All(Column("LBPoints"), points => Assert.Equal("0", points));
	}

	[Fact]
	public void PlayOpensTheMatchAgainstTheNextOpponent()
	{
		// This is Ann's row 0, holding her games against each team: Green has had its two, so
		// Purple, at index 2 with one game, comes next.
		PlayerPrefsX.SetIntArray("GamesPlayedRow0", new[] { 0, 2, 1, 1, 0, 0 });
		Join();
		Do("click LeaguePlayControl", "wait 0.1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("Purple Team", GameManager.AITeamAttributes.teamName);
		Assert.Equal("Next Play: Ann", Text("NextPlay"));
		Assert.Equal("Purple Team", Text("Player2Name"));
	}

	[Fact]
	public void AfterARestartLeagueOpensTheTableUnderTheSavedNameAndPlays()
	{
		Join();
		Restart();
		Load("TitleScene");
		Do("click LeagueGamesControl", "wait 0.1");
		Assert.Equal("LeagueScene", Application.loadedLevelName);
		Assert.Equal("Ann", Column("PlayerName")[0]);

		Do("click LeaguePlayControl", "wait 0.1");
		Assert.Equal("Next Play: Ann", Text("NextPlay"));
		// With no games saved, the first opponent is index 1, Green Team.
		Assert.Equal("Green Team", Text("Player2Name"));
	}

	[Fact]
	public void NextOpponentSkipsThePlayerComparesTheTeamsAroundItAndEndsAtTwoGamesEach()
	{
		// Player id, that player's games against each team, the next opponent.
		object[][] cases = {
			new object[] { 0, new[] { 0, 0, 0, 0, 0, 0 }, 1 },
			new object[] { 0, new[] { 0, 2, 2, 2, 2, 1 }, 5 },
			new object[] { 2, new[] { 1, 0, 0, 2, 2, 2 }, 1 },
			new object[] { 3, new[] { 2, 2, 1, 0, 2, 2 }, 2 },
			new object[] { 4, new[] { 2, 2, 2, 2, 0, 1 }, 5 },
			new object[] { 5, new[] { 2, 2, 2, 2, 1, 0 }, 4 },
			new object[] { 3, new[] { 2, 2, 2, 0, 2, 2 }, -1 },
		};
		LeaguePlayer.SetTeamName("Ann");
		foreach (object[] c in cases) {
			LeaguePlayer.SetID((int)c[0]);
			PlayerPrefsX.SetIntArray("GamesPlayedRow" + c[0], (int[])c[1]);
			// The scene is reloaded each round so that the controller reads the id and row just
			// saved.
			Load("LeagueScene");
			// Some cases traced: id 0 with all zeros gives 1, the first team after the player; id
			// 3 with only Purple at 1 gives 2; id 3 with every other team at 2 gives -1, meaning
			// no match is left.
			Assert.Equal((int)c[2], GameObject.FindGameObjectWithTag("LeagueController").GetComponent<LeagueController>().GetNextOpponent());
		}
	}
}
