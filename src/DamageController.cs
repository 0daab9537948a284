/*
 * Hides the parent bullet's mesh when it hits the player, and asks the GameManager to apply
 * damage.
 */
using UnityEngine;

public class DamageController : MonoBehaviour
{
    public int bulletDamage;
    public MeshRenderer bulletMesh;
    private GameManager gm;
    
    void Start()
    {
        bulletMesh = GetComponentInParent<MeshRenderer>();
        gm = FindObjectOfType<GameManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "Player")
        {
            bulletMesh.enabled = false;
            // The amount taken off comes from the DamageController assigned on the GameManager,
            // not from this component's bulletDamage.
            gm.Damage();

        }
    }
}
