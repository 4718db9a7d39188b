/*
 * Drives an enemy that either chases the object tagged Player or patrols a list of path nodes,
 * moving its transform directly each physics step. FixedUpdate first asks the player's
 * PlayerScript for the current wave type, freezes the enemy when that matches this enemy's
 * waveType, and then calls Movement. Trigger callbacks switch between Alerted (chase) and Cautious
 * (patrol). Leaving the trigger re-aims the patrol at the nearest node through SetNearestNode.
 * Pause and UnPause are called from outside and gate all of this through isPaused.
 */
using UnityEngine;

public class BasicEnemy : MonoBehaviour
{
    /// <summary>
    /// Patrol waypoints in visiting order; an empty array makes a Cautious enemy chase the player
    /// instead of patrolling.
    /// </summary>
    public GameObject[] pathNodes;
    public GlobalEnums.WaveTypes waveType;
    /// <summary>
    /// Public and serialized, so its starting value comes from the inspector; Movement only acts on
    /// Alerted and Cautious, and any other state leaves the enemy standing still.
    /// </summary>
    public GlobalEnums.ActivityState currentActivityState;
    /// <summary>
    /// Loop wraps from the last node to the first; BacktrackF and BacktrackB mean walking forward
    /// or backward, and Movement rewrites this field itself at each end of the path.
    /// </summary>
    public GlobalEnums.NodeMovementType nodeMovementType;
    /// <summary>
    /// Index into pathNodes of the node being walked to; Movement and SetNearestNode keep it within
    /// 0..pathNodes.Length-1.
    /// </summary>
    protected int currentPathNode;
    public float moveSpeed = 2.5f;
    /// <summary>
    /// Per-axis arrival box: a node counts as reached when both |dx| and |dy| are under 0.5, not
    /// when the straight-line distance is.
    /// </summary>
    protected Vector2 minChangeNodeDistance = new Vector2(.5f, .5f);

    /// <summary>
    /// True while the player's wave matches this enemy's waveType; Movement then does nothing.
    /// </summary>
    protected bool isAsleep;

    protected void Start()
    {
    }

    protected bool isPaused;
    protected void FixedUpdate()
    {
        if (!isPaused)
        {
            // Looked up by tag on every step, so the scene needs an object tagged Player that
            // carries a PlayerScript.
            GlobalEnums.WaveTypes currentWave = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerScript>().GetCurrentWaveType();
            if (currentWave == waveType)
            {
                isAsleep = true;
            }
            else
            {
                isAsleep = false;
            }
            Movement();
        }
    }

    public void UnPause()
    {
        isPaused = false;
    }

    public void Pause()
    {
        isPaused = true;
        // Clears any velocity on the body so it does not keep drifting while isPaused blocks
        // Movement.
        GetComponent<Rigidbody2D>().velocity = new Vector2(0, 0);
    }

