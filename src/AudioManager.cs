using UnityEngine;

/// <summary>
/// Plays music and sound effects on sources of its own, honouring the music and sound settings.
/// Each call returns the source used, so the caller can stop it later.
/// </summary>
public class AudioManager : Singleton<AudioManager> {

	public AudioSource PlayMusic (AudioClip clip, float volume) {
		return Play (clip, volume, true, GameManager.settings.musicOn);
	}

	public AudioSource PlayVoiceOver (AudioClip clip, float volume) {
		return Play (clip, volume, false, GameManager.settings.soundFxOn);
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

	private AudioSource Play (AudioClip clip, float volume, bool loop, bool on) {
		AudioSource source = FreeSource ();
		source.clip = clip;
		source.volume = volume;
		source.loop = loop;
		if (on) {
			source.Play ();
		}
		return source;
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
