using UnityEngine;

public class BTLobbyBackBtn : MonoBehaviour {
	
	// Use this for initialization
	void Awake () {
		
	}

	void OnClick () {
		HandleClickAction ();
	}

	private void HandleClickAction () {
		GameManager.LoadScene ("TeamSelect");
	}

	private void ExitToTeamSelect () {
		GameManager.LoadScene ("TeamSelect");
	}

	void Update () {
		if(Application.platform == RuntimePlatform.Android) {
			// Back button pressed
			if (Input.GetKeyDown(KeyCode.Escape)) {

				// Re-implementation of onClick

				HandleClickAction ();
			}
		}
	}
}
