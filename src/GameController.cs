/*
 * Abstract singleton base for a match. It holds the registered teams, the game state and the UI
 * hooks, and it drives the turn cycle. SelectNextPlayer broadcasts whose turn it is and starts a
 * per-turn countdown. When a countdown runs out, the turn passes to the other team; PlayCompleted
 * does the same once the ball settles. GoalScored credits the other team, resets the pitch and
 * delays the next turn. While play is running, FixedUpdate pans the camera toward an edge when the
 * active team drags outside the pitch border, and ResetCamera brings it back. Pausing, resuming
 * and game over each set gameState and Time.timeScale together.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System;
using Debug = UnityEngine.Debug;


public abstract class GameController : Singleton<GameController> {
	public delegate void ExitGameSceneEvent();
	public delegate void GameOverEvent();
	
	public static event GameOverEvent OnGameOver;
	public static event ExitGameSceneEvent OnExitGameScene;

	/// <summary>
	/// Camera targets for the edge pan, chosen by drag angle; all share z = -10 and differ only by
	/// x offsets of ±1 and y offsets of ±0.7.
	/// </summary>
	protected static Vector3 UpperRight = new Vector3(1, 0.7f, -10);
	protected static Vector3 UpperLeft = new Vector3(-1, 0.7f, -10);
	protected static Vector3 LowerRight = new Vector3(1, -0.7f, -10);
	protected static Vector3 LowerLeft = new Vector3(-1, -0.7f, -10);
	protected static Vector3 Up = new Vector3(0, 0.7f, -10);
	protected static Vector3 Down = new Vector3(0, -0.7f, -10);
	
	/// <summary>
	/// Home position that ResetCamera tweens back to; this class only reads it.
	/// </summary>
	protected static Vector3 CameraNorm;
	
	public AudioSource[] audioSources;
	
	public GameState gameState;
	
	protected GameObject PauseMenu;
	public GameObject PauseMenuPrefab;

	public GameObject GameOverPanel;
	public GameObject loseGOPanel;
	public GameObject GameStatsPanel;

	public static UIManager uiManager {get; protected set;}
	[HideInInspector]
	public List<TeamController> teams;
	
	public UILabel nextPlay;
	public UILabel countDownLabel;

	protected GameObject ball;
	public GameObject ballPrefab;
	
	[HideInInspector]
	public GameObject border;

	/// <summary>
	/// True while the camera is panned toward an edge; it stops repeated pans during one drag and
	/// gates ResetCamera.
	/// </summary>
	protected bool cameraOffset;
	
	/// <summary>
	/// Name of the team whose countdown is running; StopCountDown empties it, and
	/// CountDownExhausted reads it to find the other team.
	/// </summary>
	private string currTeam;	
	
	
/// <summary>
/// Object event section
/// </summary>
	private void FixedUpdate () {
		if (gameState == GameState.InPlay) {
			CheckForDragToEdgeCondition();
		}
	}

/// <summary>
/// Game Event section
/// </summary>
	
	public virtual void ResumeGame(bool broadcast) {
		gameState = GameState.InPlay;
		Singleton<AudioManager>.Instance.unpauseFX();
		TweenScale.Begin(PauseMenu, 0.5f, Vector3.zero);
		// The destroy waits one second, which outlasts the 0.5 s shrink tween.
		Destroy(PauseMenu, 1f);
		Time.timeScale = 1f;		
	}

	public virtual void ExitGame() {
		Time.timeScale = 1f;
		GameManager.LoadScene("TitleScene");
		gameState = GameState.GameOver;
	}

	public virtual void PauseGame (bool broadcast) {
		// timeScale 0 freezes physics and scaled waits; StartCountDown also checks gameState, so
		// the count does not drop while paused.
		Time.timeScale = 0f;
		Singleton<AudioManager>.Instance.pauseFX();
		gameState = GameState.Paused;
		PauseMenu = Instantiate(PauseMenuPrefab) as GameObject;
		PauseMenu.transform.localScale = Vector3.zero;
		TweenScale.Begin(PauseMenu, 0.5f, Vector3.one);
		
	}
	
	public virtual void GameOver() {
		if (OnGameOver != null) {
	    	OnGameOver();
	    }
		
	    gameState = GameState.GameOver;
	    BroadcastMessage("StopPlayCompletedSignal");
	    // Stopping by name only affects coroutines that were started with the string form of
	    // StartCoroutine.
	    StopCoroutine("PlayCompleted");
	    BroadcastMessage("StopPlaySimulations");
	
	    foreach (TeamController team in teams) {
	      	team.enabled = false;	
	    }
	    
	    Time.timeScale = 1f;
	    StopCountDown();
	    Singleton<AudioManager>.Instance.PlayVoiceOver(audioSources[(int)AudioLegend.GameOver].clip, audioSources[(int)AudioLegend.GameOver].volume);
	    // An empty name matches no named team, so NextPlayerIs clears myTurn on every team.
	    BroadcastMessage("NextPlayerIs",string.Empty);
		uiManager.HideUIPanel();
	}
	
	void OnDestroy() {
		if (OnExitGameScene != null) {
			OnExitGameScene();
		}
	}
	
	protected void ShowGameOverPanel(GameObject goPanel) {
		goPanel.transform.localScale = Vector3.zero;
		UILabel gameScoreLine = GameObject.FindGameObjectWithTag("GOScoreLine").GetComponent<UILabel>();  
		UILabel gameResultLabel = GameObject.FindGameObjectWithTag("GOWinnerLabel").GetComponent<UILabel>();   
		// Reads teams[0] and teams[1], so at least two teams must be registered; for example,
		// scores 2 and 1 display "2 - 1" and name teams[0] as the winner.
		gameScoreLine.text = teams[0].Score + " - " + teams[1].Score;
		if (teams[0].Score > teams[1].Score) {
			gameResultLabel.text = teams[0].playerName + " Wins!!!";
		}
		else if (teams[0].Score < teams[1].Score) {
			gameResultLabel.text = teams[1].playerName + " Wins!!!";
		}
		else {
			gameResultLabel.text = "Draw!!!";
		}
		
		TweenScale.Begin(goPanel, 0.5f, Vector3.one);
	}

	public bool IsPaused() {
		return gameState == GameState.Paused;
	}

/// <summary>
/// Camera move Section
/// </summary>
	private void CheckForDragToEdgeCondition() {
		foreach (TeamController team in teams) {
			// Only the team whose turn it is, with a counter selected and the button held, can pan
			// the camera.
			if(team.myTurn && team.teamHasFocus && Input.GetMouseButton(0)) {
				Vector2 touchVector = GameManager.GetTouchPosition2D(Input.mousePosition);
				
				// The touch counts as off the pitch when the Pitch-layer collider under it is not
				// the border's collider, including when there is no collider there at all.
				if (border.gameObject.GetComponent<Collider2D>() != Physics2D.OverlapPoint(touchVector, 1 << LayerMask.NameToLayer("Pitch"))) {
					if (!cameraOffset) {
						// Angle of the touch from the world origin, from -180 to 180 degrees. A
						// touch at (1, 1) gives 45 and pans to UpperRight; a touch at (0, -2)
						// gives -90 and pans to Down. An angle of exactly 0 matches no band, so
						// the camera tweens to Vector3.zero.
						float angle = Mathf.Atan2(touchVector.y, touchVector.x) * Mathf.Rad2Deg;
						cameraOffset = true;
						Vector3 offset = Vector3.zero;
						if (angle > 0 && angle <= 45) {
							offset = UpperRight;
						}
						else if (angle > 45 && angle <= 135) {
							offset = Up;
						}
						else if (angle > 135 && angle <= 180) {
							offset = UpperLeft;
						}
						else if (angle < -135 && angle >= -180) {
							offset = LowerLeft;
						}
						else if (angle < -45 && angle >= -135) {
							offset = Down;
						}
						else if (angle < 0 && angle >= -45) {
							offset = LowerRight;
						}
						TweenPosition.Begin(Camera.main.gameObject, 0.5f, offset);
					}
				}
				else {
					if (cameraOffset) {
						ResetCamera();
					}
				}
			}
		}
	}
	
	private void ResetCamera() {
		if (cameraOffset) {
			TweenPosition.Begin(Camera.main.gameObject, 0.5f, CameraNorm);
			cameraOffset = false;
		}
	}
/// <summary>
/// UI section
/// </summary>
	public void ResetUI() {
		ResetCamera();
		uiManager.ShowUIPanel();
	}
	
	private void HideUIPanel() {
		uiManager.HideUIPanel();
		
	}
	
	/// <summary>
	/// DoStartCoroutine sets InPlay only after 1.5 s, so camera panning and countdown ticks wait
	/// until then.
	/// </summary>
	protected virtual void StartGame() {
		StartCoroutine("DoStartCoroutine");
		GameManager.MusicPlayer = Singleton<AudioManager>.Instance.PlayVoiceOver(audioSources[(int)AudioLegend.StartGame].clip, audioSources[(int)AudioLegend.StartGame].volume);
	}
	
	IEnumerator DoStartCoroutine() {
		uiManager.ShowInfoMessage("Play Ball!!!");
		yield return new WaitForSeconds(1f);
		uiManager.HideInfoMessage();
		yield return new WaitForSeconds(0.5f);
		gameState = GameState.InPlay; 
		yield return null;
	}

/// <summary>
/// Countdown Section
/// </summary>
	
	protected virtual void SelectNextPlayer(string playerName, int countDown) {
		// Stopping first keeps a single StartCountDown running. The broadcast reaches each
		// TeamController on this object or its children through NextPlayerIs.
		StopCountDown();
		currTeam = playerName;
		BroadcastMessage("NextPlayerIs", playerName);
		nextPlay.text = "Next Play: " + playerName;
		StartCoroutine("StartCountDown", countDown);
	}
	
	IEnumerator DelayPlayerSwitch(string playerName, int countDown) {
		// Waits 5 s after a goal, which covers ResetStadium's 4 s plus 1 s reset, before the
		// scored-on team gets the turn.
		yield return new WaitForSeconds(5f);
		GameManager.MusicPlayer = Singleton<AudioManager>.Instance.PlayVoiceOver(audioSources[(int)AudioLegend.StartGame].clip, audioSources[(int)AudioLegend.StartGame].volume);
		SelectNextPlayer(playerName, countDown);
		yield return null;
	}
	
	protected void StopCountDown() {
		currTeam = string.Empty;
		// While no countdown is running, the label shows the default count.
		countDownLabel.text = ": " + GameManager.DefaultCountDown;
		StopCoroutine("StartCountDown");
	}
	
	IEnumerator StartCountDown(int countDown) {
		int count = countDown;
		countDownLabel.text = ": " + count;
	    while (count > 0) {
			// The wait is scaled by timeScale so each tick is about one real second; at timeScale
			// 0.5, it waits 0.5 scaled seconds.
			yield return new WaitForSeconds(1f* Time.timeScale);
			if (gameState == GameState.InPlay) { // this forces the countdown to stop during pause.
	      		--count;
	       		countDownLabel.text = ": " + count;
			}
	    }
	    
	    CountDownExhausted();
	    yield return null;
	}
	
	protected virtual void CountDownExhausted() {
		GameManager.MusicPlayer = Singleton<AudioManager>.Instance.PlayVoiceOver(audioSources[(int)AudioLegend.StartGame].clip, audioSources[(int)AudioLegend.StartGame].volume);
		// currTeam is still set here, because StopCountDown has not run yet. Find returns the
		// first team with a different name, which is the opponent when there are two teams.
		string nextTeam = teams.Find(team => team.playerName != currTeam).playerName;
		
		BroadcastMessage("LostTurn",currTeam);
		    
		SelectNextPlayer(nextTeam, GameManager.DefaultCountDown);
	}
	
/// <summary>
/// Play Section
/// </summary>
	protected IEnumerator PlayCompleted(string playerName) {
		StopCountDown();
		nextPlay.text = string.Empty;
		// Polls once a second until the ball's speed is 0.05 or below, then hands the turn to the
		// team that did not just play.
		while (ball.GetComponent<Rigidbody2D>().velocity.magnitude > 0.05) {
			yield return new WaitForSeconds(1);
	    }    
	
		string nextTeam = teams.Find(team => team.playerName != playerName).playerName;
	    SelectNextPlayer(nextTeam, GameManager.DefaultCountDown);
	    yield return null;
	}
	
	protected IEnumerator ResetStadium() {
		// Players tween back to formation after 4 s, and the ball resets 1 s after that.
		yield return new WaitForSeconds(4f);
		foreach (TeamController team in teams) {
	    	team.ResetPlayers();
	    }
		yield return new WaitForSeconds(1f);
	    
	    ball.GetComponent<BallController>().Reset();
	}
	
	protected virtual void RegisterTeam(TeamController teamController) {
	    teams.Add(teamController);
		// The UI index is the registration order, so the first team registered is 0.
		uiManager.SetPlayerName(teams.Count -1, teamController.playerName);
	    Debug.Log("Team Controller: " + teamController.playerName + " Added");
	}

/// <summary>
/// Goal Section
/// </summary>
	public virtual string GoalScored(Collider2D goal) {
		for (int i = 0; i < teams.Count; i++) {
			// teams[i] owns the goal that was hit, so the point goes to the other team.
			if (teams[i].goal.GetComponent<Collider2D>() == goal) {
				BroadcastMessage("StopPlayCompletedSignal");
	    		StopCoroutine("PlayCompleted");
				BroadcastMessage("StopPlaySimulations");
				Time.timeScale = 1f;
				TeamController team = teams.Find(player => player != teams[i]);
				team.Score++;
				uiManager.UpdatePlayerScore(team.playerName);
				Camera.main.GetComponent<CameraControl>().ShakeCamera(0.5f, 5f);
				GameManager.MusicPlayer = Singleton<AudioManager>.Instance.PlayVoiceOver(audioSources[(int)AudioLegend.Goal].clip, audioSources[(int)AudioLegend.Goal].volume);
			
				StopCountDown();
				
				uiManager.CelebrateGoal();
				StartCoroutine("ResetStadium");
				
				BroadcastMessage("LostTurn",team.playerName);
			    // The scorer's turn is ended just above, and the scored-on team receives the next
			    // turn after DelayPlayerSwitch's 5 s wait.
			    StartCoroutine(DelayPlayerSwitch(teams[i].playerName, GameManager.DefaultCountDown));
			    
			    return team.playerName;
			}
		}
		
		// Returned when the collider is not any team's goal.
		return string.Empty; 
	}

	public virtual void ShowStats() {
		GameManager.UpdateStatsPanel(GameStatsPanel, teams[0].statsM);
	}

	public virtual void SyncTimers(float timer) {
	}

}
