/*
 * Runs a two-device match over Unity's legacy networking. The server device owns the ball, the
 * physics and the turn order, and the client mirrors them. Every message is a string "Name|json"
 * split on its first '|' and sent by RPC to the other device through one of two channels.
 * SendToRemoteProxy reaches ReceiveOnRemoteProxy, which drives the proxy team standing for the
 * other device. SendRemoteMessage reaches ReceiveRemoteMessage, which drives this controller and
 * the local team. The server starts the game once two teams are registered and sends turn changes,
 * goals and countdown ends, which the client applies without sending them back.
 */
using UnityEngine;
using System.Collections.Generic;

/**********************************
 * Top class which controls the game.
 * Handles events such as goals, game start and game over.
 * Specific behaviors implmented in inherited classes
 * **********************************/
public class BTGameController : GameController{

	/// <summary>
	/// Team standing for the other device's player, found by FindControllers when the first RPC
	/// arrives.
	/// </summary>
	private BTTeamControllerProxy proxyController;

	/// <summary>
	/// This device's own team, also filled by FindControllers; GameOver compares its score with the
	/// proxy's.
	/// </summary>
	private BTTeamController controller;

    void Awake()
    {

        //play the music and keep reference to the source
        GameManager.MusicPlayer = Singleton<AudioManager>.Instance.PlayMusic(audioSources[(int)AudioLegend.Music].clip, audioSources[(int)AudioLegend.Music].volume);

        // Add consumable until BT-Game is over
        Soomla.Store.StoreInventory.TakeItem("bluetooth_play", 1);
    }

	//initialize teams
	void Start () {
		this.gameState = GameState.Loading;
		uiManager = GetComponent<UIManager> ();
		CameraNorm = Camera.main.transform.position;
		border = GameObject.FindGameObjectWithTag ("border");
		teams = new List<TeamController> ();

		// Only the server creates the ball; Network.Instantiate gives the client a copy, which
		// StartGame(string) later finds by its tag.
		if (Network.isServer) {
			ball = Network.Instantiate (ballPrefab, Vector3.zero, Quaternion.identity, 0) as GameObject;
		}

		SetupBluetoothMultiplayerPlayerGame ();
	}
		
	/**********************************
	 * Network calls
	 * *********************************/
	private void SetupBluetoothMultiplayerPlayerGame () {
		// Enabling the proxy component lets Unity run its Start, which finds the game controller
		// that the proxy's team building reads.
		GetComponentInChildren<BTTeamControllerProxy> ().enabled = true;
	}

	/// <summary>
	/// Fills both team fields at once; each RPC receiver calls it while its own field is still
	/// null, so the lookups wait for the first message.
	/// </summary>
	private void FindControllers () {
		proxyController = GetComponentInChildren<BTTeamControllerProxy> ();
		controller = GetComponentInChildren<BTTeamController> ();
	}

	public void SendToRemoteProxy (string msg) {
		// Only the text between the first and second '|' travels as data; a message with no '|',
		// such as pauseGame or exitGame, sends an empty data string.
		string[] msgData = msg.Split('|');
		string msgName = msgData [0];
		string data = string.Empty;
		if (msgData.Length >= 2) {
			data = msgData [1];
		}
		Debug.Log ("==SendToRemoteProxy==");
		Debug.Log ("MsgName: " + msgName + ", data: " + data);
		// RPCMode.Others: only the other device handles the message; the sender has already acted.
		GetComponent<NetworkView> ().RPC ("ReceiveOnRemoteProxy", RPCMode.Others, msgName, data);
	}

	/// <summary>
	/// Runs on the receiving device, where the proxy stands for the sender's team; names not listed
	/// are ignored.
	/// </summary>
	[RPC]
	void ReceiveOnRemoteProxy (string msgName, string data) {
		if (proxyController == null) {
			FindControllers ();
		}
		Debug.Log ("==ReceiveRemoteProxy==");
		Debug.Log ("MsgName: " + msgName + ", data: " + data);
		switch (msgName) {
		// Server side: the client asks for its team to be built here from the attributes it sent.
		case BTMessages.proxyRegisterTeam:
			proxyController.RequestRegisterTeam (data);
			break;
		// Client side: the server's team was network-instantiated, and the proxy claims those
		// players by position.
		case BTMessages.teamRegistered:
			proxyController.LoadRemotePlayers (data);
			break;
		// Server side: the client's shot is applied to the physics here.
		case BTMessages.playCompleted:
			proxyController.DoRemotePlay (data);
			break;
		}
	}

	/// <summary>
	/// Same framing as SendToRemoteProxy, but delivered to ReceiveRemoteMessage, which acts on this
	/// controller and the local team instead of the proxy.
	/// </summary>
	public void SendRemoteMessage (string msg) {
		string[] msgData = msg.Split('|');
		string msgName = msgData [0];
		string data = string.Empty;
		if (msgData.Length >= 2) {
			data = msgData [1];
		}
		Debug.Log ("==SendRemoteMessage==");
		Debug.Log ("MsgName: " + msgName + ", data: " + data);
		GetComponent<NetworkView> ().RPC ("ReceiveRemoteMessage", RPCMode.Others, msgName, data);
	}

