using UnityEngine;

public class NewGameControl : MonoBehaviour {

	private void OnClick()
	{
		Debug.Log("New Game Selected");
		GameManager.isBluetooth = false;	//The game is not a bluetooth game	
		GameManager.isServer = false;
		// Drops any open network connection so a local match starts unconnected.
		Network.Disconnect();
		GameManager.LoadScene("TeamSelect");
	}

}
