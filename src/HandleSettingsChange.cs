/*
 * Binds four NGUI sliders to GameManager.settings. Awake registers the change handlers and then
 * sets each slider from the saved settings. Difficulty and time limit map linearly onto 0 to 1,
 * and the two on/off options map to 0 or 1. Each handler maps the slider value back, updates the
 * setting and saves at once.
 */
using UnityEngine;

public class HandleSettingsChange : MonoBehaviour {
	public UISlider difficultySlider;
	public UISlider musicOnSlider;
	public UISlider soundFXSlider;
	public UISlider timeLimitChangeSlider;

	void Awake()
	{
		EventDelegate.Add(difficultySlider.onChange, OnDifficultyChange);
		EventDelegate.Add(musicOnSlider.onChange, OnMusicChange);
		EventDelegate.Add(soundFXSlider.onChange, OnSoundFXChange);
		EventDelegate.Add(timeLimitChangeSlider.onChange, OnTimeLimitChange);

		// Difficulty 2 in the range 1 to 3 puts the slider at 0.5.
		difficultySlider.value = (float)(GameManager.settings.difficulty - Settings.DIFFICULTY_MIN) /
			(Settings.DIFFICULTY_MAX-Settings.DIFFICULTY_MIN);

		timeLimitChangeSlider.value = (float)(GameManager.settings.timeLimit - Settings.TIME_LIMIT_MIN) /
			(Settings.TIME_LIMIT_MAX - Settings.TIME_LIMIT_MIN);

		musicOnSlider.value = GameManager.settings.musicOn ? 1 : 0;
		soundFXSlider.value = GameManager.settings.soundFxOn ? 1 : 0;
	}

	void OnDifficultyChange()
	{
		// The cast truncates: a slider at 0.9 gives 1 + (int)1.8 = 2, so only the very end of the
		// slider reaches DIFFICULTY_MAX.
		GameManager.settings.difficulty = Settings.DIFFICULTY_MIN +
			(int)(UIProgressBar.current.value * (Settings.DIFFICULTY_MAX-Settings.DIFFICULTY_MIN));
		GameManager.settings.SaveSettings();
	}

	void OnMusicChange()
	{
		if (UIProgressBar.current.value == 0) {
			GameManager.settings.musicOn = false;
			AudioManager.Instance.stopSound(GameManager.MusicPlayer);
		}else {
			GameManager.settings.musicOn = true;
			AudioManager.Instance.stopSound(GameManager.MusicPlayer);
			// The old music stops before the new source starts, so two tracks don't play together.
			// The clip and volume come from this object's AudioSource.
			GameManager.MusicPlayer=AudioManager.Instance.PlayMusic(GetComponent<AudioSource>().clip, GetComponent<AudioSource>().volume);
		}
		GameManager.settings.SaveSettings();
	}

	void OnSoundFXChange()
	{
		if (UIProgressBar.current.value == 0) {
			GameManager.settings.soundFxOn = false;
		}else {
			GameManager.settings.soundFxOn = true;
		}
		GameManager.settings.SaveSettings();
	}

	void OnTimeLimitChange()
	{
		// A slider at 0.5 gives 180 + (int)180 = 360.
		GameManager.settings.timeLimit = Settings.TIME_LIMIT_MIN +
			(int)(UIProgressBar.current.value * (Settings.TIME_LIMIT_MAX-Settings.TIME_LIMIT_MIN));
		GameManager.settings.SaveSettings();
	}
}
