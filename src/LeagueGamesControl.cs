/*
 * On click, sets league mode and clears the Bluetooth and server flags. It then opens LeagueScene
 * if a league player is saved, or TeamSelect if not.
 */
using UnityEngine;


public class LeagueGamesControl : MonoBehaviour {

	void OnClick()
	{
		
		bool hasLeaguePlayer = PlayerPrefs.HasKey("LeaguePlayer");
		GameManager.isLeague = true;
		GameManager.isBluetooth = false;
		GameManager.isServer = false;

		if(hasLeaguePlayer)
		{
			GameManager.LoadScene("LeagueScene");
		}
		else
		{
			GameManager.LoadScene("TeamSelect");
		}
	}
	
}
