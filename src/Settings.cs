/*
 * Holds the user's settings and keeps them in PlayerPrefs as one JSON string under "Settings". The
 * constructor loads them at once. With nothing saved, it uses defaults: music and effects on, the
 * lowest difficulty, the shortest time limit, and the tutorial shown.
 */
using UnityEngine;

public class Settings  {
	public static int TIME_LIMIT_MIN = 180;
	public static int TIME_LIMIT_MAX = 540;
	public static int DIFFICULTY_MIN = 1;
	public static int DIFFICULTY_MAX = 3;

	public bool musicOn {get; set;}
	public bool soundFxOn {get; set;}
	public int difficulty {get; set;}
	public int timeLimit {get; set;}
	public bool showTutorial {get; set;}

	public Settings()
	{
		LoadSettings();
	}

	public void SaveSettings()
	{
		JSONObject json = new JSONObject(JSONObject.Type.OBJECT);
		json.AddField("musicOn", musicOn);
		json.AddField("soundFxOn", soundFxOn);
		json.AddField("difficulty", difficulty);
		json.AddField("timeLimit", timeLimit);
		json.AddField("showTutorial", showTutorial);
		
		PlayerPrefs.SetString("Settings", json.print(false));
	}
	
	public void LoadSettings()
	{
		JSONObject json = new JSONObject(PlayerPrefs.GetString("Settings"), false);

		// Only musicOn is tested before the other three fields are read. showTutorial is checked
		// on its own, so strings saved without it still load.
		if (json.HasField("musicOn"))
		{
			Debug.Log("Loading settings: " + json.print(false));
			musicOn = json["musicOn"].b;
			soundFxOn = json["soundFxOn"].b;
			difficulty = (int)json["difficulty"].f;
			timeLimit = (int)json["timeLimit"].f;
			if(json.HasField("showTutorial"))
				showTutorial = json["showTutorial"].b;
		}
		else
		{
			musicOn = true;
			soundFxOn = true;
			difficulty = DIFFICULTY_MIN;
			timeLimit = TIME_LIMIT_MIN;
			showTutorial = true;
		}
	}

}
