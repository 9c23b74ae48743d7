using UnityEngine;

public class CanSeePlayerNode : Node
{
    private Transform boss;
    private Transform player;
    private float range;

    public CanSeePlayerNode(Transform boss, Transform player, float range)
    {
        this.boss = boss;
        this.player = player;
        this.range = range;
    }

    public override NodeState Execute()
    {
        return Vector3.Distance(boss.position, player.position) <= range ? NodeState.Success : NodeState.Failure;
    }
}