	/// <summary>
	/// The handlers called here are the ones the local device also runs, reached with broadcast
	/// false or behind Network.isServer checks, so nothing is sent back.
	/// </summary>
	[RPC]
	void ReceiveRemoteMessage (string msgName, string data) {
		if (controller == null) {
			FindControllers ();
		}
		Debug.Log ("==ReceiveRemoteMessage==");
		Debug.Log ("MsgName: " + msgName + ", data: " + data);
		switch (msgName) {
		case BTMessages.startGame:
			StartGame (data);
			break;
		case BTMessages.nextPlayer:
			// JSON numbers arrive as floats and countDown is cast back to int, e.g. 10.0 becomes
			// 10.
			JSONObject json = new JSONObject (data);
			string playerName = json ["PlayerName"].str;
			int countDown = (int)json ["countDown"].f;
			SelectNextPlayer (playerName, countDown);
			break;
		// Client side: the server built this device's team, and the local team claims those
		// players and registers.
		case BTMessages.proxyTeamRegistered:
			controller.LoadRemotePlayers (data);
			break;
		case BTMessages.syncTimer:
			JSONObject timerData = new JSONObject (data);
			uiManager.SetTimer (timerData ["timer"].f);
			break;
		// false keeps the pause from being echoed back to the device that sent it.
		case BTMessages.pauseGame:
			PauseGame (false);
			break;
		case BTMessages.resumeGame:
			ResumeGame (false);
			break;
		case BTMessages.exitGame:
			NotifyOfOtherPlayerExit ();
			break;
		case BTMessages.goalScored:
			RemoteRegisterGoal (data);
			break;
		case BTMessages.controlTarget:
			ShowRemoteTargeting (data);
			break;
		case BTMessages.countDownExhausted:
			CountDownExhausted ();
			break;
		}
	}

	/// <summary>
	/// Both devices register both teams, but only the server, once the list holds two, starts the
	/// game and picks the first turn; both calls then send their result to the client.
	/// </summary>
	protected override void RegisterTeam (TeamController teamController) {
		base.RegisterTeam (teamController);
		if (teams.Count == 2 && Network.isServer) {
			StartGame ();
			//the first registered team starts the game
			SelectNextPlayer (teams [0].playerName, GameManager.DefaultCountDown);
		}
	}

	/// <summary>
	/// On the server the game duration is sent as well, so StartGame(string) on the client sets its
	/// timer to the same value.
	/// </summary>
	protected override void StartGame () {
		base.StartGame ();
		if (Network.isServer) {
			JSONObject gameData = new JSONObject (JSONObject.Type.OBJECT);
			gameData.AddField ("timer", GameManager.GetGameDuration ());
			SendRemoteMessage (BTMessages.startGame + '|' + gameData.print ());
		}
	}
		
	private void NotifyOfOtherPlayerExit () {
		Debug.Log ("Notify of other player exit called");
		// The exiting phone paused first, which brought up this phone's pause menu: its text tells
		// of the exit. In other states the notice is ignored.
		if (this.gameState == GameState.Paused) {
			UILabel text = GameObject.FindGameObjectWithTag ("PopupMsg").GetComponent<UILabel> ();
			text.text = proxyController.playerName + " has exited the game...";
			GameObject resumeBtn = GameObject.Find ("ResumeButton");
			// Destroying the resume button keeps this player from resuming a match the other
			// device has left.
			Destroy (resumeBtn);
		}
	}

	/// <summary>
	/// broadcast is true for a local pause and false when the pause came from the other device, so
	/// each pause crosses the link once.
	/// </summary>
	public override void PauseGame (bool broadcast) {
		base.PauseGame (broadcast);
		if (broadcast) {
			SendRemoteMessage (BTMessages.pauseGame);
		}
	}

	public override void ResumeGame (bool broadcast) {
		base.ResumeGame (broadcast);
		if (broadcast) {
			SendRemoteMessage (BTMessages.resumeGame);
		}
	}

	/// <summary>
	/// The other device is always told; there NotifyOfOtherPlayerExit acts only if that device is
	/// paused.
	/// </summary>
	public override void ExitGame () {
		base.ExitGame ();
		SendRemoteMessage (BTMessages.exitGame);
	}

	/// <summary>
	/// Sends the local timer value; the other device sets its timer display from it without
	/// replying.
	/// </summary>
	public override void SyncTimers (float timer) {
		JSONObject timerData = new JSONObject (JSONObject.Type.OBJECT);
		timerData.AddField ("timer", timer);
		SendRemoteMessage (BTMessages.syncTimer + '|' + timerData.print ());
	}
		
