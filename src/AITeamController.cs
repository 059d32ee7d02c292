using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// AI team. On its turn it replays candidate kicks on hidden ghost copies of the players and ball
/// at a raised time scale. It scores where they come to rest by region, then applies the chosen
/// kick to the real player.
/// </summary>
public class AITeamController : TeamControllerImpl
{
    GameObject[] oppPlayers;                // reference to opponent players on screen
    GameObject targetGoal;                  // reference to opponent's goal
    GameObject ghostBall;                   // ghosts for testing all possiblities
    GameObject[] ghostPlayers;
    GameObject[] ghostOppPlayers;
    /// <summary>
    /// Built in Start from the Ghost, Bounds and GhostBall layers. Raycasts in HasLineOfSight see
    /// only these layers.
    /// </summary>
    int ghostMask;                          // filters out all objects except ones needed for hit testing
    int regionMask;                         // filters out all objects except goal holes
    /// <summary>
    /// The ball's region score is multiplied by this before it is added to the player scores. For
    /// example, a ball score of 4 adds 20.
    /// </summary>
    int ballWeight = 5;                     // importance of ball score relative to other player scores
    List<Play> plays;                       // list of all possible ai plays
    List<PlayerRange> ranges;               // sorted list of distances from each ai player to ball

    static Dictionary<string, int> da;
    
    /// <summary>
    /// Shared hit buffer. RaycastNonAlloc fills at most 10 entries, so any further hits along a ray
    /// are not reported.
    /// </summary>
    RaycastHit2D[] raycastResults = new RaycastHit2D[10];

    //  SETUP OF ALL NECCESSARY COMPONENTS AND INFO FOR AI PLAYER
    private void Start()
    {
        //  turn all necessary double-checking and ghost creation masks
        ghostMask = (1 << LayerMask.NameToLayer("Ghost")) | (1 << LayerMask.NameToLayer("Bounds")) | (1 << LayerMask.NameToLayer("GhostBall"));
        // Single-bit mask for the Regions layer, used by the overlap queries in
        // EvaluateGhostPositions.
        regionMask = 1 << LayerMask.NameToLayer("Regions");

        playerName = GameManager.AITeamAttributes.teamName;

        //  find ball on the field
        ball = GameObject.FindGameObjectWithTag("ball");
    
        /** NO Formation Shifting Allowed */
        LoadFormation(false);

        // instantiate AI players into list in formation order
        players = new GameObject[formation.Length];

        // One player is spawned per formation position, so team size follows the number of
        // "position" tagged objects found.
        for (int i = 0; i < players.Length; i++)
        {
            // spawn AI player on goal line (with different names and separate attributes for selectability)
            players[i] = Instantiate(playerPrefab, formation[i].position, formation[i].rotation) as GameObject;
            // "Player2" marks this team. The opposing team is looked up by "Player1".
            players[i].tag = "Player2";   // tag the second team
            LoadPlayerAttributes(players[i]);

            // load players role according to formation position
            players[i].GetComponent<PlayerController>().role = formation[i].gameObject.GetComponent<Role>().role;
        }

        RequestRegisterTeam();
        findOpponentsGoal();

        // delay finding opponent players by two seconds so that their positions are loaded
        StartCoroutine("ScanForAllPlayersOnField");
    }

    // find other players scoring goal (for now only 2 players allowed)
    private void findOpponentsGoal()
    {
        GameObject[] goals = GameObject.FindGameObjectsWithTag("goal");

        foreach (var goal in goals)
        {
            // Any goal other than this team's own is taken. If more than two exist, the last one
            // found wins.
            if (this.goal != goal)
            {
                targetGoal = goal;
            }
        }
    }

    // instantiates key positions for the opponent players and ball
    System.Collections.IEnumerator ScanForAllPlayersOnField()
    {
        // Gives the other team time to spawn before it is looked up by tag. Ghosts exist only
        // after this, so SimulatePlays must not start before then.
        yield return new WaitForSeconds(2);

        // find opponent player objects at run time
        oppPlayers = GameObject.FindGameObjectsWithTag("Player1");

        CreateGhosts();
    }

