/*
 * Alerts an enemy when the player walks into its sight trigger. On entry, EnemyMovement.SeesPlayer
 * starts the chase, the trigger's collider and mesh are hidden, the enemyAttack object is switched
 * on and the alert sound plays. Thirteen seconds later the trigger comes back and enemyAttack is
 * switched off again.
 */
using System.Collections;
using UnityEngine;

public class EnemyLineOfSight : MonoBehaviour
{
    public GameManager gm;
    public GameObject enemyAttack;
    private EnemyMovement enemyMove;
    private BoxCollider collider;
    private MeshRenderer mesh;
    

    // Start is called before the first frame update
    void Start()
    {
        enemyMove = GetComponentInParent<EnemyMovement>();
        collider = GetComponent<BoxCollider>();
        mesh = GetComponent<MeshRenderer>();


        enemyAttack.SetActive(false);

        
    }

    private void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Player")
        {
            enemyMove.SeesPlayer();
            // The collider is disabled so the alert cannot fire again until ContinuingSearch turns
            // it back on.
            collider.enabled = false;
            mesh.enabled = false;

            enemyAttack.SetActive(true);
            gm.EnemyAlert();

            StartCoroutine(ContinuingSearch());
        }
    }

    private IEnumerator ContinuingSearch()
    {
        // This outlasts the chase in EnemyMovement, which ends 5 seconds after SeesPlayer.
        yield return new WaitForSeconds(13f);
        collider.enabled = true;
        mesh.enabled = true;
        enemyAttack.SetActive(false);
    }
}
