using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// The game's scenes and prefabs as plain placeholders: the objects, tags, layers and references
/// the scripts look up, in the order the engine creates and wakes them.
/// </summary>
public static class Scenes {
	static readonly string[] teamIcons = { "BlueTeam", "GreenTeam", "PurpleTeam", "RedTeam", "OrangeTeam", "TeamUltra" };
	static readonly string[] roles = { "Keeper", "LeftDefence", "RightDefence", "LeftAttack", "RightAttack" };
	static readonly Dictionary<string, Action<GameObject>> scenes = new Dictionary<string, Action<GameObject>> {
		{ "TitleScene", TitleScene },
		{ "TeamSelect", TeamSelect },
		{ "SettingsScene", SettingsScene },
		{ "Credits", Credits },
		{ "GameScene", GameScene },
	};

	public static GameObject playerPrefab, ballPrefab, shotLinePrefab, statsPanel, notificationPopup;

	/// <summary>
	/// Names the layers, sets the collision matrix, registers the shared prefabs and the scene
	/// loader. Ghost layers meet only each other and the walls.
	/// </summary>
	public static void Register () {
		string[] layers = { "Players", "Pitch", "Ghost", "Bounds", "GhostBall", "Regions" };
		for (int i = 0; i < layers.Length; i++) {
			LayerMask.names[8 + i] = layers[i];
		}
		int ghost = LayerMask.NameToLayer ("Ghost"), ghostBall = LayerMask.NameToLayer ("GhostBall"), bounds = LayerMask.NameToLayer ("Bounds");
		for (int a = 0; a < 32; a++) {
			for (int b = 0; b < 32; b++) {
				bool ghostly = a == ghost || a == ghostBall || b == ghost || b == ghostBall;
				bool ghostWorld = (a == ghost || a == ghostBall || a == bounds) && (b == ghost || b == ghostBall || b == bounds);
				bool queryOnly = LayerMask.names[a] == "Pitch" || LayerMask.names[a] == "Regions" || LayerMask.names[b] == "Pitch" || LayerMask.names[b] == "Regions";
				Physics2D.IgnoreLayerCollision (a, b, queryOnly || ghostly && !ghostWorld);
			}
		}
		foreach (string team in teamIcons) {
			Resources.Add ("TeamSelect/" + team, Prefab (team, icon => icon.AddComponent<SpriteRenderer> ().sprite = Sprite (team + "Icon")));
			Resources.Add ("Jerseys/" + team, Sprite (team + "Jersey"));
			Resources.Add ("Jerseys/" + team + "Alt", Sprite (team + "AltJersey"));
		}
		Resources.Add ("Player1Pos", Formation ("Player1Pos", -1));
		Resources.Add ("Player2Pos", Formation ("Player2Pos", 1));
		playerPrefab = Prefab ("Player", PlayerCounter);
		ballPrefab = Prefab ("Ball", Ball);
		shotLinePrefab = Prefab ("ShotLine", line => line.AddComponent<LineRenderer> ());
		notificationPopup = Prefab ("NotificationPopup", popup => {
			Label ("Message", popup, string.Empty, "PopupMsg");
			Button<PopupCancelControl> (popup, "OK");
		});
		statsPanel = Prefab ("GameStatsPanel", StatsPanel);
		Resources.Add ("Player", playerPrefab);
		Resources.Add ("Ball", ballPrefab);
		Engine.sceneLoader = Load;
	}

	static void Load (string scene) {
		Action<GameObject> build;
		if (!scenes.TryGetValue (scene, out build)) {
			throw new ArgumentException ("Scene " + scene + " is not in this build");
		}
		build (UIRoot ());
	}

	static GameObject Formation (string name, int side) {
		float[,] spots = { { 7, 0 }, { 5, 2 }, { 5, -2 }, { 2, 1.5f }, { 2, -1.5f } };
		return Prefab (name, formation => {
			for (int i = 0; i < roles.Length; i++) {
				// Seen from each team's own goal, left and right swap sides between the two.
				GameObject spot = Make (roles[i], formation, "position").At (side * spots[i, 0], -side * spots[i, 1]);
				spot.AddComponent<Role> ().role = roles[i];
			}
		});
	}

	static void PlayerCounter (GameObject player) {
		player.tag = "Player";
		player.layer = LayerMask.NameToLayer ("Players");
		Rigidbody2D body = player.AddComponent<Rigidbody2D> ();
		body.drag = 2f;
		body.angularDrag = 1f;
		player.AddComponent<CircleCollider2D> ().radius = 0.4f;
		player.AddComponent<PlayerController> ();
		Sound (player, "Kick", 0.3f);
		Make ("Sprite", player, "sprite").AddComponent<SpriteRenderer> ();
		GameObject target = Make ("Target", player, "target");
		target.AddComponent<SpriteRenderer> ().sprite = Sprite ("Target");
		target.SetActive (false);
	}

	static void Ball (GameObject ball) {
		ball.tag = "ball";
		Rigidbody2D body = ball.AddComponent<Rigidbody2D> ();
		body.mass = 0.5f;
		body.drag = 1.2f;
		ball.AddComponent<CircleCollider2D> ().radius = 0.25f;
		ball.AddComponent<SpriteRenderer> ().sprite = Sprite ("Ball");
		ball.AddComponent<BallController> ();
	}

