/*
 * Builds every scene by name, and the prefabs they share, out of Build's helpers. Register runs
 * once before any scene loads: it names layers, sets which layers collide, fills Resources and the
 * static prefab fields, then installs Load as the engine's scene loader. Each load makes a fresh
 * camera and UI root through UIRoot and hands the root to that scene's builder, which parents
 * widgets under it and leaves most controllers at the top level. Prefabs made inside a builder,
 * such as PauseMenu or LockedPopup, are made again on every load.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using static Build;

/// <summary>
/// The game's scenes and prefabs as plain placeholders: the objects, tags, layers and references
/// the scripts look up, in the order the engine creates and wakes them.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Each name yields an icon prefab and two jersey sprites under Resources in Register.
	/// </summary>
	static readonly string[] teamIcons = { "BlueTeam", "GreenTeam", "PurpleTeam", "RedTeam", "OrangeTeam", "TeamUltra" };
	/// <summary>
	/// The order matches the rows of Formation's spots table: Keeper takes row 0, RightAttack row
	/// 4.
	/// </summary>
	static readonly string[] roles = { "Keeper", "LeftDefence", "RightDefence", "LeftAttack", "RightAttack" };
	/// <summary>
	/// Keys are the scene names that reach Load; any other name makes Load throw.
	/// </summary>
	static readonly Dictionary<string, Action<GameObject>> scenes = new Dictionary<string, Action<GameObject>> {
		{ "TitleScene", TitleScene },
		{ "TeamSelect", TeamSelect },
		{ "SettingsScene", SettingsScene },
		{ "Credits", Credits },
		{ "GameScene", GameScene },
		{ "LeagueScene", LeagueScene },
		{ "BluetoothLobby", BluetoothLobby },
		{ "BTGameScene", BTGameScene },
	};

	/// <summary>The Bluetooth link's setting: where the hosting phone listens (this machine).</summary>
	public static string linkAddress = "localhost";
	/// <summary>
	/// Program's --link argument overrides this and linkAddress before Register runs;
	/// BluetoothLobby copies both into its controller on each load.
	/// </summary>
	public static int linkPort = 25000;

	/// <summary>
	/// Set once by Register and read by every later scene, so Register has to run before the first
	/// load.
	/// </summary>
	public static GameObject playerPrefab, ballPrefab, shotLinePrefab, statsPanel, notificationPopup;

	/// <summary>
	/// Names the layers, sets the collision matrix, registers the shared prefabs and the scene
	/// loader. Ghost layers meet only each other and the walls.
	/// </summary>
	public static void Register () {
		// The names take indices 8 to 13 in this order, so Players is 8 and Regions is 13.
		string[] layers = { "Players", "Pitch", "Ghost", "Bounds", "GhostBall", "Regions" };
		for (int i = 0; i < layers.Length; i++) {
			LayerMask.names[8 + i] = layers[i];
		}
		int ghost = LayerMask.NameToLayer ("Ghost"), ghostBall = LayerMask.NameToLayer ("GhostBall"), bounds = LayerMask.NameToLayer ("Bounds");
		// Every ordered pair is visited and the rule is symmetric. Pitch and Regions collide with
		// nothing. Otherwise a pair involving Ghost or GhostBall collides only when both sides are
		// Ghost, GhostBall or Bounds: Ghost with Bounds collides, Ghost with Players or Default
		// does not, and Players with Bounds collides.
		for (int a = 0; a < 32; a++) {
			for (int b = 0; b < 32; b++) {
				bool ghostly = a == ghost || a == ghostBall || b == ghost || b == ghostBall;
				bool ghostWorld = (a == ghost || a == ghostBall || a == bounds) && (b == ghost || b == ghostBall || b == bounds);
				bool queryOnly = LayerMask.names[a] == "Pitch" || LayerMask.names[a] == "Regions" || LayerMask.names[b] == "Pitch" || LayerMask.names[b] == "Regions";
				Physics2D.IgnoreLayerCollision (a, b, queryOnly || ghostly && !ghostWorld);
			}
		}
		foreach (string team in teamIcons) {
			// The lambda captures the foreach variable, which is fresh on each pass, so each icon
			// gets its own team's sprite.
			Resources.Add ("TeamSelect/" + team, Prefab (team, icon => icon.AddComponent<SpriteRenderer> ().sprite = Sprite (team + "Icon")));
			Resources.Add ("Jerseys/" + team, Sprite (team + "Jersey"));
			Resources.Add ("Jerseys/" + team + "Alt", Sprite (team + "AltJersey"));
		}
		// Side -1 puts Player1's spots at negative x, the left half; side 1 mirrors them for
		// Player2.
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
		// Registered in Resources as well as kept in the fields, so the same templates are
		// reachable by name.
		Resources.Add ("Player", playerPrefab);
		Resources.Add ("Ball", ballPrefab);
		Engine.sceneLoader = Load;
	}

	static void Load (string scene) {
		Action<GameObject> build;
		if (!scenes.TryGetValue (scene, out build)) {
			throw new ArgumentException ("Scene " + scene + " is not in this build");
		}
		// UIRoot runs first, so the builder gets the root and Pitch can find the new camera by
		// tag.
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

	/// <summary>
	/// The Sprite child is tagged sprite and gets no sprite here; the Target child has its marker
	/// sprite but starts inactive.
	/// </summary>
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
		// Each stat label is named after its stat key and starts at 0; YourRank starts empty.
		CULBManager manager = panel.AddComponent<CULBManager> ();
		string[] stats = { "LBGamesPlayed", "LBWins", "LBDraws", "LBLosses", "LB_GS", "LB_GC", "LB_GD", "LBPoints" };
		foreach (string stat in stats) {
			Label (stat, panel, "0");
		}
		Label ("YourRank", panel, string.Empty);
		Make ("StatsTable", panel, "StatsTable").AddComponent<UITable> ();
		// A Prefab inside GameStatsPanel's fill; Build.Prefab puts buildingAssets back to true
		// afterwards, so the rest of the panel is still built as an asset.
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
		// The label's object also carries CoinBalanceListener; TeamSelect builds the same pair.
		Label ("CoinBalance", ui, string.Empty).gameObject.AddComponent<CoinBalanceListener> ();
		Button<NewGameControl> (ui, "New Game");
		Button<OnlineGameControl> (ui, "Online Game");
		// The field takes the button's object, and the script on it is then given the shared
		// notification popup.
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
		// Path.Combine and Uri turn the file's path under the application's base directory into a
		// file URI.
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
		// Tagged UnlockBtn; the controller keeps its UIButton rather than the UnlockItemControl
		// script.
		UnlockItemControl unlock = Button<UnlockItemControl> (ui, "Unlock", null, "UnlockBtn");
		unlock.NotificationPopup = notificationPopup;
		select.unlockBtn = unlock.GetComponent<UIButton> ();
		GameObject transactions = Make ("TransManager", null, "TransManager");
		transactions.AddComponent<TSTeamPicker> ();
		transactions.AddComponent<TransactionController> ().NotificationPopup = notificationPopup;
		// Explicit names keep the two ArrowControl buttons apart: both would otherwise be named
		// ArrowControl, and a click by name finds just one.
		Button<ArrowControl> (ui, "<", "LeftArrowControl").incrementer = -1;
		Button<ArrowControl> (ui, ">", "RightArrowControl").incrementer = 1;
		// The type command fills this UIInput through its object name, PlayerName.
		Make ("PlayerName", ui, "PlayerName").AddComponent<UIInput> ();
		// The LockedPopup prefab is built on each load of this scene and stored in the Play
		// button's lockedNotPopup.
		Button<StartGameControl> (ui, "Play", null, "tmselect_playbtn").lockedNotPopup = Prefab ("LockedPopup", popup => {
			// Untagged: the store finds the notification popup's label by its tag PopupMsg while this one closes.
			Label ("Message", popup, "This team is locked. Unlock it with coins?");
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
		// The sliders sit under the UI root and are wired straight into the handler's fields;
		// their object names are what the slide command uses.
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

	static void LeagueScene (GameObject ui) {
		LeagueController league = Make ("LeagueController", null, "LeagueController").AddComponent<LeagueController> ();
		league.LeagueTable = Make ("LeagueTable", ui);
		league.LeagueTable.AddComponent<UIGrid> ();
		// Each row carries one label per column, named after the column, and is tagged LeagueRow.
		league.LeagueRowPrefab = Prefab ("LeagueRow", row => {
			row.tag = "LeagueRow";
			foreach (string column in new[] { "PlayerName", "LBGamesPlayed", "LBWins", "LBDraws", "LBLosses", "LB_GS", "LB_GC", "LB_GD", "LBPoints" }) {
				Label (column, row, string.Empty);
			}
		});
		Button<LeaguePlayControl> (ui, "Play");
		Button<TMBackButton> (ui, "Back");
		Fader (ui);
	}

	/// <summary>
	/// The match against the computer. The pitch spans x -8..8 and y -4.5..4.5; the human defends
	/// the left goal and the computer the right one.
	/// </summary>
	static void GameScene (GameObject ui) {
		// Both goals share the tag goal; goals[0] is the left goal, handed to the human team, and
		// goals[1] the right one, for the computer.
		GameObject[] goals = Pitch ("goal", "goal");
		GameObject game = Match<GameControllerImpl> (ui);
		Team<TeamControllerImpl> ("HumanTeam", game).goal = goals[0];
		Team<AITeamController> ("ComputerTeam", game).goal = goals[1];
		Tutorial ();
		Fader (ui);
	}

	static void BluetoothLobby (GameObject ui) {
		BTLobbyController lobby = Make ("BTLobbyController").AddComponent<BTLobbyController> ();
		lobby.address = linkAddress;
		lobby.port = linkPort;
		lobby.status = Label ("Status", ui, "Host a game, or join the other phone's.");
		// The strings Host and Join name the lobby controller's methods that the buttons call when
		// clicked.
		Button (ui, "HostButton", "Host", lobby, "Host");
		Button (ui, "JoinButton", "Join", lobby, "Join");
		Button<BTLobbyBackBtn> (ui, "Back");
		Fader (ui);
	}

	/// <summary>
	/// The Bluetooth match: this phone's team and a proxy for the other phone's. The hosting phone
	/// plays from the left goal (goal1), the joining one from the right (goal2).
	/// </summary>
	static void BTGameScene (GameObject ui) {
		Pitch ("goal1", "goal2");
		GameObject game = Match<BTGameController> (ui);
		game.AddComponent<NetworkView> ();
		Team<BTTeamController> ("BTTeamController", game);
		// The game controller turns it on when it starts.
		Team<BTTeamControllerProxy> ("BTTeamControllerProxy", game).enabled = false;
		Fader (ui);
	}

	// A team under the game controller, with the counter and shot line prefabs.
	static T Team<T> (string name, GameObject game) where T : TeamController {
		// Made as a child of the game controller object; both prefab fields come from Register.
		T team = Make (name, game).AddComponent<T> ();
		team.playerPrefab = playerPrefab;
		team.shotLinePrefab = shotLinePrefab;
		return team;
	}

	// The pitch, its walls and the two goals (left, right) with their tags.
	static GameObject[] Pitch (string leftGoalTag, string rightGoalTag) {
		// Adds CameraControl to the camera UIRoot made for this load, found by its MainCamera tag.
		GameObject.FindGameObjectWithTag ("MainCamera").AddComponent<CameraControl> ();
		GameObject pitch = Make ("Pitch");
		// The 16 x 9 trigger on Pitch matches the playing area; the top and bottom walls, centred
		// at y ±5 with height 1, have inner faces at ±4.5.
		Box<BoxCollider2D> ("Border", pitch, 0, 0, 16, 9, "Pitch", true, "border");
		Box<BoxCollider2D> ("TopWall", pitch, 0, 5, 21, 1, "Bounds");
		Box<BoxCollider2D> ("BottomWall", pitch, 0, -5, 21, 1, "Bounds");
		GameObject[] goals = new GameObject[2];
		for (int i = 0; i < 2; i++) {
			int side = i == 0 ? -1 : 1;
			// For the right end (side 1): end walls span x 8 to 9 and y 1.4 to 4.5 and -4.5 to
			// -1.4, leaving a mouth 2.8 high; goal sides cover y 1.4 to 1.9 out to x 9.5, and the
			// back wall closes x 9.5 to 10.
			Box<BoxCollider2D> ("EndWall", pitch, side * 8.5f, 2.95f, 1, 3.1f, "Bounds");
			Box<BoxCollider2D> ("EndWall", pitch, side * 8.5f, -2.95f, 1, 3.1f, "Bounds");
			Box<BoxCollider2D> ("GoalSide", pitch, side * 8.75f, 1.65f, 1.5f, 0.5f, "Bounds");
			Box<BoxCollider2D> ("GoalSide", pitch, side * 8.75f, -1.65f, 1.5f, 0.5f, "Bounds");
			Box<BoxCollider2D> ("GoalBack", pitch, side * 9.75f, 0, 0.5f, 3.8f, "Bounds");
			// The goal trigger spans x 8.6 to 9.5 and y -1.4 to 1.4 on Default, a layer the ghost
			// layers ignore, so only non-ghost colliders reach it.
			goals[i] = Box<BoxCollider2D> (i == 0 ? "LeftGoal" : "RightGoal", pitch, side * 9.05f, 0, 0.9f, 2.8f, "Default", true, i == 0 ? leftGoalTag : rightGoalTag).gameObject;
		}
		Regions (pitch);
		return goals;
	}

	// The GameController object with its sounds, the HUD, pause menu and game-over panels.
	static GameObject Match<T> (GameObject ui) where T : GameController {
		GameObject hud = Make ("HUD", ui);
		GameObject game = Make ("GameController", null, "GameController");
		// One child and source per AudioLegend name, in enum order, so
		// sources[(int)AudioLegend.Music] is the music; Music gets a clip of length 120 and the
		// rest 2.
		string[] sounds = Enum.GetNames (typeof (AudioLegend));
		AudioSource[] sources = new AudioSource[sounds.Length];
		for (int i = 0; i < sounds.Length; i++) {
			sources[i] = Sound (Make (sounds[i], game), sounds[i], i == (int)AudioLegend.Music ? 120f : 2f);
		}
		T controller = game.AddComponent<T> ();
		controller.audioSources = sources;
		controller.ballPrefab = ballPrefab;
		controller.nextPlay = Label ("NextPlay", hud, string.Empty);
		controller.countDownLabel = Label ("CountDown", hud, string.Empty);
		// Built for each match because its buttons target this controller: Resume calls
		// ResumeGame(true) and Exit calls ExitGame.
		controller.PauseMenuPrefab = Prefab ("PauseMenu", menu => {
			Label ("Paused", menu, "Paused", "PopupMsg");
			Button (menu, "ResumeButton", "Resume", controller, "ResumeGame", true);
			Button (menu, "ExitButton", "Exit", controller, "ExitGame");
		});
		controller.GameOverPanel = Prefab ("WinPanel", panel => GameOverPanel (panel, "You Win!"));
		controller.loseGOPanel = Prefab ("LosePanel", panel => GameOverPanel (panel, "Game Over"));
		controller.GameStatsPanel = statsPanel;
		// The controls hide while the player aims; scores and clocks stay in view.
		GameObject controls = Make ("Controls", hud);
		Button (controls, "PauseButton", "Pause", controller, "PauseGame", true);

		UIManager manager = game.AddComponent<UIManager> ();
		manager.uiPanel = controls;
		manager.playerNameLabels = new[] { Label ("Player1Name", hud, string.Empty), Label ("Player2Name", hud, string.Empty) };
		manager.playerScoreLabels = new[] { Label ("Player1Score", hud, string.Empty), Label ("Player2Score", hud, string.Empty) };
		manager.timerLabel = Label ("Timer", hud, string.Empty);
		manager.infoMessage = Label ("InfoMessage", ui, string.Empty);
		return game;
	}

	/// <summary>
	/// A 4 x 3 grid over the pitch plus the human's goal mouth. The scores favour the computer
	/// (attacking toward -x): the ball near the human's goal, attackers forward, defenders and
	/// keeper back toward the right goal.
	/// </summary>
	static void Regions (GameObject pitch) {
		// Each array gives one value per column, left to right; column c covers x -8+4c to -4+4c
		// and row r covers y -4.5+3r to -1.5+3r.
		int[] ball = { 10, 6, 3, 1 }, attack = { 4, 5, 3, 1 }, defend = { 0, 1, 4, 5 }, keeper = { 0, 0, 0, 10 };
		GameObject regions = Make ("Regions", pitch);
		for (int column = 0; column < 4; column++) {
			for (int row = 0; row < 3; row++) {
				int centre = row == 1 ? 1 : 0;
				RegionScores scores = Box<RegionScores> ("Region", regions, -6 + 4 * column, -3 + 3 * row, 4, 3, "Regions", true);
				// Integer division trims the side rows: column 0 gives 10 in the centre and 10 - 3
				// = 7 above and below, column 1 gives 6 and 4, column 2 gives 3 and 2, column 3
				// gives 1 in every row.
				scores.ballScore = ball[column] - (1 - centre) * (ball[column] / 3);
				// The centre row adds 1, so column 0 scores 5 there and 4 in the other rows.
				scores.attackScore = attack[column] + centre;
				scores.defendScore = defend[column];
				// Only column 3 gets a keeper value: 10 + 3 = 13 in its centre cell and 3 in the
				// side cells; every other cell gets 0.
				scores.keeperScore = keeper[column] * (centre == 1 ? 1 : 0) + (column == 3 ? 3 : 0);
			}
		}
		// Only the left goal mouth, x -9.5 to -8 and y -1.4 to 1.4, is added, and only its
		// ballScore is set.
		Box<RegionScores> ("GoalMouth", regions, -8.75f, 0, 1.5f, 2.8f, "Regions", true).ballScore = 20;
	}

	static void GameOverPanel (GameObject panel, string title) {
		Label ("Title", panel, title);
		// The score line and winner labels are found by tag; the win and lose panels differ only
		// in title.
		Label ("ScoreLine", panel, string.Empty, "GOScoreLine");
		Label ("Winner", panel, string.Empty, "GOWinnerLabel");
		Button<GoToLBControl> (panel, "Stats");
		Button<TMBackButton> (panel, "Menu");
	}

	// The first-run tutorial; it turns itself off when the player has seen it.
	static void Tutorial () {
		DemoController demo = Make ("DemoController", null, "DemoController").AddComponent<DemoController> ();
		// Every tutorial piece is a prefab; the counter, ball and shot line reuse Register's
		// shared ones.
		demo.finger = Prefab ("Finger", finger => {
			finger.AddComponent<SpriteRenderer> ().sprite = Sprite ("Finger");
			finger.AddComponent<Animator> ();
			finger.AddComponent<FingerController> ();
		});
		demo.player = playerPrefab;
		demo.ball = ballPrefab;
		demo.title = Prefab ("TutorialTitle", title => title.AddComponent<UILabel> ().text = "How to play");
		demo.instructions = Prefab ("Instructions", label => label.AddComponent<UILabel> ());
		demo.nextButton = Prefab ("TutNextControl", button => TutorialButton<TutNextControl> (button, "Next"));
		demo.skipButton = Prefab ("TutSkipControl", button => TutorialButton<TutSkipControl> (button, "Skip"));
		demo.shotLine = shotLinePrefab;
	}

	/// <summary>
	/// Unlike Build.Button, no name is set: the object keeps the prefab's name, such as
	/// TutNextControl, and also gets a UISprite.
	/// </summary>
	static void TutorialButton<T> (GameObject button, string caption) where T : MonoBehaviour {
		button.AddComponent<UISprite> ();
		button.AddComponent<UIButton> ();
		Label ("Label", button, caption);
		button.AddComponent<T> ();
	}
}
