/*
 * Shrinks its object to zero scale at Start unless Facebook reports a login.
 */
using UnityEngine;

public class DisableIfFBNotAvailable : MonoBehaviour {
	
    void Start() {
        if (!FB.IsLoggedIn) {
            transform.localScale = Vector3.zero;
        }
    }
	
}
