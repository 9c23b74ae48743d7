/*
 * Success only when the boss is strictly farther than distance from the player, so at exactly that
 * distance it fails while an InRangeNode with that maximum succeeds.
 */
using UnityEngine;

public class OutOfRangeNode : Node
{
    private Transform boss;
    private Transform player;
    private float distance;

    public OutOfRangeNode(Transform boss, Transform player, float distance)
    {
        this.boss = boss;
        this.player = player;
        this.distance = distance;
    }

    public override NodeState Execute()
    {
        return Vector3.Distance(boss.position, player.position) > distance ? NodeState.Success : NodeState.Failure;
    }
}
