/*
 * Moves a bullet along its own down axis at speed units per second and destroys it after lifetime
 * seconds.
 */
using UnityEngine;

public class BulletLifetime : MonoBehaviour
{
    public float speed = 10f;
    public float lifetime = 5f;
    private GameManager gm;
    void Awake()
    {
        // The timer is set once, using the lifetime value held at Awake.
        Invoke("DestroyBullet", lifetime);
    }

    void Update()
    {
        transform.Translate(0, -speed * Time.deltaTime, 0);
    }

    void DestroyBullet()
    {
        Destroy(gameObject);
    }
}
