/*
 * Forwards a click on this arrow to the scene's TeamSelectController, which steps the selected
 * team by incrementer and redraws the view.
 */
using UnityEngine;

public class ArrowControl : MonoBehaviour
{
	private TeamSelectController teamSelectController;
    public int incrementer = 1;

	// Use this for initialization
	void Start ()
	{			
		GameObject sceneController = GameObject.FindWithTag("SceneController");
		teamSelectController = sceneController.GetComponent< TeamSelectController > ();		
	}
	
	void OnClick()
	{
		teamSelectController.UpdateTeamView(incrementer);
	}
}
