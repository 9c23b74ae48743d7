/*
 * Ability that fires one prefab projectile from the Boss-tagged object toward the Player-tagged
 * object. Shots are limited by a cooldown whose length is derived from the projectile speed.
 */
using UnityEngine;

class ProjectileThrow : Ability
{   
    public GameObject projectilePrefab;
    public float projectileSpeed = 5;

    private float fireRate;
    private Transform boss;
    private Transform player;
    private GameObject projectile;

    public override void OnEnable()
    {
        // The cooldown value is twice the speed: the default 5 gives 10.
        fireRate = projectileSpeed * 2;
        if (cooldown == null)
        {
            cooldown = new Cooldown(fireRate);
        }
        cooldown.StartCooldown();
        // Both transforms are looked up once, on enable. The null-conditional leaves them null
        // when no tagged object exists.
        boss = GameObject.FindGameObjectWithTag("Boss")?.transform;
        player = GameObject.FindGameObjectWithTag("Player")?.transform;
    }

    public override void Activate()
    {
        if (cooldown.IsCoolingDown)
        {
            Debug.Log("Habilidade em cooldown: " + cooldown.RemainingTime); 
            return;
        }

        projectile = GameObject.Instantiate(projectilePrefab);
        // The instance stays inactive until it has been positioned and rotated at the boss.
        projectile.SetActive(false);

        cooldown.StartCooldown();

        projectile.transform.position = boss.position;
        projectile.transform.rotation = Quaternion.identity;
        projectile.SetActive(true);

        // Direction is normalized, so projectileSpeed alone sets how fast the projectile travels.
        // A missing Rigidbody2D only logs a warning.
        Vector2 direction = (player.position - boss.position).normalized;

        Rigidbody2D rb = projectile.GetComponent<Rigidbody2D>();
        if (rb != null)
        {
            rb.linearVelocity = direction * projectileSpeed;
        }
        else
        {
            Debug.LogWarning("O projétil não tem um Rigidbody2D!");
        }
    }

    public override bool CanUse()
    {
        return !cooldown.IsCoolingDown;
    }
}
