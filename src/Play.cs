using System;
using UnityEngine;

/* class used for AI Player to decide what to do on its turn
 * picks the play with the highest "score", where score is how good the positions of 
 * AI players are after the ball hits the ground
 */
public class Play : System.IComparable<Play>
{
    /// <summary>
    /// Matched against PlayerController.role to find the real player.
    /// </summary>
    public string id;               // role of the player that kicks
    public Vector2 normDir;         // unit vector to send ball (added in combination with appropriate magnitude)
    /// <summary>
    /// Holds the trial's force step, from 1 to maxForce. The kick applies it scaled by
    /// forceMultiplier.
    /// </summary>
    public float magnitude;         // severity of the kick (the power)
    public int overallScore;        // overall quality of the play (positions of players after ball hits ground)

    // sort plays in descending order (highest score first)
    public int CompareTo(Play other)
    {
        // List.Sort is not stable, so plays with equal scores come out in no fixed order. The pick
        // by difficulty can vary among ties.
        if (this.overallScore > other.overallScore)
        {
            return -1;
        }
        else if (this.overallScore < other.overallScore)
        {
            return 1;
        }

        return 0;
    }

    public override string ToString()
    {
        return ("id: " + id + ", magnitude: " + magnitude + ", direction: " + normDir.ToString() + ", score: " + overallScore);
    }
}
