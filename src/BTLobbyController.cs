using UnityEngine;

/// <summary>
/// The Bluetooth lobby: one phone hosts, the other joins. Once the link is up both phones load
/// BTGameScene, the host as the server.
/// </summary>
public class BTLobbyController : MonoBehaviour {
	public string address;
	public int port;
	public UILabel status;

	public void Host () {
		Network.InitializeServer (1, port, false);
		status.text = "Waiting for the other phone...";
	}

	public void Join () {
		Network.Connect (address, port);
		status.text = "Joining...";
	}

	void OnPlayerConnected (NetworkPlayer player) {
		StartGame ();
	}

	void OnConnectedToServer () {
		StartGame ();
	}

	void OnFailedToConnect (NetworkConnectionError error) {
		status.text = "No phone is hosting a game.";
	}

	private void StartGame () {
		GameManager.isServer = Network.isServer;
		GameManager.LoadScene ("BTGameScene");
	}
}