    /* Create ghost positions for player, ball and opponents */
    private void CreateGhosts()
    {
        // set ghost ball on top of ball
        ghostBall = Instantiate(ball, Vector3.zero, Quaternion.identity) as GameObject;
        // The GhostBall layer keeps the ghost inside ghostMask, so raycasts can hit it.
        ghostBall.layer = LayerMask.NameToLayer("GhostBall");
        // A null sprite hides the ghost while its collider and Rigidbody2D keep simulating.
        ghostBall.GetComponent<SpriteRenderer>().sprite = null;

        // don't detect collisions on actual ball
        CircleCollider2D[] colliders = ball.GetComponents<CircleCollider2D>();

        foreach (var col in colliders)
        {
            // Only the trigger colliders of the real ball are disabled. Its solid colliders stay
            // active.
            if (col.isTrigger)
            {
                col.enabled = false;
            }
        }

        ghostPlayers = new GameObject[players.Length];
        // Sized by this team's count, so oppPlayers must hold at least as many players, or
        // oppPlayers[i] goes out of range.
        ghostOppPlayers = new GameObject[players.Length];
        
        // set up ghost players and make them invisible
        for (int i = 0; i < ghostPlayers.Length; i ++)
        {
            // Cloned from the live players, so the ghosts carry the mass, drag and role already
            // set on them.
            ghostPlayers[i] = Instantiate(players[i], 
                                          players[i].transform.position,
                                          players[i].transform.rotation) as GameObject;

            Debug.Log("Create Ghosts: " + i);

            // Ghost opponents are paired with oppPlayers by index, and ResetGhosts relies on this
            // same pairing.
            ghostOppPlayers[i] = Instantiate(oppPlayers[i],
                                             oppPlayers[i].transform.position,
                                             oppPlayers[i].transform.rotation) as GameObject;

            // The layer is set on the root only. Child objects keep their own layer.
            ghostPlayers[i].layer = LayerMask.NameToLayer("Ghost");
            ghostOppPlayers[i].layer = LayerMask.NameToLayer("Ghost");

            ghostPlayers[i].tag = "ghost";
            ghostOppPlayers[i].tag = "ghost";

            // Every child renderer is assumed to carry a SpriteRenderer, whose sprite is cleared
            // to hide it.
            Renderer[] childRenderers = ghostPlayers[i].GetComponentsInChildren<Renderer>();
            Renderer[] oppChildRenderers = ghostOppPlayers[i].GetComponentsInChildren<Renderer>();

            foreach (Renderer r in childRenderers)
            {
                r.GetComponent<SpriteRenderer>().sprite = null;
            }

            foreach (Renderer r in oppChildRenderers)
            {
                r.GetComponent<SpriteRenderer>().sprite = null;
            }
        }
    }

    protected override void LoadPlayerAttributes(GameObject player)
    {
        // get player image
        GameObject playerImage = ExtensionMethods.GetChildWithTag(player, "sprite");

        // load AI Team icon
        GameObject aiTeamIcon = GameManager.AITeamAttributes.teamIcon;
        playerImage.GetComponent<SpriteRenderer>().sprite = aiTeamIcon.GetComponent<SpriteRenderer>().sprite;

        //  this time load entirely from AI Player attributes, regardless
        player.GetComponent<Rigidbody2D>().mass = GameManager.AITeamAttributes.GetAttributeValue("weight");
        forceMultiplier = (int)(baseForceMultiplier * GameManager.AITeamAttributes.GetAttributeValue("power"));
        player.GetComponent<Rigidbody2D>().drag = GameManager.AITeamAttributes.GetAttributeValue("friction");
        // Higher spin gives lower angular drag. For example, spin 2 gives angular drag 3.
        player.GetComponent<Rigidbody2D>().angularDrag = 5 - GameManager.AITeamAttributes.GetAttributeValue("spin");
    }

