using UnityEngine;

/// <summary>
/// Facebook login button that also publishes the player's score when stats exist.
/// </summary>
public class ConnectToFacebook : MonoBehaviour {
	
	private LBManager lbManager;
    // Use this for initialization
    void Start ()
    {
    	lbManager = transform.parent.gameObject.GetComponent<LBManager>();
    }

    void OnClick () 
    {
		FB.Login("email, user_location, publish_actions, publish_stream", DoAfterLogin );
    }

	void DoAfterLogin(FBResult response)
	{
		ChopUPProfileManager.Instance.DoAfterFBLogin(response);
		// A cancelled or failed login keeps the button for another try and publishes nothing.
		if(!FB.IsLoggedIn)
			return;
		TweenScale.Begin(gameObject, 0.5f, Vector3.zero);
		// The score is published only if the leaderboard already holds the player's stats.
		if(lbManager.myStatsM!=null)
		{
			lbManager.PublishScoreToFB();
		}
		else
		{
			//do nothing
		}

	}

}
