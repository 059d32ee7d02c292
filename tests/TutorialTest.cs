/*
 * Drives the title scene through New Game and Start, then checks the tutorial's three instruction
 * steps, the demo counter's shot and the hand-off to a two-team match. Both tests start through
 * OpenTutorial, which checks that every team stays disabled while the demo runs.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The first-run tutorial: a fresh install's first New Game → Play plays the demo, then the match.
/// </summary>
public class TutorialTest : GameTest
{
	static TeamController[] Teams()
	{
		return Object.FindObjectsOfType<TeamController>();
	}

	void OpenTutorial()
	{
		Load("TitleScene");
		Do("click NewGameControl", "wait 0.1", "click StartGameControl", "wait 0.1");
		Assert.Equal("1. Touch and hold a counter to activate it...", Text("Instructions"));
		Assert.All(Teams(), team => Assert.False(team.enabled));
		// A fresh Settings read already shows the tutorial flag cleared once the demo has started.
		Assert.False(new Settings().showTutorial);
	}

	[Fact]
	public void ThreeStepsWithNextThenTheRealMatch()
	{
		OpenTutorial();
		GameController game = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
		Do("wait 1.2");
		Assert.NotNull(GameObject.FindGameObjectWithTag("target"));
		Do("click TutNextControl", "wait 2");
		Assert.Equal("2. Drag your finger in any direction to aim your shot", Text("Instructions"));
		Assert.Single(Object.FindObjectsOfType<LineRenderer>());
		Do("wait 1");
		Do("click TutNextControl", "wait 2");
		Assert.Equal("3. Release when ready to shoot!!!", Text("Instructions"));
		GameObject counter = GameObject.FindGameObjectWithTag("Player");
		Vector3 before = counter.transform.position;
		Do("wait 1.2");
		Assert.NotEqual(before, counter.transform.position);
		// During the demo the game controller holds no teams.
		Assert.Empty(game.teams);

		// After this wait, with no further clicks, the demo controller is disabled, the
		// instructions are gone and two enabled teams exist.
		Do("wait 5.5");
		Assert.False(Find<DemoController>("DemoController").enabled);
		Assert.Null(Find<UILabel>("Instructions"));
		Assert.Equal(2, GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().teams.Count);
		Assert.All(Teams(), team => Assert.True(team.enabled));
	}

	[Fact]
	public void SkipOnTheFirstStepLoadsTheMatchAtOnce()
	{
		OpenTutorial();
		// Skip is pressed on step one, and 0.1 seconds later the match already has two teams.
		Do("click TutSkipControl", "wait 0.1");
		Assert.Null(Find<UILabel>("Instructions"));
		Assert.Equal(2, GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>().teams.Count);
	}
}
