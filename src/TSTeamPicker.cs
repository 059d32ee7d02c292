/*
 * Gives other objects the team currently chosen on the team-select screen, read from the
 * TeamSelectController on the object tagged SceneController.
 */
using UnityEngine;

public class TSTeamPicker : MonoBehaviour
{
	private TeamSelectController teamSelectController;
	
	void Awake()
	{
		GameObject sceneController = GameObject.FindGameObjectWithTag("SceneController");
		teamSelectController = sceneController.GetComponent< TeamSelectController > ();		
	}
	
	public Team GetSelectedTeam()
	{
		return teamSelectController.GetSelectedTeam();	
	}
}
