/*
 * Base for one team's touch input and shot logic. On the team's turn, a press on one of its
 * counters selects that counter and shows an aim line and a target. Holding the press draws the
 * line from the counter toward the touch, capped at maxForce units. Releasing away from the
 * counter applies a force opposite the drag and starts SignalPlayCompleted, while releasing with
 * the touch still on the counter only restores the UI. GameController drives myTurn through
 * NextPlayerIs and LostTurn.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;
using System;


/// <summary>
/// Base class TeamController.  This class cannot be instantiated, but instead would be subclassed and include specific functionality
/// for the classic controller as well as the bluetooth multi-player controller
/// </summary>
public abstract class TeamController : MonoBehaviour {

	/// <summary>
	/// Force per unit of drag: a full drag of maxForce = 5 with a multiplier of 200 applies a force
	/// of 1000.
	/// </summary>
	public int forceMultiplier = 200;
    public int maxForce = 5;
	// forceMultiplier as set on the team, before its power scales it.
	protected int baseForceMultiplier;
	[HideInInspector]
	public GameObject[] players;
	public GameObject goal;
	[HideInInspector]
	public GameObject ball;
	
	[HideInInspector]
	public int Score;
	public Stats statsM {get; protected set;}

	protected GameObject currPlayer;
	
	[HideInInspector]
	public GameObject target;
	[HideInInspector]
	public Transform[] formation;
	[HideInInspector]
	public string teamJersey;

	protected GameObject shotLine;
	[HideInInspector]
	public bool teamHasFocus;

	public GameObject shotLinePrefab;
	public GameObject playerPrefab;
	[HideInInspector]
	public string playerName;

	[HideInInspector]
	public bool myTurn;
	
	protected GameController gameController;
	
	protected int playerMask;

	/// <summary>
	/// World point of the last held touch; on release, it decides whether the finger ended on the
	/// counter.
	/// </summary>
	protected Vector3 lastTouchPos = Vector2.zero;

	// A press lasts one frame, and that frame may run no physics step: it is kept for the next one.
	protected bool pressPending;

	void Awake() {
		playerMask = 1 << LayerMask.NameToLayer("Players");
		baseForceMultiplier = forceMultiplier;
		
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}
	
	
	protected void InitializeShotLineAndTarget() {
		RequestHidePanel();
		shotLine = Instantiate(shotLinePrefab, transform.position, Quaternion.identity) as GameObject; 
		shotLine.GetComponent<LineRenderer>().SetPosition(0, transform.position);
		shotLine.GetComponent<LineRenderer>().SetPosition(1, transform.position);
		
		target = currPlayer.GetComponent<PlayerController>().ControlTarget(true);
	}

	void Update () {
		if (myTurn && Input.GetMouseButtonDown(0)) {
			pressPending = true;
		}
	}

	void FixedUpdate () {
		if (myTurn) {
			// Either a mouse-down or the latched press starts a selection; the latch is cleared at
			// the end of every FixedUpdate.
			if (!teamHasFocus && (Input.GetMouseButtonDown(0) || pressPending)) {
				Vector2 touchVector = GameManager.GetTouchPosition2D(Input.mousePosition);
				
				if (SelectPlayer(touchVector)) {
					teamHasFocus = true;
					InitializeShotLineAndTarget();
				}
			}
			else if (teamHasFocus && Input.GetMouseButton(0)) {
				Vector2 touchVector = GameManager.GetTouchPosition2D(Input.mousePosition);
			
				Vector3 worldVector = GameManager.ConvertTo3D(touchVector);
				
				shotLine.GetComponent<LineRenderer>().SetPosition(0, currPlayer.transform.position);
				
				// Beyond maxForce, the line end is clamped along the same direction; a touch 8
				// units away draws a 5-unit line.
				if (Vector3.Distance(currPlayer.transform.position, worldVector) < maxForce) {
					shotLine.GetComponent<LineRenderer>().SetPosition(1, worldVector);
				}
				else {
					Vector3 shotVector = worldVector - currPlayer.transform.position;
					shotVector.Normalize();
					shotLine.GetComponent<LineRenderer>().SetPosition(1, currPlayer.transform.position + (maxForce * shotVector));
				}
				lastTouchPos = worldVector;
			}
			else if (teamHasFocus && !Input.GetMouseButton(0)) {
				Destroy(shotLine);
				
				target.SetActive(false);
				target = null;

				// The shot is cancelled when the last held touch is still on the selected counter.
				if (currPlayer != GetSelectedPlayer(lastTouchPos)) {
					Vector2 drag = GameManager.GetTouchPosition2D(Input.mousePosition);
					
					Vector3 touchVector = new Vector3(drag.x, drag.y, 0);
					// Counter minus touch makes the counter move opposite the drag. The length is
					// clamped to maxForce, so a 7-unit drag becomes 5 and the force is 5 ×
					// forceMultiplier.
					Vector3 drag3D = currPlayer.transform.position - touchVector;
					Vector2 drag2D = GameManager.ConvertTo2D(drag3D);
					
					if (drag2D.magnitude > maxForce) {
						drag2D.Normalize();
						drag2D *= maxForce;
					}
						
					currPlayer.GetComponent<Rigidbody2D>().AddForce(forceMultiplier * drag2D);
					
					currPlayer.GetComponent<PlayerController>().OnPlay(forceMultiplier * drag2D.magnitude);
					StartCoroutine("SignalPlayCompleted");
				}
				else {
					SendMessageUpwards("ResetUI");
				}

				teamHasFocus = false;
			}			
		}	
		pressPending = false;
	}

	public void ResetPlayers() {
		// formation must have at least as many entries as players, matched by index.
		for (int i = 0; i < players.Length; i++) {
		    players[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		    players[i].GetComponent<Rigidbody2D>().angularVelocity = 0f;
		    TweenPosition.Begin(players[i], 0.5f, formation[i].position);
		    TweenRotation.Begin(players[i], 0.5f, formation[i].rotation);
	    }  
	}

	protected virtual void RequestRegisterTeam() {
		SendMessageUpwards("RegisterTeam", GetComponent<TeamController>());
	}
	
	protected void RequestHidePanel() {
		SendMessageUpwards("HideUIPanel");
	}

	
	protected abstract void LoadPlayerAttributes(GameObject player);
	
	protected abstract string LoadFormation(bool isPlayerOne);
	
	protected abstract IEnumerator SignalPlayCompleted();

	public abstract void UpdateScores(TeamController other);

	public virtual void NextPlayerIs(string nextPlayerName) {
	    if (nextPlayerName == playerName) {
			myTurn = true;
		}
		else {
			myTurn = false;
		}
	}
	
	public virtual void LostTurn(string name) {
		if (playerName == name) {
			myTurn = false;
			// Clears the aim state even in the middle of a drag, so a lost turn leaves no line or
			// target behind.
			Destroy(shotLine);
			if (target != null)
				target.SetActive(false);
			teamHasFocus = false;
			target = null;
			SendMessageUpwards("ResetUI");
		}
	}
	
	protected bool SelectPlayer(Vector3 touchVector) {
	    foreach ( GameObject player in players) {
	      	// Only Players-layer colliders are tested; the method stores and reports the first
	      	// counter whose collider is the one under the point.
	      	if (player.GetComponent<Collider2D>() == Physics2D.OverlapPoint(new Vector2(touchVector.x, touchVector.y), playerMask)) {
				currPlayer = player;
				return true;
			}
		}
		
		return false;
    }
    
    protected GameObject GetSelectedPlayer(Vector3 touchVector) {
	    foreach ( GameObject player in players) {
	      	// Unlike SelectPlayer, this searches every layer, and it returns null unless the
	      	// collider found at the point belongs to one of these counters.
	      	if (player.GetComponent<Collider2D>() == Physics2D.OverlapPoint(new Vector2(touchVector.x, touchVector.y))) {
				return player;
			}
		}
		
		return null;
    }
    
    public void StopPlayCompletedSignal() {
    	// GameController broadcasts this on a goal or at game over to cancel the pending
    	// completion signal.
    	StopCoroutine("SignalPlayCompleted");
    }

	
}