    // loads formation object into formation array... (returns name of formation object)
    protected override string LoadFormation(bool isPlayerOne)
    {
        GameObject formationObject = Instantiate(Resources.Load("Player2Pos")) as GameObject;
        // Spawn order and roles follow the array order returned by FindGameObjectsWithTag. Every
        // active "position" object in the scene is collected.
        GameObject[] formationPositions = GameObject.FindGameObjectsWithTag("position");
        formation = new Transform[formationPositions.Length];
        int x = 0;
        foreach (GameObject p in formationPositions)
        {
            // want these two because of labeling
            formation[x] = p.transform;
            x = x + 1;
        }
        // Deactivated after reading. The stored Transforms are still used for spawn position and
        // rotation.
        formationObject.SetActive(false);
        return "Player2Pos";
    }

    // resets ghosts to original position (all except player)
    private void ResetGhosts()
    {
        // Every ghost, including the one about to kick, is moved back onto its live counterpart.
        for (int i = 0; i < players.Length; i++)
        {
            // reset positions of ghosts
            ghostPlayers[i].transform.position = players[i].transform.position;
            // Zeroing both velocities makes each trial start from rest, unaffected by the previous
            // trial.
            ghostPlayers[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            ghostPlayers[i].GetComponent<Rigidbody2D>().angularVelocity = 0;

            ghostOppPlayers[i].transform.position = oppPlayers[i].transform.position;
            ghostOppPlayers[i].GetComponent<Rigidbody2D>().velocity = Vector2.zero;
            ghostOppPlayers[i].GetComponent<Rigidbody2D>().angularVelocity = 0;
        }

        // reset positions of ball
        ghostBall.transform.position = ball.transform.position;
        ghostBall.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        ghostBall.GetComponent<Rigidbody2D>().angularVelocity = 0;
    }

    /* This is the "brain" and "eyes" of the AI Player
     * Simulates all possible ball contact points for all AI Players
     * Chooses the point that gets the ball in the "best" position...
     * starts with trying to get the ball in the goal, and working its way backwards */
    private System.Collections.IEnumerator SimulatePlays()
    {
        // speed up simulation so AI can play faster ^-^
        Time.timeScale = 25;

        // With time scale 25, each WaitForSeconds(0.1f) passes in about 4 ms of real time. The
        // scale must return to 1 here or in StopPlaySimulations.
        plays = new List<Play>();
        ranges = new List<PlayerRange>();

        ResetGhosts();

        // order ghost players by distance to ball
        foreach (var ghostPlayer in ghostPlayers)
        {
            //  find unit vectors and severity of forces to apply in order to head ball in direction of target
            Vector2 originPoint = GameManager.ConvertTo2D(ghostPlayer.transform.position);
            Vector2 targetPoint = GameManager.ConvertTo2D(ghostBall.transform.position);
            Vector2 lineOfSight = targetPoint - originPoint;
            float dist = lineOfSight.magnitude;
            ranges.Add(new PlayerRange { player = ghostPlayer, distance = dist });
        }

        // sort ranges for fastest plays and remove the two players furthest from ball
        ranges.Sort();
        // Keeps the three nearest players, so the list needs at least five entries or RemoveRange
        // throws. With exactly five, entries 3 and 4 are removed.
        ranges.RemoveRange(3, 2);

        // simulate plays from nearest players to ball to furthest players from ball (prob of different outcomes smaller...)
        foreach (var range in ranges)
        {

            // simulate three types of kicks for the players...

            ResetGhosts();
            GameObject ghostPlayer = range.player;
            string id = ghostPlayer.GetComponent<PlayerController>().role;
            Vector2 originPoint = GameManager.ConvertTo2D(ghostPlayer.transform.position);
            Vector2 targetPoint = GameManager.ConvertTo2D(ghostBall.transform.position);
            Vector2 lineOfSight = targetPoint - originPoint;
            float dist = lineOfSight.magnitude;
            Vector2 normDir = lineOfSight.normalized;

            /* (1) Player has direct line of sight to ball, so first play is to kick ball */
            Vector2 surfacePoint = FindStartPointOnSurface(ghostPlayer, normDir);

            // Passes if the ghost ball is anywhere among the hits within dist, not only if it is
            // the first hit.
            if (HasLineOfSight(surfacePoint, normDir, dist, ghostBall))
            {
                // kick with different force magnitudes (to cover more area)
                int i = 1;
                // One Play is recorded for each force step from 1 to maxForce.
                while (i <= maxForce)
                {
                    ResetGhosts();
                    // Force goes on the ghost player, not the ball. The ball moves only if the
                    // player reaches it.
                    ghostPlayer.GetComponent<Rigidbody2D>().AddForce(i * normDir * forceMultiplier);

                    /* allow ball to continue to move and evaluate play... */
                    yield return new WaitForSeconds(0.1f);
                    // The first 0.1 s wait lets the ball start moving. The loop then waits until
                    // its speed is at most 0.05. Players may still be moving when positions are
                    // scored.
                    while (ghostBall.GetComponent<Rigidbody2D>().velocity.magnitude > 0.05f)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }

                    // evaluate scores in positions
                    int score = EvaluateGhostPositions();
                    plays.Add(new Play { id = id, normDir = normDir, magnitude = i, overallScore = score });
                    i++;
                }
            }

            /* (2) Kick counter clock-wise to try to get player to an angle of free sight at the ball */
            Vector2 leftNormDir = Quaternion.Euler(0, 0, -1) * normDir;
            surfacePoint = FindStartPointOnSurface(ghostPlayer, leftNormDir);
            // The outer loop repeats while the ray at the current angle still reaches the ball.
            // Inside, the angle turns 1 degree per force step, so on the first pass force i is
            // tried at i degrees off the ball line.
            while (HasLineOfSight(surfacePoint, leftNormDir, dist, ghostBall))
            {
                // kick with different force magnitudes (to cover more area)
                int i = 1;
                while (i <= maxForce)
                {
                    ResetGhosts();
                    ghostPlayer.GetComponent<Rigidbody2D>().AddForce(i * leftNormDir * forceMultiplier);
                    yield return new WaitForSeconds(0.1f);
                    while (ghostBall.GetComponent<Rigidbody2D>().velocity.magnitude > 0.05f)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }

                    // evaluate scores in positions
                    int score = EvaluateGhostPositions();
                    // Stores the angle used for this trial, before it is turned again.
                    plays.Add(new Play { id = id, normDir = leftNormDir, magnitude = i, overallScore = score });

                    // get next incrimental angle
                    leftNormDir = Quaternion.Euler(0, 0, -1) * leftNormDir;
                    surfacePoint = FindStartPointOnSurface(ghostPlayer, leftNormDir);
                    i++;
                }
            }

            /* (3) Kick clock-wise to try to get player to an angle of free sight at the ball */
            Vector2 rightNormDir = Quaternion.Euler(0, 0, 1) * normDir;
            surfacePoint = FindStartPointOnSurface(ghostPlayer, rightNormDir);
            // Mirrors the loop above with the angle stepping the opposite way.
            while (HasLineOfSight(surfacePoint, rightNormDir, dist, ghostBall))
            {
                // kick with different force magnitudes (to cover more area)
                int i = 1;
                while (i <= maxForce)
                {
                    ResetGhosts();
                    ghostPlayer.GetComponent<Rigidbody2D>().AddForce(i * rightNormDir * forceMultiplier);
                    yield return new WaitForSeconds(0.1f);
                    while (ghostBall.GetComponent<Rigidbody2D>().velocity.magnitude > 0.05f)
                    {
                        yield return new WaitForSeconds(0.1f);
                    }

                    // evaluate scores in positions
                    int score = EvaluateGhostPositions();
                    plays.Add(new Play { id = id, normDir = rightNormDir, magnitude = i, overallScore = score });

                    // get next incrimental angle
                    rightNormDir = Quaternion.Euler(0, 0, 1) * rightNormDir;
                    surfacePoint = FindStartPointOnSurface(ghostPlayer, rightNormDir);
                    i++;
                }
            }
        }

