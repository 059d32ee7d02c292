/*
 * Drives a team on one device of a two-device match. On the server, Start builds the team with
 * Network.Instantiate, registers it and sends its layout so the client's proxy can claim the same
 * players. On the client, Start only sends this device's name and attributes; the server's proxy
 * builds the team and returns its layout to LoadRemotePlayers. During the local turn, FixedUpdate
 * turns a touch, drag and release into a shot that the server applies directly or the client sends
 * to the server's proxy. Players are matched across devices by position, so both sides load the
 * same formation prefab.
 */
using UnityEngine;
using System.Collections.Generic;

public class BTTeamController : TeamControllerImpl {

	// Use this for initialization
	void Start () {
		gameController = GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ();

		GameManager.SetDefaultTeamNameIfEmpty ();

		playerName = GameManager.GetPlayerName ();

		statsM = new Stats (playerName);
		
		// turn on the Player controlling the game
		if (Network.isServer) {
			// The server team is tagged Player1 and uses goal1; formationID is the prefab path the
			// client reloads to find the same positions.
			string formationID = InstantiateTeam (true, GameManager.PlayerTeamAttributes.attribID);
			RequestRegisterTeam ();
			JSONObject data = new JSONObject (JSONObject.Type.OBJECT);
			data.AddField ("playerName", playerName);
			data.AddField ("playerTag", players[0].tag);
			data.AddField ("goalTag", goal.tag);
			data.AddField ("attribID", GameManager.PlayerTeamAttributes.attribID);
			data.AddField ("formationID", formationID);
			data.AddField ("teamJersey", teamJersey);
			// Sent on the proxy channel: the client's proxy, standing for this team, claims the
			// players through LoadRemotePlayers.
			SendMessageUpwards ("SendToRemoteProxy", BTMessages.teamRegistered + '|' + data.print ());
		} else {
			JSONObject data = new JSONObject (JSONObject.Type.OBJECT);
			// The appended space keeps the client's team name different from the server's even
			// when both devices hold the same player name; goals and targeting find teams by name.
			data.AddField ("playerName", playerName + " ");
			data.AddField ("attribID", GameManager.PlayerTeamAttributes.attribID);
			GameObject teamIcon = GameManager.PlayerTeamAttributes.teamIcon;
			teamJersey = teamIcon.name.Replace ("(Clone)", string.Empty);
			data.AddField ("teamJersey", teamJersey);
			// The client sends raw attribute values; the server's proxy passes them through
			// Team.GetAttributeValue before using them as mass, drag and force.
			data.AddField ("weight", GameManager.PlayerTeamAttributes.weightScale);
			data.AddField ("friction", GameManager.PlayerTeamAttributes.frictionScale);
			data.AddField ("power", GameManager.PlayerTeamAttributes.powerScale);
			data.AddField ("spin", GameManager.PlayerTeamAttributes.spinScale);
			SendMessageUpwards ("SendToRemoteProxy", BTMessages.proxyRegisterTeam + '|' + data.print ());
		}
	}
	
	/// <summary>
	/// Creates one networked player per formation slot, so the other device gets copies at the same
	/// positions; the first slot becomes the keeper. Returns the formation path for the other
	/// device.
	/// </summary>
	protected string InstantiateTeam (bool isServer, int attribID) {
		string formationId = LoadFormation (isServer);
		FindGoalPost (isServer);
		players = new GameObject[formation.Length];
		GameObject teamIcon = TeamList.GetTeam (attribID).teamIcon;
		teamJersey = teamIcon.name.Replace ("(Clone)", string.Empty);
		for(int i = 0; i < players.Length; i++) {
			players[i] = Network.Instantiate(playerPrefab, formation[i].position, 
			                                 formation[i].rotation, 0) as GameObject;
			LoadPlayerAttributes (players[i]);
			if (!isServer && this != gameController.teams [0] && gameController.teams [0].teamJersey == teamJersey) {
				teamJersey = teamJersey + "Alt";
			}
			players [i].GetComponent<PlayerController> ().LoadTeamSkin (teamJersey);
			if (isServer) {
				players[i].tag = "Player1";
			} else {
				players[i].tag = "Player2";
			}

			//set up first player as a keeper
			if (i == 0) {
				players [i].GetComponent<PlayerController> ().role = "keeper";
			}
		}
		return formationId;
	}

	/// <summary>
	/// goal1 goes with the server's team and goal2 with the client's, matching the Player1 and
	/// Player2 tags.
	/// </summary>
	protected void FindGoalPost (bool isServer) {
		if (isServer) {
			goal = GameObject.FindGameObjectWithTag ("goal1");
		} else {
			goal = GameObject.FindGameObjectWithTag ("goal2");
		}
	}

