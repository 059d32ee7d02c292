using UnityEngine;

public class Role : MonoBehaviour {

    /// <summary>
    /// Must equal one of AllocateScore's role labels, or the player scores 0.
    /// </summary>
    public string role;     // role of field position on pitch

}
