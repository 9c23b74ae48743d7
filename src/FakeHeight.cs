using UnityEngine;

/// <summary>
/// The player's arrow in fake 3D: the object moves over the ground while its drawn body (trnsBody)
/// rises and falls back under gravity; it stops where the body lands.
/// </summary>
public class FakeHeight : MonoBehaviour
{
    public Transform trnsBody;
    public float gravity = -10f;
    public float damage;

    private Vector2 groundVelocity;
    private float verticalVelocity;
    private bool isGrounded = true;

    public void Initialize(Vector2 groundVelocity, float verticalVelocity, float holdPercentage)
    {
        this.groundVelocity = groundVelocity;
        this.verticalVelocity = verticalVelocity;
        // Same count as PlayerInputActions.ShootArrow: a full hold gives 10 + 100 = 110.
        damage = 10 + holdPercentage;
        isGrounded = false;
    }

    private void Update()
    {
        if (isGrounded) return;

        verticalVelocity += gravity * Time.deltaTime;
        trnsBody.localPosition += new Vector3(0, verticalVelocity, 0) * Time.deltaTime;
        transform.position += (Vector3)groundVelocity * Time.deltaTime;

        if (trnsBody.localPosition.y <= 0)
        {
            trnsBody.localPosition = Vector3.zero;
            isGrounded = true;
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        BossHealth boss = other.GetComponent<BossHealth>();
        if (boss == null) return;

        boss.Damage((int)damage);
        Destroy(gameObject);
    }
}
