/*
 * Tests the boss-player distance against an inclusive range: Success when minDistance ≤ distance ≤
 * maxDistance, measured by Vector3.Distance, so a z difference counts too. A range of 0 to 5
 * passes at exactly 5.
 */
using UnityEngine;

public class InRangeNode : Node
{
    private Transform boss;
    private Transform player;
    private float minDistance;
    private float maxDistance;

    public InRangeNode(Transform boss, Transform player, float minDistance, float maxDistance)
    {
        this.boss = boss;
        this.player = player;
        this.minDistance = minDistance;
        this.maxDistance = maxDistance;
    }

    public override NodeState Execute()
    {
        float distance = Vector3.Distance(boss.position, player.position);
        return distance >= minDistance && distance <= maxDistance ? NodeState.Success : NodeState.Failure;
    }
}
