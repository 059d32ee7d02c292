/*
 * Flags the game as online, then loads the team selection scene on click.
 */
using UnityEngine;

public class OnlineGameControl : MonoBehaviour {

	
	private void OnClick()
	{
		Debug.Log("New Game Selected");
		GameManager.isOnline = true;
		GameManager.LoadScene("TeamSelect");
	}
}