	/// <summary>
	/// Remote interaction handlers for forwarded calls
	/// </summary>
	/// <param name="gameDuration">Game duration.</param>
	protected void StartGame (string gameDuration) {
		// Client counterpart of StartGame(): runs the shared start without the server-only send,
		// then reads the duration from the server's JSON.
		base.StartGame ();
		JSONObject gameData = new JSONObject (gameDuration);
		uiManager.SetTimer (gameData ["timer"].f);
		// The server made the ball; the client finds its copy for PlayCompleted and ResetStadium.
		ball = GameObject.FindGameObjectWithTag ("ball");
	}

	/// <summary>
	/// The base applies the turn on both devices; only the server forwards it, so the client's own
	/// calls from goal or countdown handling stay local.
	/// </summary>
	protected override void SelectNextPlayer (string playerName, int countDown) {
		base.SelectNextPlayer (playerName, countDown);
		if (Network.isServer) {
			JSONObject playerData = new JSONObject (JSONObject.Type.OBJECT);
			playerData.AddField ("PlayerName", playerName);
			playerData.AddField ("countDown", countDown);
			SendRemoteMessage (BTMessages.nextPlayer + '|' + playerData.print ());
		}
	}

	protected override void CountDownExhausted () {
		// Sent before the nextPlayer message that base sends, so the client ends on the server's
		// choice of team.
		if (Network.isServer) {
			SendRemoteMessage (BTMessages.countDownExhausted);
		}
		base.CountDownExhausted ();
	}

	/// <summary>
	/// Client side of a goal: repeats the server's goal effects for the named scorer, then hands
	/// the turn to the other team with the countdown the server sent. Teams are found by name, so
	/// the two names must differ.
	/// </summary>
	private void RemoteRegisterGoal (string data) {
		JSONObject scoreData = new JSONObject (data);
		string playerName = scoreData ["PlayerName"].str;
		int countDown = (int)scoreData ["countDown"].f;
		TeamController scoringTeam = teams.Find(player => player.playerName == playerName);
		scoringTeam.Score++;
		uiManager.UpdatePlayerScore (scoringTeam.playerName);
		Camera.main.GetComponent<CameraControl> ().ShakeCamera (0.5f, 5.0f);
		//Play the cheering sound if a goal was scored
		GameManager.MusicPlayer = Singleton<AudioManager>.Instance.PlayVoiceOver (audioSources [(int)AudioLegend.Goal].clip, audioSources [(int)AudioLegend.Goal].volume);

		StopCountDown ();

		uiManager.CelebrateGoal ();
		StartCoroutine("ResetStadium");
		// With two teams, the first whose name differs from the scorer is the other side, and it
		// gets the next turn.
		TeamController nextTeam = teams.Find(player => player.playerName != playerName);
		SelectNextPlayer(nextTeam.playerName, countDown);
	}

	/// <summary>
	/// Shows or hides the aim marker on the other device's player while that player drags; the
	/// named team must be a BTTeamController for the cast.
	/// </summary>
	public void ShowRemoteTargeting (string data) {
		JSONObject controlData = new JSONObject (data);
		string playerName = controlData ["PlayerName"].str;
		float posX = controlData ["PosX"].f;
		float posY = controlData ["PosY"].f;
		float posZ = controlData ["PosZ"].f;
		bool enable = controlData ["enable"].b;
		Vector3 position = new Vector3 (posX, posY, posZ);
		BTTeamController remoteController = (BTTeamController)teams.Find(player => player.playerName == playerName);
		remoteController.ActivateTarget (position, enable);
	}

	/// <summary>
	/// Only the server decides goals, so the client returns an empty name and waits for the
	/// goalScored message; the server always sends the default countdown.
	/// </summary>
	public override string GoalScored (Collider2D goal) {
		string scorerName = string.Empty;
		if (Network.isServer) {
			scorerName = base.GoalScored (goal);
			JSONObject playerData = new JSONObject (JSONObject.Type.OBJECT);
			playerData.AddField ("PlayerName", scorerName);
			playerData.AddField ("countDown", GameManager.DefaultCountDown);
			SendRemoteMessage (BTMessages.goalScored + '|' + playerData.print ());
		}
		return scorerName;
	}

	public override void GameOver () {
		base.GameOver ();

		GameObject gameOverPanelTmp;
		
		// A tie shows the losing panel: with 2 to 2 the comparison fails and loseGOPanel is used.
		if ( this.controller.Score > proxyController.Score )
			gameOverPanelTmp = GameObject.Instantiate (GameOverPanel);
		else
			gameOverPanelTmp =  GameObject.Instantiate (loseGOPanel);

		
		ShowGameOverPanel (gameOverPanelTmp);
		controller.UpdateScores (proxyController);
	}

	public override void ShowStats () {
		// Stats come from the local team, created in its Start under this device's player name.
		GameManager.UpdateStatsPanel(GameStatsPanel, controller.statsM);
	}
}
