/*
 * Runs a one-time tutorial in the game scene. When the saved settings ask for it, Awake disables
 * the game controller and every child team controller, clears and saves the flag, and starts the
 * ShowDemo coroutine; otherwise the component switches itself off. ShowDemo hides the main UI,
 * spawns copies of the label and button prefabs along with a ball, a player and a finger pointer,
 * and then walks through three captioned steps. The first two steps wait until Next sets the
 * shared goToNext flag, and the coroutine clears that flag before moving on. The last step fires
 * the player and, five seconds later, triggers the skip button's scene load.
 */
using UnityEngine;
using System.Collections;
using Facebook.MiniJSON;
using System.Collections.Generic;


	public class DemoController : MonoBehaviour {
		private UIManager uiManager;
		public GameObject finger;
		public GameObject player;
		public GameObject ball;
		public GameObject title;
		public GameObject instructions;
		private GameObject UIRoot;
		public GameObject nextButton;
		public GameObject skipButton;
		public GameObject shotLine;

		/// <summary>
		/// Set by Next and polled by ShowDemo; it is reset to false after each wait, so one press
		/// advances exactly one step.
		/// </summary>
		private bool goToNext = false;
	
	    void Awake() {
			if (GameManager.settings.showTutorial) {
				GameObject gController = GameObject.FindGameObjectWithTag("GameController");
				GameController gameController = gController.GetComponent<GameController>();
				TeamController[] teams = gController.GetComponentsInChildren<TeamController>();
				UIRoot = GameObject.FindGameObjectWithTag("UIRoot");
				  
		      	if (gameController != null)
		        	gameController.enabled = false;
		        	
		      	foreach (TeamController team in teams) {
		        	team.enabled = false;
		     	}

				// The flag is cleared and saved before the demo runs, so the tutorial is not shown
				// again on a later load even when it is skipped.
				GameManager.settings.showTutorial = false;
				GameManager.settings.SaveSettings();
				
		      	uiManager = gController.GetComponent<UIManager>(); 
		      	
			
				StartCoroutine("ShowDemo");
		    }
		    else {
		    	enabled = false;
		    }
	    }
	    
	    public void Next() {
	    	goToNext = true;
	    }
	
		public void PrepDemoScene() {
			uiManager.HideUIPanel();
			// Each prefab field is replaced by its instantiated copy, so PrepDemoScene and
			// ShowDemo must each run only once; the anchors tie the copies to the UIRoot found in
			// Awake.
			title = Instantiate(title) as GameObject;
			title.GetComponent<UILabel>().SetAnchor(UIRoot, -1402,99,1432,1359);
			
			instructions = Instantiate(instructions) as GameObject;
			instructions.GetComponent<UILabel>().SetAnchor(UIRoot, 118,47,-144,965);
	
			nextButton = Instantiate(nextButton) as GameObject;
			nextButton.GetComponent<UISprite>().SetAnchor(UIRoot, 2260, 47, -84, -1303);
			nextButton.GetComponent<UISprite>().SetDimensions(500, 250);
			
			skipButton = Instantiate(skipButton) as GameObject;
			skipButton.GetComponent<UISprite>().SetAnchor(UIRoot, 1608, 47, -736, -1303);
			skipButton.GetComponent<UISprite>().SetDimensions(500, 250);		
		}
		
		IEnumerator ShowDemo() {
			PrepDemoScene();
			
			ball = Instantiate(ball, Vector3.zero, Quaternion.identity) as GameObject;
			player = Instantiate(player, new Vector3(-1.676525f, -0.1218309f, 0), Quaternion.identity) as GameObject;
			player.GetComponent<PlayerController>().LoadTeamSkin("BlueTeam");
			finger = Instantiate(finger, new Vector3(-3.097232f, -0.6531571f, 0), Quaternion.Euler(0, 180, 0)) as GameObject;
			
			instructions.transform.rotation = Quaternion.Euler(0, 90, 0);
			instructions.GetComponent<UILabel>().text = "1. Touch and hold a counter to activate it...";
			TweenRotation.Begin(instructions, 0.5f, Quaternion.Euler(0, 0, 0));
	
			yield return new WaitForSeconds(0.5f);
			TweenPosition.Begin(finger, 1f, new Vector3(-2.097232f, -0.6531571f, 0));
			yield return new WaitForSeconds(0.5f);
			
			player.GetComponent<PlayerController>().ControlTarget(true);
			// The flag is polled every two seconds, so a Next press can take up to two seconds to
			// take effect.
			while (!goToNext) {
				yield return new WaitForSeconds(2f);
			}
			goToNext = false;
			
			instructions.transform.rotation = Quaternion.Euler(0, 90, 0);
			instructions.GetComponent<UILabel>().text = "2. Drag your finger in any direction to aim your shot";
			TweenRotation.Begin(instructions, 0.5f, Quaternion.Euler(0, 0, 0));
			
			shotLine = Instantiate(shotLine, Vector3.zero, Quaternion.identity) as GameObject; 
			shotLine.GetComponent<LineRenderer>().SetPosition(0, player.transform.position);
			shotLine.GetComponent<LineRenderer>().SetPosition(1, player.transform.position);

			TweenPosition.Begin(finger, 1f, new Vector3(-4.097232f, -0.6531571f, 0));
			yield return new WaitForSeconds(1f);
			
			// The second end of the aim line is fixed at x = -4, next to where the finger tween
			// ends.
			shotLine.GetComponent<LineRenderer>().SetPosition(1, new Vector3(-4, 0, 0));
			while (!goToNext) {
				yield return new WaitForSeconds(2f);
			}
			goToNext = false;

			instructions.transform.rotation = Quaternion.Euler(0, 90, 0);
			instructions.GetComponent<UILabel>().text = "3. Release when ready to shoot!!!";
			TweenRotation.Begin(instructions, 0.5f, Quaternion.Euler(0, 0, 0));

			yield return new WaitForSeconds(0.5f);
			TweenPosition.Begin(finger, 0.5f, new Vector3(-4.097232f, -0.55f, 0));
			Destroy(shotLine);
			
			player.GetComponent<PlayerController>().ControlTarget(false);
			yield return new WaitForSeconds(0.5f);

			// The shot direction runs from the finger's final point to the player, opposite the
			// drag; after normalizing, the applied force has magnitude 800 and OnPlay receives
			// 800.
			Vector3 drag3D = player.transform.position - new Vector3(-4.097232f, -0.6531571f, 0);
			Vector2 drag = GameManager.ConvertTo2D(drag3D);
			drag.Normalize();
			
			player.GetComponent<Rigidbody2D>().AddForce(800 * drag);
			player.GetComponent<PlayerController>().OnPlay(800 * drag.magnitude);
			
			yield return new WaitForSeconds(5f);
			
			// Reuses the skip button's click handler, so leaving the demo loads the play scene the
			// same way a skip tap would.
			skipButton.GetComponent<TutSkipControl>().RemoteOnClick();
			yield return null;		
		}
	}
