/*
 * Names each message the two devices exchange; each is the part before the '|' in a sent message
 * and must match a case in ReceiveOnRemoteProxy or ReceiveRemoteMessage to be acted on.
 */
using UnityEngine;

public class BTMessages : MonoBehaviour {

	public const string proxyRegisterTeam = "ProxyRegisterTeam";

	public const string proxyTeamRegistered = "ProxyTeamRegistered";

	public const string teamRegistered = "TeamRegistered";

	public const string startGame = "StartGame";

	public const string nextPlayer = "NextPlayer";

	public const string playCompleted = "PlayCompleted";

	public const string syncTimer = "SyncTimer";

	public const string pauseGame = "PauseGame";

	public const string resumeGame = "ResumeGame";

	public const string exitGame = "ExitGame";

	public const string goalScored = "GoalScored";

	public const string controlTarget = "ControlTarget";

	public const string countDownExhausted = "CountDownExhausted";
}