    protected void Movement()
    {
        if(isAsleep)
        {
        
        }
        else if(currentActivityState == GlobalEnums.ActivityState.Alerted || (currentActivityState == GlobalEnums.ActivityState.Cautious && pathNodes.Length <= 0))
        {
            // Chase branch: Alerted, or Cautious with no nodes. MoveTowards caps each step at
            // moveSpeed * fixedDeltaTime, e.g. 2.5 * 0.02 = 0.05 units, and never overshoots the
            // target.
            Vector2 playerPos = GameObject.FindGameObjectWithTag("Player").transform.position;
            transform.position = Vector2.MoveTowards(transform.position, playerPos, moveSpeed * Time.fixedDeltaTime);
            // Setting transform.right to the offset turns the object's local x axis toward the
            // target.
            transform.right =  new Vector3(playerPos.x, playerPos.y, 0) - transform.position;

        }
        else if(currentActivityState == GlobalEnums.ActivityState.Cautious && pathNodes.Length > 0 && nodeMovementType == GlobalEnums.NodeMovementType.Loop)
        {
            // Loop patrol: head for the current node and, once inside the arrival box, advance the
            // index, wrapping past the last node back to 0 (with 3 nodes: 0, 1, 2, 0, ...).
            Vector2 currentNodePos = pathNodes[currentPathNode].transform.position;
            transform.position = Vector2.MoveTowards(transform.position, currentNodePos, moveSpeed * Time.fixedDeltaTime);
            transform.right =  new Vector3(currentNodePos.x, currentNodePos.y, 0) - transform.position;

            Vector2 distance = currentNodePos - new Vector2(transform.position.x, transform.position.y);

            if(Mathf.Abs(distance.x) < minChangeNodeDistance.x && Mathf.Abs(distance.y) < minChangeNodeDistance.y)
            {
                currentPathNode++;
                if(currentPathNode >= pathNodes.Length)
                {
                    currentPathNode = 0;
                }
            }
        }
        else if(currentActivityState == GlobalEnums.ActivityState.Cautious && pathNodes.Length > 0 && nodeMovementType != GlobalEnums.NodeMovementType.Loop)
        {
            Vector2 currentNodePos = pathNodes[currentPathNode].transform.position;
            transform.position = Vector2.MoveTowards(transform.position, currentNodePos, moveSpeed * Time.fixedDeltaTime);
            transform.right =  new Vector3(currentNodePos.x, currentNodePos.y, 0) - transform.position;

            Vector2 distance = currentNodePos - new Vector2(transform.position.x, transform.position.y);

            if(Mathf.Abs(distance.x) < minChangeNodeDistance.x && Mathf.Abs(distance.y) < minChangeNodeDistance.y)
            {
                // Going forward past the end steps the index back and flips to BacktrackB. Because
                // the BacktrackB check below runs in the same step, the index then drops once
                // more. With 3 nodes, arriving at node 2 sends the enemy straight on to node 1 (2
                // -> 3 -> 2 -> 1).
                if(nodeMovementType == GlobalEnums.NodeMovementType.BacktrackF)
                {
                    currentPathNode++;
                    if(currentPathNode >= pathNodes.Length)
                    {
                        currentPathNode--;
                        nodeMovementType = GlobalEnums.NodeMovementType.BacktrackB;
                    }
                }

                // Going backward past the start flips to BacktrackF, but the forward check has
                // already run, so at node 0 the index stays 0 for this step. The next arrival
                // check, still inside the box, moves it to 1. With a single node both checks leave
                // the index at 0.
                if(nodeMovementType == GlobalEnums.NodeMovementType.BacktrackB)
                {
                    currentPathNode--;
                    if(currentPathNode < 0)
                    {
                        currentPathNode++;
                        nodeMovementType = GlobalEnums.NodeMovementType.BacktrackF;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Picks the node closest to the enemy by Manhattan distance in x and y, with z ignored, so
    /// patrol resumes from there rather than from the index held before the chase.
    /// </summary>
    void SetNearestNode()
    {
        // Starting sentinel: only a node closer than 199998 Manhattan units can replace it.
        Vector3 closestDistance = new Vector3(99999, 99999, 99999);
        int nodeIndex = -1;
        for(int i = 0; i < pathNodes.Length; i++)
        {
            Vector3 nextDistance = pathNodes[i].transform.position - transform.position;
            if(Mathf.Abs(nextDistance.x) + Mathf.Abs(nextDistance.y) < Mathf.Abs(closestDistance.x) + Mathf.Abs(closestDistance.y))
            {
                closestDistance = nextDistance;
                nodeIndex = i;
            }
        }

        // With no nodes, nodeIndex stays -1 and currentPathNode keeps its old value.
        if(nodeIndex > -1)
        {
            currentPathNode = nodeIndex;
        }
    }



    /// <summary>
    /// Solid contacts with enemies, walls or the player are switched off for that pair of colliders
    /// on first touch, so afterwards they pass through each other; the player is detected through
    /// the trigger callbacks below instead.
    /// </summary>
    protected void OnCollisionEnter2D(Collision2D col)
    {
        if(col.gameObject.tag == "Enemy")
        {
            Physics2D.IgnoreCollision(col.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        }

        if(col.gameObject.tag == "Wall")
        {
            Physics2D.IgnoreCollision(col.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        }

        if(col.gameObject.tag == "Player")
        {
            Physics2D.IgnoreCollision(col.gameObject.GetComponent<Collider2D>(), GetComponent<Collider2D>());
        }
    }

    protected void OnTriggerEnter2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            // Entering the trigger switches Movement to its chase branch.
            currentActivityState = GlobalEnums.ActivityState.Alerted;
        }
    }

    protected void OnTriggerExit2D(Collider2D col)
    {
        if(col.gameObject.tag == "Player")
        {
            // Re-targets the nearest node before patrol resumes; without it the enemy would walk
            // back to whichever node it was heading for when the chase began.
            SetNearestNode();
            currentActivityState = GlobalEnums.ActivityState.Cautious;
        }
    }

    /// <summary>
    /// Editor-only preview of the path while the object is selected, coloured by waveType: red for
    /// Sin, yellow for Square, blue for Triangle.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        if(waveType == GlobalEnums.WaveTypes.Sin)
        {
            Gizmos.color = Color.red;
            
        }
        else if(waveType == GlobalEnums.WaveTypes.Square)
        {
            Gizmos.color = Color.yellow;
        }
        else if(waveType == GlobalEnums.WaveTypes.Triangle)
        {
            Gizmos.color = Color.blue;
        }

        // Loop draws the closing edge from the last node back to node 0; the backtrack types draw
        // each segment forward and then again backward, with no closing edge.
        if(nodeMovementType == GlobalEnums.NodeMovementType.Loop)
        {
            for(int i = 0; i < pathNodes.Length; i++)
            {
                if(i < pathNodes.Length - 1)
                {
                    Gizmos.DrawLine(pathNodes[i].transform.position, pathNodes[i + 1].transform.position);
                }
                else if(i >= pathNodes.Length - 1)
                {
                    Gizmos.DrawLine(pathNodes[i].transform.position, pathNodes[0].transform.position);
                }
            }
        }
        else if(nodeMovementType != GlobalEnums.NodeMovementType.Loop)
        {
            for(int i = 0; i < pathNodes.Length - 1; i++)
            {
                if(i <= pathNodes.Length - 2)
                {
                    Gizmos.DrawLine(pathNodes[i].transform.position, pathNodes[i + 1].transform.position);
                }
            }

            for(int i = pathNodes.Length - 1; i >= 1; i--)
            {
                if(i >= 1)
                {
                    Gizmos.DrawLine(pathNodes[i].transform.position, pathNodes[i - 1].transform.position);
                }
            }
        }
    }
}
