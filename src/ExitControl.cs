/*
 * Quits the application on a button click, or on Android when the Back key, read as Escape, is
 * pressed.
 */
using UnityEngine;

public class ExitControl : MonoBehaviour {

	void Awake ()
	{
	
	}

	void OnClick ()
	{
		HandleClickAction();
	}

	void HandleClickAction (){
		Application.Quit ();
	}

	void Update(){
		if (Application.platform == RuntimePlatform.Android){
			// Check if Back is pressed.
			if (Input.GetKeyDown(KeyCode.Escape)){
               HandleClickAction();
            }
		}
	}
}
