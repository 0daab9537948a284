/*
 * Defeats this enemy when the player touches it. Touching it starts the player's attack animation,
 * lowers numberOfEnemies on the parent EnemyMovement, plays the attack sound and destroys this
 * object one second later. The goal door is shown once the counter reaches exactly zero.
 */
using System.Collections;
using UnityEngine;

public class EnemyDefeat : MonoBehaviour
{
    [SerializeField] private Animator playerAnim;
    private EnemyMovement enemyMove;
    public GameObject doorGoal;
    private bool opensDoor;
    public GameManager gm;

    void Start()
    {
        enemyMove = GetComponentInParent<EnemyMovement>();
        doorGoal.SetActive(false);
    }

    public void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            playerAnim.SetBool("isAttacking", true);
            // The counter is read from this enemy's own parent EnemyMovement.
            enemyMove.numberOfEnemies--;
            StartCoroutine(IsDefeated());
            gm.PlayerAttack();

            if (enemyMove.numberOfEnemies > 0)
            {
                print("The Enemies are still here!");
            }
            else if (enemyMove.numberOfEnemies == 0)
            {
                opensDoor = true;
                print("Yeah! Got one!");
            }
            // opensDoor is never cleared, so once it is set, every later defeat by this component
            // shows the door again.
            if (opensDoor)
            {
                doorGoal.SetActive(true);
            }
        }
    }

    private IEnumerator IsDefeated()
    {
        // The one-second delay gives the attack animation time to play before the bool is reset
        // and the object is destroyed.
        yield return new WaitForSeconds(1f);
        playerAnim.SetBool("isAttacking", false);
        Destroy(gameObject);
    }
}
