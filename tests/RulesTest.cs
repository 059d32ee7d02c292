using UnityEngine;
using Xunit;

/// <summary>
/// The saved data the jobs rest on: settings and stats through PlayerPrefs and JSONObject, and the
/// program's start on the title menu.
/// </summary>
public class RulesTest : GameTest
{
	[Fact]
	public void SettingsSurviveANewSettings()
	{
		Assert.Equal(1, GameManager.settings.difficulty);
		GameManager.settings.difficulty = 3;
		GameManager.settings.timeLimit = 360;
		GameManager.settings.musicOn = false;
		GameManager.settings.SaveSettings();

		Settings read = new Settings();
		Assert.Equal(3, read.difficulty);
		Assert.Equal(360, read.timeLimit);
		Assert.False(read.musicOn);
		Assert.True(read.soundFxOn);
	}

	[Fact]
	public void StatsCountWinDrawLossAndReadBack()
	{
		TeamController mine = Team(), other = Team();
		Stats stats = new Stats("Ann");
		mine.Score = 3; other.Score = 1;
		stats.UpdateStats(mine, other);
		mine.Score = 2; other.Score = 2;
		stats.UpdateStats(mine, other);
		mine.Score = 0; other.Score = 4;
		stats.UpdateStats(mine, other);
		// 3 for the win, 1 for the draw, -2 for the loss.
		Assert.Equal(2, stats.overallScore);

		Stats read = new Stats("Ann");
		Assert.Equal(3, read.gamesPlayed);
		Assert.Equal(1, read.wins);
		Assert.Equal(1, read.draws);
		Assert.Equal(1, read.losses);
		Assert.Equal(5, read.goalsScored);
		Assert.Equal(7, read.goalsConceded);
		// Loaded stats count as UpdateStats does, the loss too.
		Assert.Equal(2, read.overallScore);
	}

	[Fact]
	public void StartOpensTheTitleMenuWithNoCoins()
	{
		Load("TitleScene");
		string screen = Program.Show();
		Assert.Contains("== TitleScene ==", screen);
		Assert.Contains("NewGameControl: New Game", screen);
		Assert.Equal("0", Text("CoinBalance"));
		Assert.Empty(Debug.errors);
	}

	static TeamController Team()
	{
		return Build.Prefab("Team", team => team.AddComponent<TeamControllerImpl>()).GetComponent<TeamController>();
	}
}
