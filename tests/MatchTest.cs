/*
 * Plays matches against the computer through touches and frames. Each test starts from the title
 * with the tutorial off and a 240-second clock. The tests check kick-off, shots, turn passing,
 * goals, the computer's choice by difficulty, the countdown, pause, camera drift and the game-over
 * stats. StartMatch stores the game controller and both teams, so a test that resets the engine
 * must call it again to get live objects. RunUntil limits itself in game seconds counted as
 * frames, and Private reads a non-public field anywhere up the type chain.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>
/// The match against the computer, played by touches and frames: title, New Game, Blue Team,
/// Start, with the tutorial already seen.
/// </summary>
public class MatchTest : GameTest
{
	/// <summary>
	/// These are set by StartMatch and are stale after Engine.Reset until StartMatch runs again.
	/// </summary>
	GameController game;
	TeamController human, computer;

	public MatchTest()
	{
		GameManager.settings.showTutorial = false;
		// 240 s shows as 4:00 on the timer.
		GameManager.settings.timeLimit = 240;
		StartMatch();
	}

	void StartMatch()
	{
		Load("TitleScene");
		Do("click NewGameControl", "wait 0.1", "click StartGameControl", "wait 0.1");
		game = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		human = Find<TeamController>("HumanTeam");
		computer = Find<TeamController>("ComputerTeam");
	}

	static GameObject Ball { get { return GameObject.FindGameObjectWithTag("ball"); } }

	static GameObject Counter(TeamController team, string role)
	{
		// Returns the first counter with the given role; First throws if the team has none.
		return team.players.First(p => p.GetComponent<PlayerController>().role == role);
	}

	static void RunUntil(Func<bool> condition, float seconds)
	{
		// Runs up to seconds / FrameTime frames, so the limit is in game time, not wall time.
		for (int i = 0; i < seconds / Engine.FrameTime && !condition(); i++) {
			Engine.Step();
		}
		Assert.True(condition());
	}

	// Sets a counter and the ball down where a straight shot meets them, as on a real table.
	static void Place(GameObject counter, float x, float y, float ballX, float ballY)
	{
		counter.transform.position = new Vector3(x, y, 0);
		Ball.transform.position = new Vector3(ballX, ballY, 0);
	}

	[Fact]
	public void KickOffLinesUpBothTeamsAndGivesTheHumanTheFirstTurn()
	{
		Assert.Equal("Play Ball!!!", Text("InfoMessage"));
		Assert.Equal("Next Play: Blue Team", Text("NextPlay"));
		// The turn countdown starts at 15 s.
		Assert.Equal(": 15", Text("CountDown"));
		Assert.Equal("4:00", Text("Timer"));
		Assert.Equal(new[] { "Blue Team", GameManager.AITeamAttributes.teamName }, game.teams.Select(t => t.playerName));
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Player1").Length);
		Assert.Equal(5, GameObject.FindGameObjectsWithTag("Player2").Length);
		Assert.Equal(new Vector3(-7, 0, 0), Counter(human, "Keeper").transform.position);
		Assert.Equal(new Vector3(7, 0, 0), Counter(computer, "Keeper").transform.position);
		Assert.True(human.myTurn);
		Assert.False(computer.myTurn);
		// Each team's power scales its kick once, however many counters it has.
		Assert.Equal((int)(200 * GameManager.PlayerTeamAttributes.GetAttributeValue("power")), human.forceMultiplier);
		Assert.Equal((int)(200 * GameManager.AITeamAttributes.GetAttributeValue("power")), computer.forceMultiplier);

		// After 1.5 s of the kick-off message, play begins and the message clears.
		Do("wait 1.5");
		Assert.Equal(GameState.InPlay, game.gameState);
		Assert.Equal(string.Empty, Text("InfoMessage"));
		Do("wait 1");
		// One more second takes the clock from 4:00 to 3:59.
		Assert.Equal("3:59", Text("Timer"));
	}

	[Fact]
	public void HumanShotKicksTheCounterAwayFromTheFingerAndPassesTheTurnOnceTheBallRests()
	{
		Do("wait 2");
		GameObject striker = Counter(human, "LeftAttack");
		// Presses on the left attacker at (-2, 1.5) and drags far out to (-12, 9); the aim line is
		// clamped to 5 units.
		Do("press -2 1.5", "drag -12 9");
		Assert.Equal(striker.transform.position, GameObject.FindGameObjectWithTag("target").transform.position);
		LineRenderer line = GameObject.FindObjectOfType<LineRenderer>();
		Assert.Equal(striker.transform.position, line.positions[0]);
		// The line stops at maxForce from the counter, in the finger's direction.
		Assert.Equal(5f, Vector3.Distance(line.positions[0], line.positions[1]), 3);

		// The final drag to (-4, 3) is up and to the left of the counter, so the kick sends it
		// right and down.
		Do("drag -4 3", "release");
		Assert.Null(GameObject.FindObjectOfType<LineRenderer>());
		Vector2 velocity = striker.GetComponent<Rigidbody2D>().velocity;
		Assert.True(velocity.x > 0 && velocity.y < 0);
		Assert.False(human.myTurn);
		// Waits first for the ball to be struck, then for it to settle and the banner to name the
		// computer.
		RunUntil(() => Ball.GetComponent<Rigidbody2D>().velocity.magnitude > 1, 1);
		RunUntil(() => Text("NextPlay") == "Next Play: " + computer.playerName, 20);
		// The banner changes only after the ball has slowed to at most 0.05.
		Assert.True(Ball.GetComponent<Rigidbody2D>().velocity.magnitude <= 0.05f);
		Assert.False(human.myTurn);
	}

	[Fact]
	public void APressOnAFrameWithoutAPhysicsStepSelectsAtTheNextStep()
	{
		Do("wait 2");
		// Repeats the case from the Bluetooth test, here also checking that the target ring lands
		// on the left attacker.
		PressBetweenPhysicsSteps("press -2 1.5");
		Engine.Step();
		Assert.True(human.teamHasFocus);
		Assert.Equal(Counter(human, "LeftAttack").transform.position, GameObject.FindGameObjectWithTag("target").transform.position);
	}

	[Fact]
	public void ReleasingOnTheSameCounterCancelsAndAPressOnEmptyPitchDoesNothing()
	{
		// A press at (0, 3) takes no focus and leaves no aim line.
		Do("wait 2", "press 0 3", "wait 0.1", "release");
		Assert.False(human.teamHasFocus);
		Assert.Null(GameObject.FindObjectOfType<LineRenderer>());

		GameObject keeper = Counter(human, "Keeper");
		// Dragging only 0.1 and releasing still on the keeper cancels the shot: no velocity, the
		// controls stay and the turn is kept.
		Do("press -7 0", "drag -7.1 0", "release", "wait 0.5");
		Assert.Equal(Vector2.zero, keeper.GetComponent<Rigidbody2D>().velocity);
		Assert.Equal(Vector3.one, GameObject.Find("Controls").transform.localScale);
		Assert.True(human.myTurn);
		Assert.Equal("Next Play: Blue Team", Text("NextPlay"));
	}

	[Fact]
	public void GoalScoresForTheOtherTeamResetsTheStadiumAndTheConcedingTeamPlaysNext()
	{
		Do("wait 2");
		// The right attacker is set at (5, -1) with the ball 0.7 to its right, so dragging left to
		// (3, -1) kicks it right, toward the computer's end.
		Place(Counter(human, "RightAttack"), 5, -1, 5.7f, -1);
		Do("press 5 -1", "drag 3 -1", "release");
		RunUntil(() => human.Score == 1, 3);
		Assert.Equal("1", Text("Player1Score"));
		Assert.Equal("0", Text("Player2Score"));
		Assert.Equal(0, computer.Score);
		Assert.Equal("GOAL!!!", Text("InfoMessage"));
		// The camera turns away from its rest rotation within half a second of the goal.
		RunUntil(() => Camera.main.transform.rotation != Quaternion.identity, 0.5f);

		// After 5.5 s the stadium is reset: the ball is at the centre, the attacker is back at
		// (-2, -1.5) and the camera is straight.
		Do("wait 5.5");
		Assert.Equal(Vector3.zero, Ball.transform.position);
		Assert.Equal(new Vector3(-2, -1.5f, 0), Counter(human, "RightAttack").transform.position);
		Assert.Equal(Quaternion.identity, Camera.main.transform.rotation);
		Assert.Equal("Next Play: " + computer.playerName, Text("NextPlay"));
		// The test accepts either state here: the computer already has the turn, or timeScale is
		// still above 1.
		Assert.True(computer.myTurn || Time.timeScale > 1);
	}

	[Fact]
	public void OnlyATeamsGoalScores()
	{
		Collider2D region = GameObject.Find("Region").GetComponent<Collider2D>();
		// A collider that is not a team's goal returns an empty string and scores nothing.
		Assert.Equal(string.Empty, game.GoalScored(region));
		Assert.Equal(0, human.Score + computer.Score);

		// The human's own goal credits the computer and returns the scorer's name.
		Assert.Equal(computer.playerName, game.GoalScored(human.goal.GetComponent<Collider2D>()));
		Assert.Equal(1, computer.Score);
		Assert.Equal(0, human.Score);
	}

	[Fact]
	public void ComputerPlaysTheBestPlayOnHardAndTheThirdBestOnEasy()
	{
		// Runs hard (3) and then easy (1), each on a fresh match.
		foreach (int difficulty in new[] { 3, 1 }) {
			GameManager.settings.difficulty = difficulty;
			Do("wait 2.5");
			Vector3[] before = computer.players.Select(p => p.transform.position).ToArray();
			GameObject[] ghosts = GameObject.FindGameObjectsWithTag("ghost");
			Assert.Equal(10, ghosts.Length);
			Assert.All(ghosts, g => Assert.Null(g.GetComponentInChildren<SpriteRenderer>().sprite));

			// The countdown runs from kick-off (1.5 s) for 15 s, then the computer plays.
			Do("wait 14.5");
			// No counter is chosen before the countdown ends.
			Assert.Null(Private<GameObject>(computer, "currPlayer"));
			RunUntil(() => Private<GameObject>(computer, "currPlayer") != null, 30);
			// Time runs at normal speed once the computer has picked.
			Assert.Equal(1f, Time.timeScale);
			List<Play> plays = Private<List<Play>>(computer, "plays");
			Assert.True(plays.Count >= 3);
			for (int i = 1; i < plays.Count; i++) {
				Assert.True(plays[i - 1].overallScore >= plays[i].overallScore);
			}
			GameObject kicked = Private<GameObject>(computer, "currPlayer");
			// Play ids are counter roles: hard takes the top play and easy takes the third, which
			// is why at least three plays are required above.
			Assert.Equal(plays[difficulty == 3 ? 0 : 2].id, kicked.GetComponent<PlayerController>().role);
			Do("wait 0.2");
			// 0.2 s after the kick, only the kicked counter has moved.
			Assert.Single(computer.players, p => p.transform.position != before[Array.IndexOf(computer.players, p)]);
			RunUntil(() => human.myTurn, 30);

			// The reset and restart give the next difficulty a new kick-off and refresh the stored
			// fields.
			Engine.Reset();
			StartMatch();
		}
	}

	[Fact]
	public void TheTurnPassesOnlyWhenTheBallRests()
	{
		Ball.GetComponent<Rigidbody2D>().velocity = new Vector2(0, 3);
		// Starts the end-of-play routine by name, as if the human had just played, while the ball
		// still moves at 3.
		game.StartCoroutine("PlayCompleted", human.playerName);
		Do("wait 0.5");
		// The banner stays empty while the ball is moving.
		Assert.Equal(string.Empty, Text("NextPlay"));
		Assert.True(human.myTurn);
		RunUntil(() => computer.myTurn, 10);
		Assert.Equal("Next Play: " + computer.playerName, Text("NextPlay"));
		Assert.True(Ball.GetComponent<Rigidbody2D>().velocity.magnitude <= 0.05f);
	}

	[Fact]
	public void PlaysSortBestFirstAndRangesNearestFirst()
	{
		// Play sorts in descending order of overallScore, and PlayerRange sorts in ascending order
		// of distance.
		List<Play> plays = new List<Play> { new Play { overallScore = 4 }, new Play { overallScore = 9 }, new Play { overallScore = 6 } };
		plays.Sort();
		Assert.Equal(new[] { 9, 6, 4 }, plays.Select(p => p.overallScore));
		List<PlayerRange> ranges = new List<PlayerRange> { new PlayerRange { distance = 3 }, new PlayerRange { distance = 1 }, new PlayerRange { distance = 2 } };
		ranges.Sort();
		Assert.Equal(new[] { 1f, 2f, 3f }, ranges.Select(r => r.distance));
	}

	[Fact]
	public void AnUnplayedCountdownLosesTheTurn()
	{
		Do("wait 2", "press -2 1.5", "wait 0.1");
		Assert.True(human.teamHasFocus);
		// The countdown runs from kick-off (1.5 s) for 15 s.
		Do("wait 14.5");
		Assert.False(human.myTurn);
		Assert.False(human.teamHasFocus);
		Assert.Equal("Next Play: " + computer.playerName, Text("NextPlay"));
		// A release that comes after the turn has passed kicks nothing.
		Do("release", "wait 0.5");
		Assert.Equal(Vector2.zero, Counter(human, "LeftAttack").GetComponent<Rigidbody2D>().velocity);
	}

	[Fact]
	public void PauseFreezesTimeResumeGoesOnAndExitLeavesForTheTitle()
	{
		Do("wait 2", "click PauseButton", "wait 0.6");
		// Pause sets timeScale to 0, so the timer text stays frozen.
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(GameState.Paused, game.gameState);
		Assert.Equal(Vector3.one, Find<Transform>("PauseMenu").localScale);
		string timer = Text("Timer");
		Do("wait 2");
		Assert.Equal(timer, Text("Timer"));

		Do("click ResumeButton", "wait 1.5");
		Assert.Equal(1f, Time.timeScale);
		Assert.Equal(GameState.InPlay, game.gameState);
		Assert.Null(Find<Transform>("PauseMenu"));

		// Exiting from pause reloads the title and restores timeScale to 1.
		Do("click PauseButton", "wait 0.6", "click ExitButton", "wait 0.1");
		Assert.Equal("TitleScene", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void AimingOffThePitchDriftsTheCameraAndBackOnResetsIt()
	{
		// Aiming to (8.6, 0.5), off the right side, moves the camera to (1, 0.7); dragging back
		// onto the pitch returns it to the origin.
		Do("wait 2", "press -2 1.5", "drag 8.6 0.5", "wait 0.6");
		Assert.Equal(new Vector3(1, 0.7f, -10), Camera.main.transform.position);
		Do("drag -4 2", "wait 0.6");
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
	}

	[Fact]
	public void GameOverShowsTheResultSavesTheStatsAndOpensThem()
	{
		Do("wait 2");
		// The scores are set directly, and a 0.5 s timer ends the match within the next second.
		human.Score = 2;
		computer.Score = 1;
		GameController.uiManager.SetTimer(0.5f);
		Do("wait 1");
		Assert.Equal(GameState.GameOver, game.gameState);
		Assert.False(human.enabled || computer.enabled);
		Assert.NotNull(Find<Transform>("WinPanel"));
		Assert.Equal("2 - 1", Text("ScoreLine"));
		Assert.Equal("Blue Team Wins!!!", Text("Winner"));
		// Stats are saved under the team name at game over.
		Assert.Equal(1, new Stats("Blue Team").wins);

		Do("click GoToLBControl", "wait 0.6");
		Assert.Equal("1", Text("LBGamesPlayed"));
		Assert.Equal("1", Text("LBWins"));
		Assert.Equal("0", Text("LBLosses"));
		Assert.Equal("2", Text("LB_GS"));
		// One win gives 3 points.
		Assert.Equal("3", Text("LBPoints"));
	}

	static T Private<T>(object owner, string field)
	{
		// Walks the base types because DeclaredOnly finds only the fields a type declares itself,
		// so a field held by a base controller is still found.
		for (Type t = owner.GetType(); t != null; t = t.BaseType) {
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) {
				return (T)f.GetValue(owner);
			}
		}
		throw new MissingFieldException(field);
	}
}
