using UnityEngine;

/*
 * Attach to an empty, empty, empty!!! game object to initialize Facebook.
 * Then add all FB script to the same game object.
 * 
 * This object will not be destroyed to allow FB to be accessed by all.
 */
public class FBConnector : MonoBehaviour {

    void Awake() {
        // Make sure that we are not destroyed at start of each scene
        DontDestroyOnLoad(gameObject);

        // Init must be manually called first
        FB.Init(SetInit, OnHideUnity);
    }

    void SetInit() {
        FbDebug.Log("SetInit");
        enabled = true; // "enabled" is a property inherited from MonoBehavior
        if (FB.IsLoggedIn) {
            Debug.Log("FB Logged in during Init");
        }
        else {
            Debug.Log("FB did NOT log in during Init");
        }
    }

    /// <summary>
    /// A time scale of 0 halts physics and scaled waits while the SDK covers the game. Showing the
    /// game again always sets 1, whatever scale was in use before.
    /// </summary>
    void OnHideUnity(bool isGameShown) {
        FbDebug.Log("OnHideUnity");
        if (!isGameShown) {
            Time.timeScale = 0;
        }
        else {
            Time.timeScale = 1;
        }
    }
}
