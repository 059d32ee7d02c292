using UnityEngine;
using System.Collections;

/// <summary>
/// Sits on the Main Camera. Shaking rolls the camera by up to amount degrees, easing off over the
/// duration.
/// </summary>
public class CameraControl : MonoBehaviour {
	private Quaternion restRotation;

	void Awake () {
		restRotation = transform.rotation;
	}

	public void ShakeCamera (float duration, float amount) {
		StopAllCoroutines ();
		StartCoroutine (Shake (duration, amount));
	}

	IEnumerator Shake (float duration, float amount) {
		for (float left = duration; left > 0f; left -= Time.deltaTime) {
			transform.rotation = restRotation * Quaternion.Euler (0, 0, Random.Range (-amount, amount) * left / duration);
			yield return null;
		}
		transform.rotation = restRotation;
	}
}
