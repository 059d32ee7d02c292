using UnityEngine;

public class MultiplayerGameControl : MonoBehaviour {

	
	private void OnClick()
	{
		Debug.Log("New Game Selected");
		// Only the Bluetooth flag is set; other mode flags keep earlier values.
		GameManager.isBluetooth = true;	//The game is a bluetooth game
		GameManager.LoadScene("TeamSelect");
	}
}
