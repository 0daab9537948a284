/*
 * Both trigger handlers filter on the Player tag and do nothing further.
 */
using UnityEngine;

public class PlayerHiding : MonoBehaviour
{
    public void OnTriggerEnter(Collider other) {
        if(other.gameObject.tag == "Player")
        {
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if(other.gameObject.tag == "Player")
        {
        }
    }
}
