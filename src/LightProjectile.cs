/*
 * Destroys the projectile on its first 2D collision with anything.
 */
using UnityEngine;

public class LightProjectile : MonoBehaviour
{
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Destroy(gameObject);
    }
}
