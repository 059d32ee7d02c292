using UnityEngine;

/// <summary>
/// Facebook login button for the leaderboard panel.
/// </summary>
public class CUConnectToFacebook : MonoBehaviour {
	
	private CULBManager culbManager;
    // Use this for initialization
    void Start ()
    {
		culbManager = transform.parent.gameObject.GetComponent<CULBManager>();
    }

    void OnClick () 
    {
		FB.Login("email, user_location, publish_actions, publish_stream", DoAfterLogin );
    }

	void DoAfterLogin(FBResult response)
	{
		// Login results go to the profile manager, then the button shrinks away unless the login was
		// cancelled or failed.
		ChopUPProfileManager.Instance.DoAfterFBLogin(response);
		if(FB.IsLoggedIn)
			TweenScale.Begin(gameObject, 0.5f, Vector3.zero);

	}

}
