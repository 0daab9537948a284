/*
 * Switches an enemy's shooting on while the player is inside this trigger and off when the player
 * leaves. This is done through the parent Animator's "isShooting" and the bullet spawner's active
 * state.
 */
using UnityEngine;

public class EnemyAttack : MonoBehaviour
{
    // Start is called before the first frame update
    private Animator enemyAnim;
    public GameObject bulletSpawn;

    void Start()
    {
        enemyAnim = GetComponentInParent<Animator>();
        // Inactive at start, so the enemy does not shoot until the player first enters.
        bulletSpawn.SetActive(false);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            enemyAnim.SetBool("isShooting", true);
            
            bulletSpawn.SetActive(true);
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            enemyAnim.SetBool("isShooting", false);
            bulletSpawn.SetActive(false);
        }
    }
}
