using UnityEngine;

/// <summary>
/// One counter: its role in the formation, its target marker, its jersey and its kick sound.
/// </summary>
public class PlayerController : MonoBehaviour {
	public string role;

	/// <summary>
	/// Shows or hides the target marker under the counter and returns it.
	/// </summary>
	public GameObject ControlTarget (bool enable) {
		GameObject target = gameObject.GetChildWithTag ("target");
		target.SetActive (enable);
		return target;
	}

	/// <summary>
	/// Dresses the counter in the jersey sprite of that name from Resources/Jerseys.
	/// </summary>
	public void LoadTeamSkin (string jersey) {
		gameObject.GetChildWithTag ("sprite").GetComponent<SpriteRenderer> ().sprite = Resources.Load ("Jerseys/" + jersey) as Sprite;
	}

	/// <summary>
	/// Plays the kick sound, louder for a harder kick (full volume at a force of 1000).
	/// </summary>
	public void OnPlay (float force) {
		AudioSource kick = GetComponent<AudioSource> ();
		AudioManager.Instance.PlayVoiceOver (kick.clip, kick.volume * Mathf.Clamp01 (force / 1000f));
	}
}
