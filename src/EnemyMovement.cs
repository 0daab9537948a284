/*
 * Drives an enemy over a NavMesh, either patrolling its waypoints in a loop or chasing
 * targetObject for a few seconds after it spots the player. The NavMeshAgent plans the path but
 * does not move the transform. OnAnimatorMove copies the agent's next position onto the transform.
 * Each frame, Update picks a destination from the isVisible, isClose and isAudible flags, passes
 * it to the agent and sets "isMoving" from the agent's local velocity. SeesPlayer, waypoint
 * collisions and WaypointScript change those flags over time.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.AI;

[RequireComponent(typeof(NavMeshAgent))]

public class EnemyMovement : MonoBehaviour
{
    public GameManager gm;
    private NavMeshAgent enemyNav;
    private Vector2 velocity = Vector2.zero;
    private Vector3 destination, worldDeltaPosition;
    private Vector2 groundDeltaPosition;
    private Animator enemyAnim;
    public bool isVisible, isAudible, isClose;
    public Transform targetObject;
    private int nextIndex;
    public GameObject[] waypoints;
    public int numberOfEnemies;
    
    
    void Start()
    {
        enemyAnim = GetComponent<Animator>();
        
        enemyNav = GetComponent<NavMeshAgent>();
        enemyNav.updatePosition = false;//Prevents the agent and the object from distorting 
        
        // Passing zero makes NextWaypoint return the first waypoint.
        destination = NextWaypoint(Vector3.zero);
        isVisible = true;
    }

    // Update is called once per frame
    void Update()
    {
        // visible and close means chase; visible and not close means patrol; not visible and not
        // audible means idle at the origin; not visible but audible means patrol.
        if(isVisible && isClose == true){
            seekFunction();
        }
        
        else if(isVisible && isClose == false){
            patrolFunction();
        }
        
        else if(isVisible == false && isAudible == false){
            IdleFunction();
        }
        
        else if (isVisible == false && isAudible == true){
            patrolFunction();
        }
        
        enemyNav.SetDestination(destination);
        worldDeltaPosition = enemyNav.nextPosition - transform.position;
        groundDeltaPosition.x = Vector3.Dot(transform.right, worldDeltaPosition);
        groundDeltaPosition.y = Vector3.Dot(transform.forward, worldDeltaPosition);
        // The agent's step is projected onto the enemy's right and forward axes, then divided by
        // frame time. For example, a 0.01 forward step in a 0.02 s frame gives (0, 0.5). Frames of
        // almost zero length give zero instead of dividing by them.
        velocity = (Time.deltaTime > 0.00001f) ? groundDeltaPosition / Time.deltaTime : Vector2.zero;


        // Movement counts only when speed is above 0.025 and the agent is still more than its
        // radius from the destination.
        bool isMove = velocity.magnitude > 0.025f && enemyNav.remainingDistance > enemyNav.radius;
        enemyAnim.SetBool("isMoving", isMove);
        
        
    }

    private void OnAnimatorMove()
    {
        // The agent's planned position is applied to the transform when the Animator processes
        // root motion.
        transform.position = enemyNav.nextPosition;
    }

    public void SeesPlayer()
    {
        enemyAnim.SetBool("isAlert", true);
        // Both coroutines start together, so the chase runs from 1 s to 5 s after the player is
        // spotted, with the animator playing at double speed.
        StartCoroutine(FollowPlayer());
        StartCoroutine(NotFollowingPlayer());
    }

    private IEnumerator FollowPlayer()
    {
        yield return new WaitForSeconds(1f);
        enemyAnim.SetBool("isAlert", false);
        enemyAnim.speed = 2;
        isClose = true;
        
    }

    private IEnumerator NotFollowingPlayer()
    {
        yield return new WaitForSeconds(5f);
        enemyAnim.speed = 1;
        isClose = false;
    }

    private void OnCollisionEnter(Collision col)
    {
        // This test matches the object named "Player", whereas the other checks in this file match
        // on tags.
        if(col.gameObject.name == "Player")
        {
            // Touching the player calls GameOverScreen, which only ends the game if health is
            // already 0 or below.
            gm.GameOverScreen();
        }
        
        
        if (col.gameObject.tag == "Waypoint")
        {
            // Touching a waypoint makes the enemy idle for one second, with its destination set to
            // the origin, before Visible restores patrol.
            isVisible = false;
            StartCoroutine(Visible());
        }
    }

    private IEnumerator Visible()
    {
        yield return new WaitForSeconds(1f);
        isVisible = true;
    }
    
    void seekFunction(){ 
        // Without a target, the enemy falls back to idling at the origin.
        if(targetObject)
        {
            destination = targetObject.position;
        
        }
        else
        {
            IdleFunction();
        }
            
    }
    
    void patrolFunction(){
        // The next waypoint is chosen once the enemy is within 2.5 units of its current
        // destination.
        if(Vector3.Distance(transform.position, destination) < 2.5){
            destination = NextWaypoint(destination);
        }
    }
    
    void IdleFunction(){
        enemyAnim.SetBool("isMoving", false);
        destination = Vector3.zero;
    }
    
    /// <summary>
    /// A zero position restarts the route at index 0. Otherwise the waypoint whose position matches
    /// exactly is followed by the next one, wrapping around: with 3 waypoints, index 2 leads to 0.
    /// If nothing matches, the previous nextIndex is reused. waypoints must not be empty.
    /// </summary>
    public Vector3 NextWaypoint(Vector3 currentPosition){
        Debug.Log(currentPosition);
        if(currentPosition != Vector3.zero)
            {
                for(int i = 0; i < waypoints.Length; i++)
                {
                    if(currentPosition == waypoints[i].transform.position)
                    {
                        nextIndex = (i + 1) % waypoints.Length;
                    }
                }
            }
        else
        {
            nextIndex = 0;
        }
        
    return waypoints[nextIndex].transform.position;
    }
}
