using UnityEngine;
using System.Collections;

public class BossMovement : MonoBehaviour
{
    private Animator bossAnim;
    public Transform targetObject;

    void Start()
    {
        bossAnim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        // Starts a new rotation chain every frame, so many chains overlap, each setting the same
        // animator flags on its own 4s, 1s, 4s, 1s schedule.
        StartCoroutine(BossRotating());
    }

    private IEnumerator BossFirstIdle()
    {
        yield return new WaitForSeconds(1f);
        bossAnim.SetBool("isRotatingAgain", false);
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
