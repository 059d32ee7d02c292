/*
 * On click, asks the TitleMenuController on the object tagged GameController to show stats; the
 * button's own panel is left as it is.
 */
using UnityEngine;

public class GoToLBControl2 : MonoBehaviour
{	
	private TitleMenuController controller;
	
	void Awake()
	{
		controller = GameObject.FindGameObjectWithTag("GameController").GetComponent<TitleMenuController>();
	}
	
	void OnClick()
	{
		ShowLeaderBoards();				
	}
	
	void ShowLeaderBoards()
	{	
		controller.ShowStats();
	}	
}
