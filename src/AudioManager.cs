using UnityEngine;

/// <summary>
/// Plays music and sound effects on sources of its own, honouring the music and sound settings.
/// Each call returns the source used, so the caller can stop it later.
/// </summary>
public class AudioManager : Singleton<AudioManager> {

	public AudioSource PlayMusic (AudioClip clip, float volume) {
		AudioSource source = FreeSource ();
		source.clip = clip;
		source.volume = volume;
		source.loop = true;
		if (GameManager.settings.musicOn) {
			source.Play ();
		}
		return source;
	}

	public AudioSource PlayVoiceOver (AudioClip clip, float volume) {
		AudioSource source = FreeSource ();
		source.clip = clip;
		source.volume = volume;
		source.loop = false;
		if (GameManager.settings.soundFxOn) {
			source.Play ();
		}
		return source;
	}

	/// <summary>
	/// Pauses the sound effects; looping music keeps playing.
	/// </summary>
	public void pauseFX () {
		foreach (AudioSource source in GetComponents<AudioSource> ()) {
			if (!source.loop) {
				source.Pause ();
			}
		}
	}

	public void unpauseFX () {
		foreach (AudioSource source in GetComponents<AudioSource> ()) {
			source.UnPause ();
		}
	}

	public void stopSound (AudioSource source) {
		if (source != null) {
			source.Stop ();
		}
	}

	private AudioSource FreeSource () {
		foreach (AudioSource source in GetComponents<AudioSource> ()) {
			if (!source.isPlaying && !source.isPaused) {
				return source;
			}
		}
		return gameObject.AddComponent<AudioSource> ();
	}
}