	// Update is called once per frame
	new void FixedUpdate () {
		// Acts only on this team's turn: a press selects a player, holding drags the aim line, and
		// release shoots. pressPending also starts a selection and is cleared at the end of every
		// step.
		if (myTurn) {
			if(!teamHasFocus && (Input.GetMouseButtonDown(0) || pressPending)) {
				Vector2 touchPos = GameManager.GetTouchPosition2D(Input.mousePosition);
				if(SelectPlayer(touchPos)) {
					teamHasFocus = true;
					//create a line from the ball to join the users finger
					InitializeShotLineAndTarget ();
					// Shows the aim marker on the other device too; release and LostTurn hide it
					// again.
					ControlTargetOnRemote (currPlayer.transform.position, true);
				}
			}else if(teamHasFocus && Input.GetMouseButton(0)) {
				Vector2 touchPos = GameManager.GetTouchPosition2D(Input.mousePosition);
				Vector3 tmpTarget = GameManager.ConvertTo3D(touchPos);
				LineRenderer dragLine = shotLine.GetComponent<LineRenderer>();
				dragLine.SetPosition(0, currPlayer.transform.position);
				// The drawn line is capped at maxForce: with maxForce 3 and the touch 5 units
				// away, the end sits 3 units along the direction to the touch.
				if(Vector3.Distance(currPlayer.transform.position, tmpTarget) < maxForce) {
					dragLine.SetPosition(1, tmpTarget);
				}else {
					Vector3 direction = tmpTarget - currPlayer.transform.position;
					direction.Normalize();
					dragLine.SetPosition(1, currPlayer.transform.position + maxForce * direction);
				}
				lastTouchPos = tmpTarget;
			}else if(teamHasFocus && !Input.GetMouseButton(0)) {
				//release finger off the screen applying force to the ball
				Destroy(shotLine);
				ControlTargetOnRemote (currPlayer.transform.position, false);
				target.SetActive (false);
				target = null;
				
				// Releasing over the same player sends no shot and only resets the UI.
				if(currPlayer != GetSelectedPlayer(lastTouchPos)) {
					//Get the vectors here if they are moved to the top of the file ie initialized at declaration
					//all of the updates will not work correctly
					Vector2 touchPos = GameManager.GetTouchPosition2D(Input.mousePosition);
					Vector3 tmpTarget = new Vector3(touchPos.x, touchPos.y, 0);
					// Force points from the touch to the player, opposite to the drag, and its
					// length is capped at maxForce before the multiplier applies.
					Vector2 forceToApplyToPlayer = GameManager.ConvertTo2D(currPlayer.transform.position - tmpTarget);
					if(forceToApplyToPlayer.magnitude > maxForce) {
						forceToApplyToPlayer.Normalize();
						forceToApplyToPlayer = forceToApplyToPlayer * maxForce;
					}

					// Only the server runs the physics; the client sends position and unmultiplied
					// force, and the server's proxy applies its own forceMultiplier.
					if (Network.isServer) {
						currPlayer.GetComponent<Rigidbody2D>().AddForce(forceMultiplier * forceToApplyToPlayer);
						currPlayer.GetComponent<PlayerController> ().OnPlay (forceMultiplier * forceToApplyToPlayer.magnitude);
					} else {
						SendPlayToProxy (currPlayer.transform.position, forceToApplyToPlayer);
					}
					StartCoroutine ("SignalPlayCompleted");
				} else {
					SendMessageUpwards ("ResetUI");
				}
				
				teamHasFocus = false;
			}
		}
		// Cleared every step, even off-turn, so an old press does not select a player in a later
		// step.
		pressPending = false;
	}

	/// <summary>
	/// The position identifies the shooter on the server, where DoRemotePlay looks for the player
	/// at that position.
	/// </summary>
	private void SendPlayToProxy (Vector3 position, Vector2 force) {
		JSONObject play = new JSONObject (JSONObject.Type.OBJECT);
		play.AddField ("PosX", position.x);
		play.AddField ("PosY", position.y);
		play.AddField ("PosZ", position.z);
		play.AddField ("ForceX", force.x);
		play.AddField ("ForceY", force.y);
		
		SendMessageUpwards ("SendToRemoteProxy", BTMessages.playCompleted + '|' + play.print ());
	}

	/// <summary>
	/// Goes on the message channel, where ShowRemoteTargeting finds this team by playerName and the
	/// player by position.
	/// </summary>
	private void ControlTargetOnRemote (Vector3 position, bool enable) {
		JSONObject target = new JSONObject (JSONObject.Type.OBJECT);
		target.AddField ("PlayerName", playerName);
		target.AddField ("PosX", position.x);
		target.AddField ("PosY", position.y);
		target.AddField ("PosZ", position.z);
		target.AddField ("enable", enable);
		SendMessageUpwards ("SendRemoteMessage", BTMessages.controlTarget + '|' + target.print ());
	}
	
