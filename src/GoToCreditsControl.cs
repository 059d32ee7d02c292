/*
 * Loads the credits scene through GameManager when this button is clicked.
 */
using UnityEngine;

public class GoToCreditsControl : MonoBehaviour {

	void OnClick ()
	{
		GameManager.LoadScene("Credits");
	}
}
