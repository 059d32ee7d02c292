using UnityEngine;

/// <summary>
/// Closes the leaderboard panel, which is this button's parent, and destroys it after two seconds;
/// if an object tagged Popup exists, it scales that back up.
/// </summary>
public class LBExitControl : MonoBehaviour
{
	public GameObject popup;
	
	void Awake()
	{
		popup = GameObject.FindGameObjectWithTag("Popup");
	}
	
	void OnClick()
	{
		TweenScale.Begin(transform.parent.gameObject, 0.25f, Vector3.zero);
		Destroy(transform.parent.gameObject, 2);	
		if(popup != null)
			TweenScale.Begin(popup, 0.5f, Vector3.one);
	}	         
}
