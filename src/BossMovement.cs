using UnityEngine;
using System.Collections;

public class BossMovement : MonoBehaviour
{
    private Animator bossAnim;
    public Transform targetObject;
    private bool isCycling;

    void Start()
    {
        bossAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Starts a rotation chain only once the last one has ended, so one 4s, 1s, 4s, 1s cycle
        // runs at a time.
        if (!isCycling)
        {
            isCycling = true;
            StartCoroutine(BossRotating());
        }
    }

    private IEnumerator BossFirstIdle()
    {
        yield return new WaitForSeconds(1f);
        bossAnim.SetBool("isRotatingAgain", false);
        isCycling = false;
    }
    /// <summary>
    /// Each step sets a flag and starts the next, so the cycle is rotate, face opposite, rotate
    /// again, idle.
    /// </summary>
    private IEnumerator BossRotating()
    {
        yield return new WaitForSeconds(4f);
        bossAnim.SetBool("isRotating", true);
        StartCoroutine(BossSecondIdle());
    }

    private IEnumerator BossSecondIdle()
    {
        yield return new WaitForSeconds(1f);
        bossAnim.SetBool("isRotating", false);
        bossAnim.SetBool("isFacingOpposite", true);
        StartCoroutine(BossRotatingAgain());
    }

    private IEnumerator BossRotatingAgain()
    {
        yield return new WaitForSeconds(4f);
        bossAnim.SetBool("isRotatingAgain", true);
        bossAnim.SetBool("isFacingOpposite", false);
        StartCoroutine(BossFirstIdle());
    }
}