	static void StatsPanel (GameObject panel) {
		CULBManager manager = panel.AddComponent<CULBManager> ();
		string[] stats = { "LBGamesPlayed", "LBWins", "LBDraws", "LBLosses", "LB_GS", "LB_GC", "LB_GD", "LBPoints" };
		foreach (string stat in stats) {
			Label (stat, panel, "0");
		}
		Label ("YourRank", panel, string.Empty);
		Make ("StatsTable", panel, "StatsTable").AddComponent<UITable> ();
		manager.LBTableRow = Prefab ("TableRow", row => {
			row.tag = "TableRow";
			Label ("1Rank", row, string.Empty);
			Label ("2Name", row, string.Empty);
			Label ("3Score", row, string.Empty);
		});
		manager.FBButton = Button<CUConnectToFacebook> (panel, "Connect").gameObject;
		Button<LBExitControl> (panel, "Close");
	}

	static void TitleScene (GameObject ui) {
		GameObject title = Make ("TitleMenu", null, "GameController");
		Sound (title, "TitleMusic", 120f, 0.8f);
		TitleMenuController menu = title.AddComponent<TitleMenuController> ();
		menu.GameStatsPanel = statsPanel;
		Make ("IAPController").AddComponent<IAPController> ();
		Make ("FBConnector").AddComponent<FBConnector> ();
		Make ("PushManager").AddComponent<PushManager> ();
		Make ("PlatformManager", null, "PlatformManager").AddComponent<PlatformManager> ();
		Label ("CoinBalance", ui, string.Empty).gameObject.AddComponent<CoinBalanceListener> ();
		Button<NewGameControl> (ui, "New Game");
		Button<OnlineGameControl> (ui, "Online Game");
		Button<MultiplayerGameControl> (ui, "Multiplayer");
		menu.BluetoothButton = Button<BluetoothGameControl> (ui, "Bluetooth Game").gameObject;
		menu.BluetoothButton.GetComponent<BluetoothGameControl> ().NotificationPopup = notificationPopup;
		Button<LeagueGamesControl> (ui, "League");
		Button<SettingsBtnControl> (ui, "Settings");
		Button<GoToCreditsControl> (ui, "Credits");
		Button<GoToLBControl2> (ui, "Stats");
		Button<FBInviteControl> (ui, "Invite Friends").NotPopup = notificationPopup;
		Button<RateUsControl> (ui, "Rate Us");
		Button<ExitControl> (ui, "Exit");
		GameObject ads = Make ("DynamicAdLoader", ui);
		ads.AddComponent<DynamicAdLoader> ().adUrl = new Uri (System.IO.Path.Combine (AppContext.BaseDirectory, "Assets", "blank-ad.png")).AbsoluteUri;
		Make ("LogoSlot", ads).AddComponent<SpriteRenderer> ().gameObject.AddComponent<LogoSlot> ();
		Make ("LogoSlotFlipped", ads).AddComponent<SpriteRenderer> ().gameObject.AddComponent<LogoSlot> ().flip = true;
		Fader (ui);
	}

	static void TeamSelect (GameObject ui) {
		GameObject controller = Make ("SceneController", null, "SceneController");
		TeamSelectController select = controller.AddComponent<TeamSelectController> ();
		select.weightSlider = Slider ("WeightSlider", ui);
		select.powerSlider = Slider ("PowerSlider", ui);
		select.frictionSlider = Slider ("FrictionSlider", ui);
		select.spinSlider = Slider ("SpinSlider", ui);
		select.teamNameLabel = Label ("TeamName", ui, string.Empty);
		select.teamIconPos = Make ("TeamIconPos", ui).At (0, 1).transform;
		select.lockIcon = Make ("LockIcon", ui);
		select.lockIcon.AddComponent<SpriteRenderer> ().sprite = Sprite ("Lock");
		UnlockItemControl unlock = Button<UnlockItemControl> (ui, "Unlock", null, "UnlockBtn");
		unlock.NotificationPopup = notificationPopup;
		select.unlockBtn = unlock.GetComponent<UIButton> ();
		GameObject transactions = Make ("TransManager", null, "TransManager");
		transactions.AddComponent<TSTeamPicker> ();
		transactions.AddComponent<TransactionController> ().NotificationPopup = notificationPopup;
		Button<ArrowControl> (ui, "<", "LeftArrowControl").incrementer = -1;
		Button<ArrowControl> (ui, ">", "RightArrowControl").incrementer = 1;
		Make ("PlayerName", ui, "PlayerName").AddComponent<UIInput> ();
		Button<StartGameControl> (ui, "Play", null, "tmselect_playbtn").lockedNotPopup = Prefab ("LockedPopup", popup => {
			Label ("Message", popup, "This team is locked. Unlock it with coins?", "PopupMsg");
			Button<IndirectUnlockItemControl> (popup, "Unlock");
			Button<CancelControl> (popup, "Cancel");
		});
		Label ("CoinBalance", ui, string.Empty).gameObject.AddComponent<CoinBalanceListener> ();
		Button<TMBackButton> (ui, "Back");
		Fader (ui);
	}

	static void SettingsScene (GameObject ui) {
		GameObject settings = Make ("Settings", ui);
		Sound (settings, "TitleMusic", 120f, 0.8f);
		HandleSettingsChange change = settings.AddComponent<HandleSettingsChange> ();
		change.difficultySlider = Slider ("DifficultySlider", ui);
		change.musicOnSlider = Slider ("MusicSlider", ui);
		change.soundFXSlider = Slider ("SoundFXSlider", ui);
		change.timeLimitChangeSlider = Slider ("TimeLimitSlider", ui);
		Button<TMBackButton> (ui, "Back");
		Fader (ui);
	}

	static void Credits (GameObject ui) {
		Label ("CreditsText", ui, "TableSoccer by EvviLia");
		Button<TMBackButton> (ui, "Back");
		Fader (ui);
	}

	static void GameScene (GameObject ui) {
	}
}
