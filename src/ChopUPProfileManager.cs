using UnityEngine;
using System.Collections;

/// <summary>
/// Talks to the ChopUP leaderboard server: registers the player, posts scores and, when asked,
/// fetches the leaderboard for the stats panel.
/// </summary>
public class ChopUPProfileManager : Singleton<ChopUPProfileManager> {

	public delegate void ScoresFetched(JSONObject response);
	public static event ScoresFetched OnScoresFetched;

	/// <summary>
	/// The server's address: a setting, so each install points it at its own server.
	/// </summary>
	public static string serverUrl = "http://localhost:5080";

	public void Init()
	{
		UserProfile.LoadData();
		Post("/players", new WWWForm());
	}

	public void DoAfterFBLogin(FBResult response)
	{
		Debug.Log("FB login: " + response.Text);
		// The player may have been on the server before the login, so the score goes up again, and
		// the rankings that come back fill a stats panel that is open.
		if(FB.IsLoggedIn)
			StartCoroutine(UpdateScore(new Stats(UserProfile.GetUserName()).overallScore, true));
	}

	public IEnumerator UpdateScore(int score, bool fetch)
	{
		WWWForm form = new WWWForm();
		form.AddField("score", score);
		WWW www = Post("/scores", form);
		yield return www;
		if(www.error == null && fetch && OnScoresFetched != null)
		{
			OnScoresFetched(new JSONObject(www.text));
		}
	}

	private WWW Post(string path, WWWForm form)
	{
		form.AddField("name", UserProfile.GetUserName());
		form.AddField("device", GameManager.uniqueId);
		WWW www = new WWW(serverUrl + path, form);
		StartCoroutine(ReportFailure(www));
		return www;
	}

	IEnumerator ReportFailure(WWW www)
	{
		yield return www;
		if(www.error != null)
		{
			Debug.Log("Leaderboard server: " + www.error);
		}
	}
}
