using UnityEngine;

public class TitleMenuController : MonoBehaviour {

	public GameObject GameStatsPanel;
	public GameObject BluetoothButton;

	void Awake()
	{
		Screen.sleepTimeout = -1;	//Device will not go to sleep
		Physics2D.queriesHitTriggers = true;	//Enable 2D collisions for Trigger colliders
		// Uses this object's AudioSource clip and volume, so that component must be attached.
		GameManager.MusicPlayer = AudioManager.Instance.PlayMusic(gameObject.GetComponent<AudioSource>().clip, gameObject.GetComponent<AudioSource>().volume);
		UserProfile.LoadData();
		LeaguePlayer.LoadData();
		Debug.Log("Android JNI Helper Debug: true");
		AndroidJNIHelper.debug = true;
	}

	public void ShowStats()
	{
		// Built from the profile's user name, which Awake loads through LoadData.
		Stats stats = new Stats(UserProfile.GetUserName());
		GameManager.UpdateStatsPanel(GameStatsPanel, stats);
	}
	
	void Start () {
	}
	
	// Called by Unity when GUI elements need to be rendered
	
	void OnGUI () {

	}
}
