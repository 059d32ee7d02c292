/*
 * Collects the tag and object-name strings that scripts look up, so a tag renamed in the editor
 * needs a change in one place. Unity matches tags case-sensitively, so each value must match the
 * editor's tag exactly. "Player" and "Untagged" are two of Unity's built-in tags.
 */
using UnityEngine;

public class Tags : MonoBehaviour
{
	// Tags
	public const string ball = "ball";
	public const string target = "target";
	/// <summary>
	/// StartMultiplayerGameControl looks this tag up through a literal with the same text.
	/// </summary>
	public const string sceneController = "SceneController";
	public const string gameController = "GameController";
	public const string playerName = "PlayerName";
	public const string goal = "goal";
	public const string goal1 = "goal1";
	public const string border = "border";
	public const string fader = "fader";

	//Tag strings
	public const string sprite = "sprite";
	public const string player = "Player";
	public const string bounds = "bounds";
	public const string leftBound = "left_bound";
	public const string rightBound = "right_bound";
	public const string lowerBound = "lower_bound";
	public const string upperBound = "upper_bound";
	public const string NGUI = "NGUI";
	public const string ghost = "ghost";
	public const string lobby_statusmsg = "lobby_statusmsg";
	public const string lobby_roomlist = "lobby_roomlist";
	public const string lobby_joinroombtn = "lobby_joinroombtn";
	public const string lobby_disconnectbtn = "lobby_disconnectbtn";

	// Bluetooth
	public const string bluetooth_controller = "bluetooth_controller";
	public const string position = "position";

	//Player name
	public const string player1 = "Player1";
	/// <summary>
	/// Same text as the default team names that GameManager.SetDefaultTeamNameIfEmpty assigns.
	/// </summary>
	public const string player2 = "Player2";

	//Goals
	public const string goal2 = "goal2";

	//Winner label
	public const string go_winner_label = "GOWinnerLabel";
	public const string go_score_line = "GOScoreLine";

	//NGUI
	public const string tm_select_playbtn = "tmselect_playbtn";

	//MenuTags
	public const string popup = "Popup";

	//PayPath
	public const string transManager = "TransManager";
	public const string popupPhoneNumber = "PopupPhoneNumber";
	public const string popupErrorMsg = "PopupErrorMsg";
	public const string popupErrorMsg2 = "PopupErrorMsg2";
	public const string popupAmountField = "PopupAmountField";
	public const string popupMsg = "PopupMsg";
	public const string popupVerifyCode = "PopupVerifyCode";

	//Ads
	public const string adManager = "AdManager";

	//NGUI
	public const string tableRow = "TableRow";
	/// <summary>
	/// CULBManager finds its leaderboard by statsTable and clears old rows tagged tableRow.
	/// </summary>
	public const string statsTable = "StatsTable";
	public const string unlockBtn = "UnlockBtn";

	//Demo
	public const string demoController = "DemoController";
	public const string uiRoot = "UIRoot";
	/// <summary>
	/// LeagueController clears rows tagged LeagueRow, and LeaguePlayControl finds the league
	/// controller by the LeagueController tag.
	/// </summary>
	public const string LeagueRow = "LeagueRow";
	public const string LeagueController = "LeagueController";

	//Platform
	public const string AdMob = "AdMob";
	public const string PlatformManager = "PlatformManager";

	/// <summary>
	/// Unity's default tag for objects given no other tag.
	/// </summary>
	public const string UnTagged =  "Untagged";



}