	/// <summary>
	/// Hides the other device's marker for the current player before the turn passes on.
	/// </summary>
	public override void LostTurn (string name) {
		if (currPlayer != null) {
			ControlTargetOnRemote (currPlayer.transform.position, false);
		}
		base.LostTurn (name);
	}
	
	/// <summary>
	/// Matches by position because player objects carry no shared id across devices; each player at
	/// the position is tried and target keeps the last match.
	/// </summary>
	public void ActivateTarget (Vector3 position, bool enable) {
		foreach(GameObject player in players) {
			if(player.transform.position == position) {
				Debug.Log ("==Remote Target Found==");
				Debug.Log (player.name);
				target = player.GetComponent<PlayerController> ().ControlTarget (enable);
			}
		}
	}

	protected override void LoadPlayerAttributes (GameObject player) {
		player.GetComponent<Rigidbody2D> ().mass = GameManager.PlayerTeamAttributes.GetAttributeValue ("weight");
		// Scales the team's own multiplier, so loading each player gives the same value.
		forceMultiplier = (int)(baseForceMultiplier * GameManager.PlayerTeamAttributes.GetAttributeValue ("power"));
		player.GetComponent<Rigidbody2D> ().drag = GameManager.PlayerTeamAttributes.GetAttributeValue ("friction");
		// Spin lowers angular drag from 5: a spin value of 1.5 gives 3.5.
		player.GetComponent<Rigidbody2D> ().angularDrag = 5.0f - GameManager.PlayerTeamAttributes.GetAttributeValue ("spin");
	}

	/// <summary>
	/// Both devices load Player1Pos for the server team and Player2Pos for the client team, so
	/// network copies land on the same slots.
	/// </summary>
	protected override string LoadFormation (bool isPlayerOne) {
		GameObject playerFormation;
		string formationPath = string.Empty;
		if (isPlayerOne) {
			formationPath = "Player1Pos";
		} else {
			formationPath = "Player2Pos";
		}
		playerFormation = (GameObject) Instantiate(Resources.Load(formationPath));  
		
		GameObject[] childPos = playerFormation.GetChildrenWithTag("position");
		formation = new Transform[childPos.Length];
		int nextPos = 0;
		foreach (GameObject child in childPos) {
			// The clones outlive the delayed Destroy below, which removes the original children
			// with the formation object.
			formation[nextPos] = Transform.Instantiate(child.transform); 
			nextPos++;
		}
		Destroy(playerFormation, 2.0f);
		return formationPath;
	}
	
	/// <summary>
	/// Claims network-instantiated players built on the other device: each still tagged Player
	/// whose position equals a slot of the named formation is taken, retagged and skinned, then the
	/// team registers. Retagging keeps these players out of the next call's search.
	/// </summary>
	public void LoadRemotePlayers (string data) {
		JSONObject remoteData = new JSONObject (data);
		playerName = remoteData ["playerName"].str;
		string playerId = remoteData ["playerTag"].str;
		string goalId = remoteData ["goalTag"].str;
		int attribID = (int)remoteData ["attribID"].f;
		string formationId = remoteData ["formationID"].str;
		teamJersey = remoteData ["teamJersey"].str;
		Debug.Log ("==Load Remote Players 1==");
		Debug.Log ("PlayerID: " + playerId + ", goalId: " + goalId + ", attribID: " + attribID + ", formationID: " + formationId);
		goal = GameObject.FindGameObjectWithTag (goalId);
		GameObject[] instantiatedPlayers = GameObject.FindGameObjectsWithTag ("Player");
		GameObject playerFormation = (GameObject)Instantiate(Resources.Load(formationId));
		GameObject[] childPos = playerFormation.GetChildrenWithTag("position");
		formation = new Transform[childPos.Length];
		int nextPos = 0;
		List<GameObject> players = new List<GameObject> ();
		foreach (GameObject child in childPos) {
			// The children are used directly because they are only read inside this method, before
			// the delayed Destroy.
			formation[nextPos] = child.transform; 
			//get the players that are associated with the formation
			foreach(GameObject player in instantiatedPlayers) {
				if(player.transform.position == formation[nextPos].position) {
					players.Add (player);
					// Only the local team, not the proxy subclass, loads attributes here, since
					// LoadPlayerAttributes reads this device's own team settings.
					if (GetType () == typeof(BTTeamController)) {
						LoadPlayerAttributes (player);
					}
					player.tag = playerId;
					player.GetComponent<PlayerController> ().LoadTeamSkin (teamJersey);
				}
			}
			nextPos++;
		}
		this.players = players.ToArray ();
		Debug.Log ("==Load Remote Players 3==");
		Debug.Log ("Players Count: " + this.players.Length + ", AllPlayers Count: " + instantiatedPlayers.Length);
		RequestRegisterTeam ();
		Destroy(playerFormation, 2.0f);
	}
}
