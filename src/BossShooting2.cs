/*
 * Fires the bullet prefab from bulletSpawn each time the waitForSeconds interval runs out, and
 * plays the manager's firing sound with each shot.
 */
using UnityEngine;

public class BossShooting2 : MonoBehaviour
{
    public GameManager gm;
    public Transform bulletSpawn;
    public GameObject bullet;
    public float waitForSeconds = 2f;
    private float waitTime;
    
    void Start()
    {
        waitTime = Time.time + waitForSeconds;
    }

    // Update is called once per frame
    void Update()
    {
        // For example, with Start at t=10, the first shot comes on the first frame after t=12.
        // Time.time does not advance while timeScale is 0, so no shots are fired during menus.
        if (Time.time > waitTime)
        {
            waitTime = Time.time + waitForSeconds;
            Instantiate(bullet, bulletSpawn.position, bulletSpawn.rotation);
            gm.BulletFire();
        }
    }
}
