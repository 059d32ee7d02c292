/*
 * On click, shrinks this button's parent panel to zero over 0.25 s and asks the tagged
 * GameController to show stats.
 */
using UnityEngine;

public class GoToLBControl : MonoBehaviour
{	
	private GameController gameController;
	
	void Awake()
	{
		gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
	}
	
	void OnClick()
	{
		ShowLeaderBoards();				
	}
	
	void ShowLeaderBoards()
	{		
		TweenScale.Begin(transform.parent.gameObject, 0.25f, Vector3.zero);
		gameController.ShowStats();
	}	
}
