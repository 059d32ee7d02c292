using UnityEngine;

/// <summary>
/// Sits on each Regions-layer collider. AllocateScore picks a field by the player's role.
/// </summary>
public class RegionScores : MonoBehaviour {

    public int ballScore;           // how good the ball receiving position is
    public int attackScore;         // the quality of the players position and the quality of its access to the ball
    public int defendScore;         // the quality of the player's position for defense
    public int keeperScore;         // the quality of the player's position for goal keeping

}
