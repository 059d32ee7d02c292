/*
 * Shows a notice for each item-purchase event heard while enabled: it instantiates
 * NotificationPopup, puts the item name in the label tagged PopupMsg, refreshes the team-select
 * attributes view, grows the popup over half a second, then after three seconds shrinks and
 * destroys it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Soomla.Store;
using Com.EvviLia.SharedAssets;

public class TransactionController : MonoBehaviour {

    public GameObject NotificationPopup;
    private TeamSelectController teamSelectController;
    private GameObject popup;

	// Use this for initialization
	void Start () {
        // Needs a scene object tagged SceneController that carries a TeamSelectController.
        teamSelectController = GameObject.FindGameObjectWithTag("SceneController").GetComponent<TeamSelectController>();
	}

    void OnEnable()
    {
        StoreEvents.OnItemPurchased += onItemPurchased;
    }

    void OnDisable()
    {
        StoreEvents.OnItemPurchased -= onItemPurchased;
    }
	
    public void onItemPurchased(PurchasableVirtualItem pvi, string payload)
    {
       Debug.Log("Hello There, I'm making a purchase");

       popup = GameObject.Instantiate(NotificationPopup) as GameObject;
       // Zero scale hides the popup until TweenScale grows it to full size.
       popup.transform.localScale = Vector3.zero;

       UILabel popupMsg = GameObject.FindGameObjectWithTag("PopupMsg").GetComponent<UILabel>();
       popupMsg.text = "Congratulations, you have just bought " + pvi.Name + "!!!";

       teamSelectController.UpdateAttributesView();

       TweenScale.Begin(popup, 0.5f, Vector3.one);

       StartCoroutine(DismissPopup());
    }


    IEnumerator DismissPopup()
    {
        yield return new WaitForSeconds(3);
        if(popup != null)
        {
            TweenScale.Begin(popup, 0.5f, Vector3.zero);
            // The two-second delay outlasts the half-second shrink, so it finishes first.
            Destroy(popup, 2f);

        }
     }
}
