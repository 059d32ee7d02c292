/*
 * Loads the settings scene through GameManager when this button is clicked.
 */
using UnityEngine;

public class SettingsBtnControl : MonoBehaviour {

	
	private void OnClick()
	{
		GameManager.LoadScene("SettingsScene");
	}
}
