using UnityEngine;
using System.Collections;

/// <summary>
/// The match HUD on the GameController object: team names and scores by registration slot, the
/// info message and the match timer, which runs in real seconds while the game is in play.
/// </summary>
public class UIManager : MonoBehaviour {
	public GameObject uiPanel;
	public UILabel[] playerNameLabels;
	public UILabel[] playerScoreLabels;
	public UILabel timerLabel;
	public UILabel infoMessage;
	/// <summary>
	/// Seconds between timer syncs with the other phone in a Bluetooth match.
	/// </summary>
	public float syncInterval = 5f;

	private GameController gameController;
	private float timer;

	void Start () {
		gameController = GetComponent<GameController> ();
		SetTimer (GameManager.GetGameDuration ());
		HideInfoMessage ();
	}

	void Update () {
		if (gameController.gameState != GameState.InPlay) {
			return;
		}
		// Unscaled, so the computer's fast simulations do not use up match time.
		float before = timer;
		SetTimer (Mathf.Max (0f, timer - Time.unscaledDeltaTime));
		if ((int)(before / syncInterval) != (int)(timer / syncInterval)) {
			gameController.SyncTimers (timer);
		}
		if (timer <= 0f) {
			gameController.GameOver ();
		}
	}

	public void SetTimer (float seconds) {
		timer = seconds;
		int whole = Mathf.CeilToInt (Mathf.Max (0f, seconds));
		timerLabel.text = (whole / 60) + ":" + (whole % 60).ToString ("00");
	}

	public void ShowUIPanel () {
		TweenScale.Begin (uiPanel, 0.25f, Vector3.one);
	}

	public void HideUIPanel () {
		TweenScale.Begin (uiPanel, 0.25f, Vector3.zero);
	}

	public void ShowInfoMessage (string message) {
		infoMessage.text = message;
		infoMessage.transform.localScale = Vector3.zero;
		TweenScale.Begin (infoMessage.gameObject, 0.25f, Vector3.one);
	}

	public void HideInfoMessage () {
		infoMessage.text = string.Empty;
		infoMessage.transform.localScale = Vector3.zero;
	}

	public void SetPlayerName (int slot, string playerName) {
		playerNameLabels[slot].text = playerName;
		playerScoreLabels[slot].text = "0";
	}

	public void UpdatePlayerScore (string playerName) {
		int slot = gameController.teams.FindIndex (team => team.playerName == playerName);
		playerScoreLabels[slot].text = gameController.teams[slot].Score.ToString ();
	}

	public void CelebrateGoal () {
		StopCoroutine ("ShowGoal");
		StartCoroutine ("ShowGoal");
	}

	IEnumerator ShowGoal () {
		ShowInfoMessage ("GOAL!!!");
		yield return new WaitForSeconds (3f);
		HideInfoMessage ();
	}
}