        // return to normal time speed
        Time.timeScale = 1;

        /* decide which playType to play with (i.e. run task PlayBall) */
        StartCoroutine("PlayBall");

        // PlayBall has already been started and time scale is back to 1, so the real kick runs at
        // normal speed.
        yield return null;
    }

    /* choose the play with the highest score and simulate it */
    private System.Collections.IEnumerator PlayBall()
    {
        // sort plays in descending score order
        plays.Sort();

        // Needs at least index+1 recorded plays. If no kick passed the line-of-sight tests, even
        // index 0 throws.
        int index = 0;
        switch (GameManager.settings.difficulty)
        {
            case 1: index = 2; break;
            case 2: index = 1; break;
            case 3: index = 0; break;
            default: index = 0; break;
        }

        // easy = 3rd best result, normal = 2nd best result, hard = best result
        Play aiPlay = plays[index];

        // find the actual player in the game (not ghost player)
        GameObject player = null;
        // Matched by role string, so roles must be unique within the team.
        foreach (GameObject p in players)
        {
            if (p.GetComponent<PlayerController>().role == aiPlay.id)
            {
                player = p;
                break;
            }
        }

        // If no role matches, there is no kick and SignalPlayCompleted is not started.
        if (player != null)
        {
            currPlayer = player;

            /* go to desired position then kick */
            yield return new WaitForSeconds(0.1f);
            // Same product as the ghost trial: normDir times forceMultiplier times magnitude.
            player.GetComponent<Rigidbody2D>().AddForce(aiPlay.normDir * forceMultiplier * aiPlay.magnitude);

            // signal end of play
            yield return new WaitForSeconds(0.5f);
            StartCoroutine("SignalPlayCompleted");
        }

        yield return null;
    }

    /* Evaluate tentative positions to see if optimal play has been found...
     * Increment overall score by AlloCScore of each player in each  */
    private int EvaluateGhostPositions()
    {
        // add players' positions (could make "better" or closer players weigh more...)
        int totalScore = 0;
        // Room for four regions. Any further overlapping regions are ignored.
        Collider2D[] playerRegion = new Collider2D[4];

        // score players relative to the regions they fall in...
        foreach (var player in ghostPlayers)
        {
            int regionTotal = 0;
            Vector2 playerLoc = GameManager.ConvertTo2D(player.transform.position);
            PlayerController controller = player.GetComponent<PlayerController>();
            // Uses the collider's own radius, without the transform's scale.
            int numRegions = Physics2D.OverlapCircleNonAlloc(playerLoc, player.GetComponent<CircleCollider2D>().radius, playerRegion, regionMask);

            // score all regions the player touches
            for (int i = 0; i < numRegions; i++)
            {
                regionTotal += AllocateScore(controller.role, playerRegion[i]);
            }

            // average over the regions if any available
            if (numRegions > 0)
            {
                // Integer division truncates. For example, regions scoring 5 and 2 average to 3.
                regionTotal /= numRegions;
            }

            totalScore += regionTotal;
            // The buffer is reused below for the ball query.
            Array.Clear(playerRegion, 0, playerRegion.Length);
        }

        // add position of ball
        int ballScore = 0;
        Vector2 ballLoc = GameManager.ConvertTo2D(ghostBall.transform.position);
        int numBallRegions = Physics2D.OverlapCircleNonAlloc(ballLoc, ghostBall.GetComponent<CircleCollider2D>().radius, playerRegion, regionMask);
        for (int i = 0; i < numBallRegions; i++)
        {
            ballScore += AllocateScore("Ball", playerRegion[i]);
        }

        // average over the regions the ball touches
        if (numBallRegions > 1)
        {
            // Dividing by one changes nothing, so only more than one region needs the average.
            ballScore /= numBallRegions;
        }

        // For example, players summing to 12 with a ball score of 3 give 12 + 15 = 27.
        totalScore += (ballScore * ballWeight);

        return totalScore;
    }

    /* allocates the score of the region corresponding to the id */
    private int AllocateScore(string id, Collider2D region)
    {
        // Left and right roles share the same field. Any id not listed scores 0. Each region
        // collider needs a RegionScores component.
        int score = 0;
        switch (id)
        {
            case "Keeper": score = region.gameObject.GetComponent<RegionScores>().keeperScore; break;
            case "LeftDefence": score = region.gameObject.GetComponent<RegionScores>().defendScore; break;
            case "RightDefence": score = region.gameObject.GetComponent<RegionScores>().defendScore; break;
            case "LeftAttack": score = region.gameObject.GetComponent<RegionScores>().attackScore; break;
            case "RightAttack": score = region.gameObject.GetComponent<RegionScores>().attackScore; break;
            case "Ball": score = region.gameObject.GetComponent<RegionScores>().ballScore; break;
        }

        return score;
    }

    private void FixedUpdate()
    {
        // myTurn is cleared right away, so only one simulation starts per turn.
        if (myTurn == true)
        {
            StartCoroutine("SimulatePlays");
            myTurn = false;
        }
    }

    /* test if given conditions of a line from start point in direction of unit vector
     * have contact with a target within distance a specified distance...
     * return true if target hit, false otherwise
     */
    public bool HasLineOfSight(Vector2 startPoint, Vector2 normDir, float dist, GameObject target)
    {
        /* check if result of hit is the player we are testing for contact
         */
        int numHits = Physics2D.RaycastNonAlloc(startPoint, normDir, raycastResults, dist, ghostMask);

        // The target counts even when other colliders lie before it, as long as it is within dist
        // and among the first 10 hits.
        if (numHits > 0)
        {
            for (int i = 0; i < numHits; i++)
            {
                if (raycastResults[i].collider.gameObject == target)
                {
                    return true;
                }
            }
        }
        return false;
    }

    /* returns unit vector pointing from one game object to another */
    public Vector2 FindUnitVector(GameObject origin, GameObject target)
    {
        Vector2 originPoint = GameManager.ConvertTo2D(origin.transform.position);
        Vector2 targetPoint = GameManager.ConvertTo2D(target.transform.position);
        Vector2 lineOfSight = targetPoint - originPoint;
        // If both objects share a position, the result is the zero vector.
        Vector2 normDirection = lineOfSight.normalized;
        return normDirection;
    }

    /* returns the surface point of an object in a given direction... */
    public Vector2 FindStartPointOnSurface(GameObject origin, Vector2 unitVector)
    {
        Vector2 originPoint = GameManager.ConvertTo2D(origin.transform.position);
        Vector2 surfacePoint = Vector2.zero;
        // Only a CircleCollider2D yields a point. Any other collider, or none, gives Vector2.zero.
        if (origin.GetComponent<Collider2D>() is CircleCollider2D)
        {
            // just return the center point for hit testing (circle covers edge)
            surfacePoint = originPoint;
        }

        return surfacePoint;
    }

    // if AI thinks about playing but then player changes formation, then cancel SimulatePlays
    // and just wait for next play (used when changing formations)
    public void StopPlaySimulations()
    {
        // Stopping by name reaches only coroutines started by name, as SimulatePlays is. A
        // PlayBall already started keeps running.
        StopCoroutine("SimulatePlays");

        // reset time scale
        Time.timeScale = 1;
    }

    /* checks to see if its the ai player's turn to play and starts simulatting plays if its true */
    public override void NextPlayerIs(string nextPlayerName)
    {
        // stop sim if changing formations...
        StopPlaySimulations();
        
        // The simulation is stopped on every turn change, including when this AI's turn comes
        // round again.
        if (nextPlayerName == playerName)
        {
            myTurn = true;
        }
    }

}
