/*
 * Stands for the other device's team. On the server, RequestRegisterTeam builds the client's team
 * from its sent attributes, tells the client its layout and registers it, and DoRemotePlay applies
 * the client's shots. On the client, the proxy claims the server's players through the inherited
 * LoadRemotePlayers. It takes no local touch input.
 */
using UnityEngine;

public class BTTeamControllerProxy : BTTeamController {
	
	private Team teamAttributes;

	/// <summary>
	/// Replaces the inherited Start, so the proxy neither builds a team nor sends a registration of
	/// its own.
	/// </summary>
	void Start () {
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();
	}

	public void RequestRegisterTeam (string data) {
		JSONObject playerData = new JSONObject (data);
		this.playerName = playerData ["playerName"].str;
		int attribID = (int)playerData ["attribID"].f;
		teamJersey = playerData ["teamJersey"].str;
		teamAttributes = TeamList.GetTeam (attribID);
		// Players must be instantiated before teamData reads the tag of the first player and the goal
		// tag.
		string formationID = InstantiateRemoteTeam (playerData);
		JSONObject teamData = new JSONObject (JSONObject.Type.OBJECT);
		teamData.AddField ("playerName", playerName);
		teamData.AddField ("playerTag", players[0].tag);
		teamData.AddField ("goalTag", goal.tag);
		teamData.AddField ("attribID", attribID);
		teamData.AddField ("formationID", formationID);
		teamData.AddField ("teamJersey", teamJersey);
		// The client names and registers its team before the game starts, so the first turn's
		// message finds that team under its final name.
		SendMessageUpwards ("SendRemoteMessage", BTMessages.proxyTeamRegistered + '|' + teamData.print ());
		base.RequestRegisterTeam ();
	}

	/// <summary>
	/// Builds the client's team on the server with the Player2 tag and goal2; each player takes its
	/// physics from the attributes the client sent.
	/// </summary>
	protected string InstantiateRemoteTeam (JSONObject attributes) {
		string formationId = LoadFormation (false);
		FindGoalPost (false);
		players = new GameObject[formation.Length];
		Team team = TeamList.GetTeam ((int)attributes ["attribID"].f);
		if (team != null) {
			teamJersey = team.teamIcon.name.Replace ("(Clone)", string.Empty);
		} else {
			teamJersey = string.Empty;
		}

		for(int i = 0; i < players.Length; i++) {
			players[i] = Network.Instantiate(playerPrefab, formation[i].position, 
			                                 formation[i].rotation, 0) as GameObject;
			LoadRemotePlayerAttributes (players[i], attributes);
			// If the jersey equals the first team's, one Alt is appended: Lions becomes LionsAlt,
			// later slots no longer match, and the changed name is sent to the client.
			if (this != gameController.teams [0] && gameController.teams [0].teamJersey == teamJersey) {
				teamJersey = teamJersey + "Alt";
			}
			players [i].GetComponent<PlayerController> ().LoadTeamSkin (teamJersey);
			players[i].tag = "Player2";
			
			//set up first player as a keeper
			if (i == 0) {
				players [i].GetComponent<PlayerController> ().role = "keeper";
			}
		}

		return formationId;
	}

	/// <summary>
	/// Empty so the proxy ignores local touches; its shots arrive only through DoRemotePlay.
	/// </summary>
	new void FixedUpdate () {

	}

	protected void LoadRemotePlayerAttributes (GameObject player, JSONObject attributes) {
		player.GetComponent<Rigidbody2D> ().mass = Team.GetAttributeValue ("weight", attributes ["weight"].f);
		// Uses the client's power value, so DoRemotePlay scales the client's raw force as the
		// client's own attributes set it.
		forceMultiplier = (int)(baseForceMultiplier * Team.GetAttributeValue ("power", attributes ["power"].f));
		player.GetComponent<Rigidbody2D> ().drag = Team.GetAttributeValue ("friction", attributes ["friction"].f);
		player.GetComponent<Rigidbody2D> ().angularDrag = 5.0f - Team.GetAttributeValue ("spin", attributes ["spin"].f);
	}

	/// <summary>
	/// Finds the shooter at the sent position, makes it current and applies the force scaled by
	/// this proxy's multiplier, as the server does for its own shots.
	/// </summary>
	public void DoRemotePlay (string data) {
		JSONObject velocityData = new JSONObject (data);
		float posX = velocityData ["PosX"].f;
		float posY = velocityData ["PosY"].f;
		float posZ = velocityData ["PosZ"].f;
		float forceX = velocityData ["ForceX"].f;
		float forceY = velocityData ["ForceY"].f;
		Vector3 position = new Vector3 (posX, posY, posZ);
		Vector2 force = new Vector2 (forceX, forceY);
		foreach(GameObject player in players) {
			if(player.transform.position == position) {
				currPlayer = player;
				player.GetComponent<Rigidbody2D> ().AddForce (forceMultiplier * force);
				player.GetComponent<PlayerController> ().OnPlay (forceMultiplier * force.magnitude);
				Debug.Log ("==Doing Remote Play==");
				Debug.Log ("Force: " + force.x + ", " + force.y + ", force multiplier: " + forceMultiplier);
				StartCoroutine ("SignalPlayCompleted");
			}
		}
	}

	public override void UpdateScores (TeamController other) {
		
	}
}
