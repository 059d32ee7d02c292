/*
 * Exercises the title menu from a freshly loaded title scene. It covers team select with wrapping
 * arrows, online mode, starting on a locked team, name entry, back navigation, settings sliders
 * that save on each change, exit, rate-us links, ad slots and the scene fader. The checks read
 * static game flags, scene names, slider values and object scales after commands and frames.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The title menu's jobs, run by clicks, slides and keys as a player would.
/// </summary>
public class TitleMenuTest : GameTest
{
	public TitleMenuTest()
	{
		Load("TitleScene");
	}

	[Fact]
	public void NewGameOpensTeamSelectWhereArrowsWrapAndLockedTeamsShowTheirPrice()
	{
		Do("click NewGameControl", "wait 0.1");
		Assert.Equal("TeamSelect", Application.loadedLevelName);
		Assert.Equal("Blue Team", Text("TeamName"));
		// Blue Team's weight slider sits at 0.2.
		Assert.Equal(0.2f, Find<UISlider>("WeightSlider").value, 3);

		// Going left from Blue, the first team, wraps around to Team Ultra, the last.
		Do("click LeftArrowControl", "wait 0.5");
		Assert.Equal(TeamList.TEAM_ULTRA_INDEX, TeamSelectController.selectedTeam);
		// Locked teams show their price after the name.
		Assert.Equal("Team Ultra 10000 coins", Text("TeamName"));
		Assert.Equal(1f, Find<UISlider>("PowerSlider").value, 3);
		Assert.NotEqual(Vector3.zero, GameObject.Find("LockIcon").transform.localScale);
		Assert.NotEqual(Vector3.zero, GameObject.Find("UnlockItemControl").transform.localScale);

		// Going right from the last team wraps back to Blue.
		Do("click RightArrowControl", "wait 0.5");
		Assert.Equal(TeamList.BLUE_TEAM_INDEX, TeamSelectController.selectedTeam);
		Assert.Equal("Blue Team", Text("TeamName"));
		Assert.Equal(Vector3.zero, GameObject.Find("LockIcon").transform.localScale);
		// Only one rotating marker exists after two moves, so each move replaces the marker rather
		// than adding one.
		Assert.Single(GameObject.FindObjectsOfType<RotateTarget>());
	}

	[Fact]
	public void OnlineGameSetsOnlineAndOpensTeamSelect()
	{
		Do("click OnlineGameControl", "wait 0.1");
		Assert.True(GameManager.isOnline);
		Assert.Equal("TeamSelect", Application.loadedLevelName);
	}

	[Fact]
	public void StartOnALockedTeamShowsThePopupAndLoadsNothing()
	{
		Do("click NewGameControl", "wait 0.1", "click RightArrowControl", "click StartGameControl", "wait 0.6");
		Assert.Equal("TeamSelect", Application.loadedLevelName);
		Assert.Equal(Vector3.one, Find<Transform>("LockedPopup").localScale);
		// No team is chosen when Start is pressed on a locked team.
		Assert.Null(GameManager.PlayerTeamAttributes);

		Do("click CancelControl", "wait 2.5");
		Assert.Null(Find<Transform>("LockedPopup"));
	}

	[Fact]
	public void StartOnBlueTeamTakesTheTypedNameOrKeepsTheTeamName()
	{
		Do("click NewGameControl", "wait 0.1", "type PlayerName Ann", "click StartGameControl", "wait 0.1");
		Assert.Equal("GameScene", Application.loadedLevelName);
		Assert.Equal("Ann", GameManager.PlayerTeamAttributes.teamName);
		Assert.Equal("Ann", PlayerPrefs.GetString("PlayerName"));
		// The opponent's attributes are a separate object from the player's.
		Assert.NotSame(GameManager.PlayerTeamAttributes, GameManager.AITeamAttributes);

		Load("TeamSelect");
		// The opponent is drawn from the other teams, the last one too.
		TeamSelectController select = GameObject.FindGameObjectWithTag("SceneController").GetComponent<TeamSelectController>();
		// Among 100 draws, the last team must appear at least once, so the draw covers the top
		// index.
		Assert.Contains(TeamList.GetTeam(TeamList.TEAM_ULTRA_INDEX), Enumerable.Range(0, 100).Select(i => select.GetAIPlayerTeam()));
		// No name is typed this time, so the player's team keeps its own name.
		Do("click StartGameControl", "wait 0.1");
		Assert.Equal("Blue Team", GameManager.PlayerTeamAttributes.teamName);
	}

	[Fact]
	public void BackButtonReturnsToTheTitleByClickAndByTheBackKey()
	{
		Do("click NewGameControl", "wait 0.1", "click TMBackButton", "wait 0.1");
		Assert.Equal("TitleScene", Application.loadedLevelName);

		Do("click GoToCreditsControl", "wait 0.1");
		Assert.Equal("Credits", Application.loadedLevelName);
		Assert.Equal("TableSoccer by EvviLia", Text("CreditsText"));
		// The back key on the Credits screen returns to the title.
		Do("key Escape", "wait 0.1");
		Assert.Equal("TitleScene", Application.loadedLevelName);
	}

	[Fact]
	public void SettingsStartAtTheSavedValuesAndSaveEachChange()
	{
		GameManager.settings.difficulty = 2;
		GameManager.settings.timeLimit = Settings.TIME_LIMIT_MAX;
		GameManager.settings.musicOn = false;
		GameManager.settings.SaveSettings();
		Do("click SettingsBtnControl", "wait 0.1");
		// Difficulty 2 of 3 sits at 0.5 on its slider, the maximum time limit at 1, and music off
		// at 0.
		Assert.Equal(0.5f, Find<UISlider>("DifficultySlider").value, 3);
		Assert.Equal(1f, Find<UISlider>("TimeLimitSlider").value, 3);
		Assert.Equal(0f, Find<UISlider>("MusicSlider").value);

		// Each slide saves at once: difficulty 1 reads back as 3, and time limit 0.5 reads back as
		// 360 s.
		Do("slide DifficultySlider 1", "slide TimeLimitSlider 0.5", "slide SoundFXSlider 0", "slide MusicSlider 1");
		Assert.True(GameManager.MusicPlayer.isPlaying);
		// Music plays when its slider goes to 1 and stops when it goes back to 0.
		Do("slide MusicSlider 0");
		Assert.False(GameManager.MusicPlayer.isPlaying);

		Settings saved = new Settings();
		Assert.Equal(3, saved.difficulty);
		Assert.Equal(360, saved.timeLimit);
		Assert.False(saved.soundFxOn);
		Assert.False(saved.musicOn);
	}

	[Fact]
	public void ExitEndsTheProgramByClickAndByTheBackKey()
	{
		Do("click ExitControl");
		Assert.True(Application.quitRequested);

		// The reset clears the quit request, which is checked after the reload.
		Engine.Reset();
		Load("TitleScene");
		Assert.False(Application.quitRequested);
		Do("key Escape");
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void RateUsOpensTheStoreOfThePlatform()
	{
		List<string> opened = new List<string>();
		System.Action<string> before = Application.urlOpened;
		// Captures each link instead of opening it; the finally block restores the previous
		// handler even if a click throws.
		Application.urlOpened = opened.Add;
		try {
			Do("click RateUsControl");
			// The default platform and Nokia both open the same store link, while iPhone gets its
			// own text.
			Find<PlatformManager>("PlatformManager").platform = Platforms.Nokia;
			Do("click RateUsControl");
			Find<PlatformManager>("PlatformManager").platform = Platforms.IPhone;
			Do("click RateUsControl");
		}
		finally {
			Application.urlOpened = before;
		}
		string play = "http://play.google.com/store/apps/details?id=com.alvatec.tablesoccer";
		Assert.Equal(new[] { play, play, "iphone download link" }, opened);
	}

	[Fact]
	public void AdSlotsShowTheLoadedImageWiderAndTheFlippedOneMirrored()
	{
		Sprite sprite = null;
		// The image is read from disk in the background, as a download would be.
		for (int i = 0; i < 250 && sprite == null; i++) {
			System.Threading.Thread.Sleep(20);
			Engine.Step();
			sprite = Find<SpriteRenderer>("LogoSlot").sprite;
		}
		// Allows up to 250 rounds of 20 ms, about five seconds of wall time.
		Assert.NotNull(sprite);
		// The blank placeholder is 200 x 40 pixels.
		Assert.Equal(250f, sprite.rect.width);
		// The loaded sprite must be 250 wide at the same 40 height as the placeholder.
		Assert.Equal(40f, sprite.rect.height);
		Assert.Equal(Vector3.one, Find<Transform>("LogoSlot").localScale);
		// The flipped slot is mirrored by a scale of -1 on every axis.
		Assert.Equal(Vector3.one * -1f, Find<Transform>("LogoSlotFlipped").localScale);
	}

	[Fact]
	public void SceneFaderFadesToClearAndTurnsOff()
	{
		GUITexture fader = Find<GUITexture>("Fader");
		Assert.True(fader.enabled);
		// Right after the load, the fader is partway through its fade.
		Assert.True(fader.color.a < 1f && fader.color.a > 0.05f);
		Do("wait 3");
		Assert.Equal(0f, fader.color.a);
		// 3 s later it is fully clear and disabled.
		Assert.False(fader.enabled);
	}
}
