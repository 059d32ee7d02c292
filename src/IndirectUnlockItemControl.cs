/*
 * Lets a button inside a popup act for the unlock button: on click it shrinks the popup, destroys
 * it after two seconds and calls RemoteClick on the UnlockItemControl tagged UnlockBtn.
 */
using UnityEngine;

public class IndirectUnlockItemControl : MonoBehaviour
{
	private UnlockItemControl unlockControl;
	private GameObject Popup;
	
	// Use this for initialization
	void Start ()
	{
		string popupName = transform.parent.gameObject.name;		
		Popup = GameObject.Find(popupName);
		
		unlockControl = GameObject.FindGameObjectWithTag("UnlockBtn").GetComponent< UnlockItemControl > ();
	}
	
	void OnClick()
	{
		TweenScale.Begin(Popup, 0.5f, Vector3.zero);		
		Destroy(Popup, 2.0f);
		unlockControl.RemoteClick();		
	}
}
