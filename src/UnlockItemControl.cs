/*
 * When clicked, buys the team currently chosen in the scene's picker through the Soomla store; on
 * any failure, shows a notification popup that grows in, waits, then shrinks and is destroyed.
 */
using UnityEngine;
using System.Collections;
using Soomla.Store;
using System;

public class UnlockItemControl : MonoBehaviour
{
    private TSTeamPicker picker;
    public GameObject NotificationPopup;
    private GameObject popup;

	// Use this for initialization
	void Start ()
    {
        GameObject selectedObj = GameObject.FindGameObjectWithTag("TransManager");
        // Needs an object tagged TransManager holding a TSTeamPicker, and OnClick relies on picker
        // being set here.
        picker = selectedObj.GetComponent<TSTeamPicker>();
	}

    void OnClick()
    {
        try
        {
            StoreInventory.BuyItem(picker.GetSelectedTeam().soomlaItemId);
        }
        catch(Exception)
        {
            // Every exception from the purchase is reported as too few coins.
            Debug.Log("Hello There...");
            popup = Instantiate(NotificationPopup) as GameObject;
            popup.transform.localScale = Vector3.zero;
            UILabel popuptext = popup.GetComponentInChildren<UILabel>();
            popuptext.text = "You do not have sufficient coins to purchase this team.";
            TweenScale.Begin(popup, 0.5f, Vector3.one);
            Debug.Log("Message text: " + popuptext.text);

            StartCoroutine(DismissPopup());
            
        }
        
    }

    /// <summary>
    /// The popup stays 3 s, then shrinks over 0.5 s and is destroyed 2 s after the shrink starts.
    /// </summary>
    IEnumerator DismissPopup()
    {
        yield return new WaitForSeconds(3);
        if (popup != null)
        {
            TweenScale.Begin(popup, 0.5f, Vector3.zero);
            Destroy(popup, 2);
        }
        
    }

    public void RemoteClick()
    {
        OnClick();
    }
}
