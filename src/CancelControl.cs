/*
 * Click shrinks the parent popup to zero scale and destroys it two seconds later.
 */
using UnityEngine;

public class CancelControl : MonoBehaviour {

	private GameObject Popup;

	void Start()
	{
		string parentName = transform.parent.gameObject.name;
		Popup = GameObject.Find(parentName);
	}

	void OnClick()
	{
		if(Popup != null)
		{
			TweenScale.Begin(Popup, 0.5f, Vector3.zero);
			Destroy(Popup, 2f);
		}
	}
}
