using DG.Tweening;
using UnityEngine;

class AreaExplosion : Ability
{
    public float fireRate;
    public float aoeDuration = 1.5f; // Tempo de permanência no chão
    public float aoeRadiusX = 2f;     // Raio da explosão no eixo X
    public float aoeRadiusY = 1f;      // Raio da explosão no eixo Y
    public GameObject aoePrefab;        // Prefab do EllipseAoE
    
    private Transform _target;
    
    public override void OnEnable()
    {
        if (cooldown == null)
        {
            cooldown = new Cooldown(fireRate);
        }
        // Starting the cooldown here makes the first cast wait a full cooldown after enabling.
        cooldown.StartCooldown();
    }

    public override void Activate()
    {
        if (cooldown.IsCoolingDown)
        {
            return;
        }
        
        cooldown.StartCooldown();

        // The player is looked up on every cast, and the area spawns where the player stands at
        // that moment.
        _target = GameObject.FindGameObjectWithTag("Player").transform;
        GameObject.Instantiate(aoePrefab, _target.position, Quaternion.identity);
    }

    public override bool CanUse()
    {
        return !cooldown.IsCoolingDown;
    }
}
