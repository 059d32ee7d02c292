using UnityEngine;
using System.Collections;

public class BluetoothGameControl : MonoBehaviour {

	public GameObject NotificationPopup;
	private GameObject popup;

	private void OnClick()
	{
		if(Soomla.Store.StoreInventory.CanAfford("bluetooth_play"))	//Check if they can afford first
		{
			// A held item lets play go ahead without buying another.
			if(Soomla.Store.StoreInventory.GetItemBalance("bluetooth_play") <= 0)
			{
				Soomla.Store.StoreInventory.BuyItem("bluetooth_play");	//Buy the server an item to play a bluetooth game
			}
			GoToTeamSelect();	//Go to team select
		}else
		{
			popup = Instantiate(NotificationPopup) as GameObject;
			// Start at zero scale so the tween grows it to full size.
			popup.transform.localScale = Vector3.zero;
			// The label is found by tag, so an active object tagged PopupMsg must exist once the
			// popup is created.
			UILabel label = GameObject.FindGameObjectWithTag("PopupMsg").GetComponent<UILabel>();
			label.text = "You need at least 20 points to play a bluetooth game.";
			TweenScale.Begin(popup, 0.5f, Vector3.one);
			StartCoroutine(DismissPopup(popup));
		}
	}

	private void GoToTeamSelect()
	{
		Debug.Log("New Game Selected");
		GameManager.isBluetooth = true;	//The game is a bluetooth game
		GameManager.isServer = false;
		GameManager.LoadScene("TeamSelect");
	}

	IEnumerator DismissPopup(GameObject popup)	//Dismiss the notification popup after a certain time
	{
		yield return new WaitForSeconds(3f);
		// The popup may have been destroyed during the wait.
		if(popup != null)
		{
			TweenScale.Begin(popup, 0.5f, Vector3.zero);
			Destroy(popup, 2f);
		}
	}
}
