/*
 * Drives the stats panel, sign-in, the friends leaderboard, push registration and invites against
 * an in-process leaderboard server. The server starts once per test class on a free loopback port,
 * and each test points the profile manager at its URL. Steps that reach the server go over real
 * HTTP, so RunUntil interleaves short sleeps with engine frames until the answer lands.
 * OtherPlayerPosts plays a second device that posts a score; the reply carries the current
 * leaderboard, which makes it usable for polling. Rows reads one label from every row tagged
 * TableRow so that whole columns can be compared.
 */
using System;
using System.Linq;
using System.Threading;
using UnityEngine;
using Xunit;

/// <summary>
/// The stats panel, sign-in and the friends leaderboard, push registration and invites, against the
/// leaderboard server's stand-in on a free loopback port.
/// </summary>
public class LeaderboardTest : GameTest
{
	/// <summary>
	/// The static initialiser starts the server once for the class, and it stays up across all of
	/// that class's tests.
	/// </summary>
	static readonly string server = StartServer();

	static string StartServer()
	{
		int port = FreePort();
		ChopUPServer.Start(port);
		return "http://localhost:" + port;
	}

	public LeaderboardTest()
	{
		// Set again for every test, so each test reaches the one server the class started.
		ChopUPProfileManager.serverUrl = server;
	}

	// Frames go on while the server answers over real HTTP.
	static void RunUntil(Func<bool> condition)
	{
		// Allows up to 250 rounds of a 20 ms sleep plus one frame, about five seconds of wall
		// time, before the final assert fails the test.
		for (int i = 0; i < 250 && !condition(); i++) {
			Thread.Sleep(20);
			Engine.Step();
		}
		Assert.True(condition());
	}

	// Another phone's player posts a score; the answer is the leaderboard as its rows' text.
	static string OtherPlayerPosts(int score)
	{
		WWWForm form = new WWWForm();
		form.AddField("name", "Zed");
		form.AddField("device", "zed-phone");
		form.AddField("score", score);
		WWW www = new WWW(server + "/scores", form);
		RunUntil(() => www.isDone);
		// Returns the reply's leaderboard field as JSON text, so callers can search it for a
		// player's [name, score] pair.
		return new JSONObject(www.text)["leaderboard"].ToString();
	}

	static string[] Rows(string label)
	{
		// The assertions compare these arrays in order, so they rely on the rows coming back in
		// their displayed order.
		return GameObject.FindGameObjectsWithTag("TableRow").Select(row => row.GetChildWithName(label).GetComponent<UILabel>().text).ToArray();
	}

	[Fact]
	public void StatsPanelShowsTheSavedStatsAndCloses()
	{
		// The saved stats are 3 played, 1 win, 1 loss, 1 draw, 4 goals scored and 6 conceded.
		PlayerPrefs.SetString("Score", "{\"gamesPlayed\":3,\"wins\":1,\"losses\":1,\"draws\":1,\"goalsScored\":4,\"goalsConceded\":6}");
		Load("TitleScene");
		Do("click GoToLBControl2", "wait 0.6");
		string[] stats = { "LBGamesPlayed", "LBWins", "LBDraws", "LBLosses", "LB_GS", "LB_GC", "LB_GD", "LBPoints" };
		// The derived columns are goal difference 4 - 6 = -2 and points 3 for the win + 1 for the
		// draw - 2 for the loss = 2, the same count RulesTest checks.
		Assert.Equal(new[] { "3", "1", "1", "1", "4", "6", "-2", "2" }, stats.Select(Text));
		// A scale of one means the sign-in button is showing; once the player is signed in, it is
		// scaled to zero.
		Assert.Equal(Vector3.one, Find<Transform>("CUConnectToFacebook").localScale);

		// A cancelled sign-in keeps the button for another try.
		FB.userCancels = true;
		Do("click CUConnectToFacebook", "wait 0.6");
		Assert.False(FB.IsLoggedIn);
		Assert.Equal(Vector3.one, Find<Transform>("CUConnectToFacebook").localScale);

		// Within 2.1 s of the exit click, the panel object is gone rather than only hidden.
		Do("click LBExitControl", "wait 2.1");
		Assert.Null(Find<Transform>("GameStatsPanel"));
	}

