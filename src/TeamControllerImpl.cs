using UnityEngine;
using System.Collections;

/// <summary>
/// The classic team, played by touch on this phone. The computer and Bluetooth teams build on it
/// and replace its Start, formation and attributes with their own.
/// </summary>
public class TeamControllerImpl : TeamController {

	void Start () {
		GameManager.SetDefaultTeamNameIfEmpty ();
		playerName = GameManager.GetPlayerName ();
		statsM = new Stats (playerName);
		ball = GameObject.FindGameObjectWithTag ("ball");

		LoadFormation (true);
		players = new GameObject[formation.Length];
		teamJersey = GameManager.PlayerTeamAttributes.teamIcon.name.Replace ("(Clone)", string.Empty);
		for (int i = 0; i < players.Length; i++) {
			players[i] = Instantiate (playerPrefab, formation[i].position, formation[i].rotation) as GameObject;
			// "Player1" marks the human team; the computer looks its opponents up by this tag.
			players[i].tag = "Player1";
			LoadPlayerAttributes (players[i]);
			players[i].GetComponent<PlayerController> ().LoadTeamSkin (teamJersey);
			players[i].GetComponent<PlayerController> ().role = formation[i].gameObject.GetComponent<Role> ().role;
		}
		RequestRegisterTeam ();
	}

	protected override void LoadPlayerAttributes (GameObject player) {
		player.GetComponent<Rigidbody2D> ().mass = GameManager.PlayerTeamAttributes.GetAttributeValue ("weight");
		forceMultiplier = (int)(baseForceMultiplier * GameManager.PlayerTeamAttributes.GetAttributeValue ("power"));
		player.GetComponent<Rigidbody2D> ().drag = GameManager.PlayerTeamAttributes.GetAttributeValue ("friction");
		player.GetComponent<Rigidbody2D> ().angularDrag = 5.0f - GameManager.PlayerTeamAttributes.GetAttributeValue ("spin");
	}

	protected override string LoadFormation (bool isPlayerOne) {
		GameObject formationObject = Instantiate (Resources.Load ("Player1Pos")) as GameObject;
		GameObject[] positions = formationObject.GetChildrenWithTag ("position");
		formation = new Transform[positions.Length];
		for (int i = 0; i < positions.Length; i++) {
			formation[i] = positions[i].transform;
		}
		// Deactivated after reading, so the computer team's scene-wide search for "position"
		// objects finds only its own formation.
		formationObject.SetActive (false);
		return "Player1Pos";
	}

	/// <summary>
	/// One shot a turn: the team stops playing, waits until the kicked counter comes to rest, then
	/// lets the game controller hand over the turn once the ball has stopped too.
	/// </summary>
	protected override IEnumerator SignalPlayCompleted () {
		myTurn = false;
		yield return new WaitForSeconds (0.5f);
		while (currPlayer != null && currPlayer.GetComponent<Rigidbody2D> ().velocity.magnitude > 0.05f) {
			yield return new WaitForSeconds (0.5f);
		}
		gameController.StartCoroutine ("PlayCompleted", playerName);
	}

	public override void UpdateScores (TeamController other) {
		statsM.UpdateStats (this, other);
	}
}
