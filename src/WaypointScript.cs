/*
 * Lets a waypoint pause its enemy's movement while the enemy passes through it. On entry it clears
 * isVisible on the assigned enemy's EnemyMovement, and on exit it sets isVisible again. On exit it
 * also turns its own collider off for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaypointScript : MonoBehaviour
{
    public GameObject enemy;
    private Collider col;
    

    void Start()
    {
        col = GetComponent<Collider>();

    }

    void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "Enemy")
        { 
            // Only the assigned enemy is changed, not the object that entered the trigger.
            enemy.GetComponent<EnemyMovement>().isVisible = false;
            
        }
    }

    void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Enemy")
        {
            enemy.GetComponent<EnemyMovement>().isVisible = true;
            // The collider is enabled at this point, so the toggle turns it off until
            // WaypointActivated turns it back on.
            col.enabled = !col.enabled;
            Debug.Log("Collider.enabled = " + col.enabled);
            StartCoroutine(WaypointActivated());
        }
    }

    private IEnumerator WaypointActivated()
    {
        yield return new WaitForSeconds(2f);
        col.enabled = true;
    }
}
