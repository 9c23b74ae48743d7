/*
 * Steps the boss toward the player by at most speed × deltaTime a frame and reports Running every
 * time, so it never succeeds; it fails only once the boss's life is 0 or below.
 */
using UnityEngine;

public class MoveTowardsPlayerNode : Node
{
    private BossHealth health;
    private Transform boss;
    private Transform player;
    private float speed;

    public MoveTowardsPlayerNode(BossHealth health, Transform boss, Transform player, float speed)
    {
        this.health = health;
        this.boss = boss;
        this.player = player;
        this.speed = speed;
    }

    public override NodeState Execute()
    {
        // A dead boss stops chasing.
        if (health.CurrentLife <= 0)
        {
            return NodeState.Failure;
        }

        boss.position = Vector3.MoveTowards(boss.position, player.position, speed * Time.deltaTime);
        return NodeState.Running;
    }
}
