using UnityEngine;

/// <summary>
/// The ball. Every trigger it enters is handed to the game controller, which scores it only when
/// it is a team's goal.
/// </summary>
public class BallController : MonoBehaviour {

	public void Reset () {
		Rigidbody2D body = GetComponent<Rigidbody2D> ();
		body.velocity = Vector2.zero;
		body.angularVelocity = 0f;
		transform.position = Vector3.zero;
		transform.rotation = Quaternion.identity;
	}

	void OnTriggerEnter2D (Collider2D other) {
		GameObject.FindGameObjectWithTag ("GameController").GetComponent<GameController> ().GoalScored (other);
	}
}
