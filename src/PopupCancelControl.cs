using UnityEngine;

/// <summary>
/// Closes the popup that is this button's parent.
/// </summary>
public class PopupCancelControl : MonoBehaviour {

	private string popupName;
	private GameObject Popup;

	// Use this for initialization
	void Start () {
		popupName = transform.parent.gameObject.name;
		// The parent itself, since several popups of the same name may be open.
		Popup = transform.parent.gameObject;
	}

	void OnClick()
	{
		TweenScale.Begin(Popup, 0.5f, Vector3.zero);
		// Destroys two seconds later, after the half-second shrink has finished.
		Destroy(Popup, 2f);
	}
}
