/*
 * Fires this object's bullet prefab from bulletSpawn at most once every waitForSeconds, and plays
 * the manager's firing sound with each shot.
 */
using UnityEngine;
using System.Collections;

public class BossShooting : MonoBehaviour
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

    void Update()
    {
        // A new delayed check starts every frame. Only the first check that finds the timer
        // expired fires, because it moves waitTime forward before the later checks run.
        StartCoroutine(ShootDelay());
     
    }
    private IEnumerator ShootDelay()
    {
        // The fire test runs one second after the frame that started this check.
        yield return new WaitForSeconds(1f);
        if(Time.time > waitTime)
        {
            waitTime = Time.time + waitForSeconds;
            Instantiate(bullet, bulletSpawn.position, bulletSpawn.rotation);
            gm.BulletFire();
        }
    }
}
