using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The match against the computer. The human team registers first and kicks off.
/// </summary>
public class GameControllerImpl : GameController {

	void Awake () {
		GameManager.MusicPlayer = Singleton<AudioManager>.Instance.PlayMusic (audioSources[(int)AudioLegend.Music].clip, audioSources[(int)AudioLegend.Music].volume);
	}

	void Start () {
		gameState = GameState.Loading;
		uiManager = GetComponent<UIManager> ();
		CameraNorm = Camera.main.transform.position;
		border = GameObject.FindGameObjectWithTag ("border");
		teams = new List<TeamController> ();
		// The ball exists before the teams start, since the computer team looks it up by tag.
		ball = Instantiate (ballPrefab, Vector3.zero, Quaternion.identity) as GameObject;
	}

	protected override void RegisterTeam (TeamController teamController) {
		base.RegisterTeam (teamController);
		if (teams.Count == 2) {
			StartGame ();
			SelectNextPlayer (teams[0].playerName, GameManager.DefaultCountDown);
		}
	}

	public override void GameOver () {
		base.GameOver ();
		// The human team is the first registered; only a strictly higher score is a win.
		GameObject panel = Instantiate (teams[0].Score > teams[1].Score ? GameOverPanel : loseGOPanel) as GameObject;
		ShowGameOverPanel (panel);
		teams[0].UpdateScores (teams[1]);
	}
}
