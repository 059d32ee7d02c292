/*
 * Starts a match from the team-select screen, but only if the chosen team is usable. A team is
 * usable when it has no store item or the player owns at least one; otherwise a locked-team popup
 * scales in and nothing else happens. For a usable team, it stores the team and the typed player
 * name in GameManager, then loads the scene for the current mode: single game, Bluetooth lobby,
 * server game or league.
 */
using UnityEngine;

public class StartGameControl : MonoBehaviour 
{	
	private TeamSelectController teamSelectController;
	public GameObject lockedNotPopup;
	
	void Awake()
	{
		GameObject sceneController = GameObject.FindGameObjectWithTag("SceneController");
		teamSelectController = sceneController.GetComponent< TeamSelectController > ();	
	}
	
	void OnClick()
	{ 
		Team playerAttrib = teamSelectController.GetPlayerAttributes();		
		Soomla.Store.LifetimeVG pi = null;
		// If the lookup throws, the catch leaves pi null, which the check below treats as a free
		// team.
		try {
			pi = (Soomla.Store.LifetimeVG)
				Soomla.Store.StoreInfo.GetItemByItemId(playerAttrib.soomlaItemId);
		} catch (System.Exception) { 
			Debug.Log("virtual item does not exist"); 
		}		
		if(pi == null || Soomla.Store.StoreInventory.GetItemBalance(pi.ItemId) > 0) //free or purchased
		{
			//set player team
			GameManager.PlayerTeamAttributes = teamSelectController.GetPlayerAttributes();		
			string playerName = GameObject.FindGameObjectWithTag("PlayerName").GetComponent< UIInput > ().text;
			// An empty name keeps the team's own name and leaves the saved PlayerName unchanged.
			if(playerName != null && playerName != string.Empty)
			{		
				GameManager.PlayerTeamAttributes.teamName = playerName;
				PlayerPrefs.SetString("PlayerName", playerName);
			}
			// Plain single-player game: none of the Bluetooth, server or league flags is set.
			if((!GameManager.isBluetooth) && (!GameManager.isServer) && (!GameManager.isLeague))
			{
				GameManager.SetDefaultTeamNameIfEmpty();
				GameManager.AITeamAttributes = teamSelectController.GetAIPlayerTeam();
				GameManager.LoadScene("GameScene");
			}
			else if(GameManager.isBluetooth)
				GameManager.LoadScene("BluetoothLobby");
			else if(GameManager.isServer)
				GameManager.LoadScene("NPGameScene");
			else if(GameManager.isLeague)
			{
				GameManager.SetDefaultTeamNameIfEmpty();
				// The league save records the team id and the final team name before the league
				// scene loads.
				LeaguePlayer.SetID(GameManager.PlayerTeamAttributes.attribID);
				LeaguePlayer.SetTeamName(GameManager.PlayerTeamAttributes.teamName);
				LeaguePlayer.SaveData();
				
				GameManager.AITeamAttributes = teamSelectController.GetAIPlayerTeam();
				GameManager.LoadScene("LeagueScene");
			}
		}
		else
		{
			// Locked team: the popup grows from zero to full size over half a second.
			GameObject popup = (GameObject)Instantiate(lockedNotPopup);	
			popup.transform.localScale = Vector3.zero;
			TweenScale.Begin(popup, 0.5f, Vector3.one);					
			return;
		}		    			
	}	
}
