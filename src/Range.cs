using System;
using UnityEngine;

/* class to hold cross references to ranges/distances between a game object and the ball */
public class Range : System.IComparable<Range>
{
    public string player;
    public float distance;

    // Descending order sort
    public int CompareTo(Range other)
    {
        // Sorts farthest first, the reverse of PlayerRange.
        if (this.distance > other.distance)
        {
            return -1;
        }
        else if (this.distance < other.distance)
        {
            return 1;
        }

        return 0;
    }

    public override string ToString()
    {
        return "player: " + player + ", distance: " + distance;
    }
}
