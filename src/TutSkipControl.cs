/*
 * A click loads the local game scene, or the Bluetooth scene when Bluetooth is on; a server
 * without Bluetooth loads nothing.
 */
using UnityEngine;

using Facebook.MiniJSON;


public class TutSkipControl : MonoBehaviour {

	void OnClick () {
		if (!GameManager.isBluetooth && !GameManager.isServer) {
			GameManager.LoadScene("GameScene");
		}
		else if (GameManager.isBluetooth) {
			GameManager.LoadScene("BTGameScene");
		}	
	}
	
	public void RemoteOnClick() {
		OnClick();
	}	
}
