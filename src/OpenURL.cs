using UnityEngine;

/// <summary>
/// Opens the url set in the inspector through Application.OpenURL when the button is clicked.
/// </summary>
public class OpenURL : MonoBehaviour 
{	
	public string url;
	
	void OnClick()
	{
		Application.OpenURL(url);
	}	
}
