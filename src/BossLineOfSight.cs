/*
 * Runs the boss's attack window while the player is in sight. When the player enters this trigger,
 * the trigger's own collider and mesh are switched off, both bullet spawners are switched on and
 * the parent Animator's "isAttacking" is set. A coroutine undoes all of that five seconds later.
 * Because the collider stays off during those five seconds, the player cannot restart the window
 * until it ends.
 */
using UnityEngine;
using System.Collections;

public class BossLineOfSight : MonoBehaviour
{
    private Animator bossAnim;
    public GameObject bulletSpawn1;
    public GameObject bulletSpawn2;
    private BoxCollider collider;
    private MeshRenderer mesh;
    
    void Start()
    {
        collider = GetComponent<BoxCollider>();
        mesh = GetComponent<MeshRenderer>();
        bossAnim = GetComponentInParent<Animator>();
        // Both spawners start inactive, so nothing is fired until the player first enters the
        // trigger.
        bulletSpawn1.SetActive(false);
        bulletSpawn2.SetActive(false);
    }

    private void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player")
        {
            collider.enabled = false;
            mesh.enabled = false;
            bulletSpawn1.SetActive(true);
            bulletSpawn2.SetActive(true);
            bossAnim.SetBool("isAttacking", true);
            StartCoroutine(ContinuingSearch());
        }
    }

    private IEnumerator ContinuingSearch()
    {
        yield return new WaitForSeconds(5f);
        collider.enabled = true;
        mesh.enabled = true;
        bulletSpawn1.SetActive(false);
        bulletSpawn2.SetActive(false);
        bossAnim.SetBool("isAttacking", false);
    }
}
