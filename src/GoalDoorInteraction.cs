using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class GoalDoorInteraction : MonoBehaviour
{
    //This script is for opening the doors the player completes the game
    [SerializeField] private Animator doorAnim;
    public GameManager gm;
    

    /// <summary>
    /// Opening the door plays its sound and shows the completion screen 2 seconds later, giving the
    /// open animation time.
    /// </summary>
    public void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Player")
        {
            doorAnim.SetBool("isOpening", true);
            StartCoroutine(GameComplete());
            gm.DoorOpen();
        }
    }

    private IEnumerator GameComplete()
    {
        yield return new WaitForSeconds(2f);
        gm.MissionCompleteScreen();
    }
}
