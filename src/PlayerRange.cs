using System;
using UnityEngine;

/* class to hold cross references to ranges/distances between a game object and the ball */
public class PlayerRange : System.IComparable<PlayerRange>
{
    public GameObject player;
    public float distance;
    
    // Ascending order sort
    public int CompareTo(PlayerRange other)
    {
        // Nearest first. SimulatePlays depends on this order before it drops the last two entries.
        if (this.distance > other.distance)
        {
            return 1;
        }
        else if (this.distance < other.distance)
        {
            return -1;
        }
        
        return 0;
    }

    public override string ToString()
    {
        return ("player: " + player + ", distance: " + distance);
    }
}
