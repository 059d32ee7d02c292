/*
 * Sends a Facebook app request that invites friends when the button is clicked. If the player is
 * not logged in, it logs in first, and the login callback then sends the same request. When the
 * request callback fires, it spawns the NotPopup prefab, writes a success message into the label
 * tagged PopupMsg and scales the popup up from zero over half a second.
 */
using UnityEngine;
using System;

using Facebook;

public class FBInviteControl : MonoBehaviour
{		
	public GameObject NotPopup;
	
	void OnClick()
	{
		if(FB.IsLoggedIn)
			FB.AppRequest("I'm rocking the charts in TableSoccer, do you have what it takes to challenge me...", null, null, null, null, String.Empty, String.Empty, InviteCallback);	
		else //login first
			FB.Login("email, publish_actions, publish_stream", DoAfterLogin);			
	}
	
	//do after login FB callback
	void DoAfterLogin(FBResult response)
	{
		Debug.Log(response.Text);
		FB.AppRequest("I'm rocking the charts in TableSoccer, do you have what it takes to challenge me...", null, null, null, null, String.Empty, String.Empty, InviteCallback);	
	}
	
	void InviteCallback(FBResult response)
	{
		Debug.Log(response.Text);
		GameObject popup = Instantiate(NotPopup);
		UILabel label = GameObject.FindGameObjectWithTag("PopupMsg").GetComponent< UILabel >();
		label.text = "Friend invite has been successfully sent...";			
		popup.transform.localScale = Vector3.zero;
		TweenScale.Begin(popup, 0.5f, Vector3.one);	
	}
}