	[Fact]
	public void SignInFillsTheOpenPanelBestFirstAndAnEmptyLeaderboardKeepsTheRows()
	{
		// Zed's 12 is posted first, so Ann, whose single win counts 3, ranks second.
		OtherPlayerPosts(12);
		PlayerPrefs.SetString("PlayerName", "Ann");
		PlayerPrefs.SetString("Score", "{\"gamesPlayed\":1,\"wins\":1,\"losses\":0,\"draws\":0,\"goalsScored\":2,\"goalsConceded\":1}");
		Load("TitleScene");
		Do("click GoToLBControl2", "wait 0.6", "click CUConnectToFacebook", "wait 0.6");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal(Vector3.zero, Find<Transform>("CUConnectToFacebook").localScale);
		// Waits for the rank reply, then waits another second for the rows to fill in.
		RunUntil(() => Text("YourRank") != string.Empty);
		Do("wait 1.1");
		Assert.Equal("Your Ranking: 2nd", Text("YourRank"));
		Assert.Equal(new[] { "1st", "2nd" }, Rows("1Rank"));
		Assert.Equal(new[] { "Zed", "Ann" }, Rows("2Name"));
		Assert.Equal(new[] { "12", "3" }, Rows("3Score"));

		CULBManager panel = Find<CULBManager>("GameStatsPanel");
		// Feeding an empty leaderboard while the offset is 5 must bring the offset back to 0 and
		// leave the rows already shown.
		panel.prevOffset = 0;
		panel.offset = 5;
		panel.ShowRankingAndLB(new JSONObject("{\"rank\":0,\"leaderboard\":[]}"));
		Do("wait 2.1");
		Assert.Equal(0, panel.offset);
		Assert.Equal(new[] { "Zed", "Ann" }, Rows("2Name"));
	}

	[Fact]
	public void SignedInAFinishedMatchPostsTheScoreAndTheStatsPanelFetchesTheRankings()
	{
		GameManager.settings.showTutorial = false;
		FB.Login("publish_actions", result => { });
		Load("TitleScene");
		Do("click NewGameControl", "wait 0.1", "click StartGameControl", "wait 2");
		Find<TeamController>("HumanTeam").Score = 1;
		GameController.uiManager.SetTimer(0.5f);
		Do("wait 1");
		// The leaderboard lists rows as [name, score] arrays, and a one-goal win posts 3.
		string mine = "[\"" + UserProfile.GetUserName() + "\",\"3\"]";
		// Each poll posts Zed's 12 again and reads the board back, until the finished match's row
		// appears.
		RunUntil(() => OtherPlayerPosts(12).Contains(mine));

		Do("click GoToLBControl", "wait 0.6");
		Assert.Equal(Vector3.zero, Find<Transform>("CUConnectToFacebook").localScale);
		RunUntil(() => Text("YourRank") == "Your Ranking: 2nd");
	}

	[Fact]
	public void PushIdsLandInTheSavedProfileAndTheServerSignInRunsOnce()
	{
		PlayerPrefs.SetString("PlayerName", "Ann");
		Load("TitleScene");
		string id = null, token = null;
		// The asserts right after this line need the callback to have run inside this call.
		OneSignal.GetIdsAvailable((userId, pushToken) => { id = userId; token = pushToken; });
		JSONObject profile = new JSONObject(PlayerPrefs.GetString("UserProfile"));
		Assert.Equal(id, profile["pushId"].str);
		Assert.Equal(token, profile["pushRegId"].str);
		Assert.Equal("Ann", UserProfile.GetUserName());

		// A second sign-in would load the new name; the delayed one after ten seconds finds it done.
		PlayerPrefs.SetString("PlayerName", "Bob");
		Do("wait 10.5");
		Assert.Equal("Ann", UserProfile.GetUserName());

		// Offline the ids never come, and the delayed sign-in runs after ten seconds.
		Restart();
		// This is set after Restart because Restart clears the offline flag.
		OneSignal.offline = true;
		Load("TitleScene");
		PlayerPrefs.SetString("PlayerName", "Cy");
		Do("wait 10.5");
		Assert.Equal("Cy", UserProfile.GetUserName());
	}

	[Fact]
	public void InviteSignsInFirstAndShowsTheSentMessage()
	{
		Load("TitleScene");
		// The invite starts with no one signed in, so the click must sign in before the message is
		// sent.
		Do("click FBInviteControl", "wait 0.6");
		Assert.True(FB.IsLoggedIn);
		Assert.Equal("Friend invite has been successfully sent...", Text("Message"));
		Assert.Equal(Vector3.one, Find<Transform>("NotificationPopup").localScale);
	}
}
