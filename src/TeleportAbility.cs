/*
 * Ability that, when off cooldown, moves the Boss-tagged object to a random point
 * distanceFromTarget away from the Player-tagged object, then restarts the cooldown.
 */
using UnityEngine;

public class TeleportAbility : Ability
{
    public float fireRate = 20;
    public float distanceFromTarget = 8;
    
    private Transform boss;
    private Transform targetPosition;
    
    public override void OnEnable()
    {
        if (cooldown == null)
        {
            cooldown = new Cooldown(fireRate);
        }
        cooldown.StartCooldown();
    }

    public override void Activate()
    {
        if (cooldown.IsCoolingDown)
        {
            return;
        }
        cooldown.StartCooldown();
        
        boss = GameObject.FindGameObjectWithTag("Boss").transform;
        targetPosition = GameObject.FindGameObjectWithTag("Player").transform;

        // Normalizing the in-circle point puts the boss on the circle's edge, 8 units away by
        // default. The player's Z is kept.
        Vector2 randomDirection = Random.insideUnitCircle.normalized;
        Vector3 newPosition = targetPosition.position + (Vector3)(randomDirection * distanceFromTarget);

        boss.position = newPosition;
    }

    public override bool CanUse()
    {
        return !cooldown.IsCoolingDown;
    }
}
