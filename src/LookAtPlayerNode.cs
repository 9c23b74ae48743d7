using UnityEngine;

/// <summary>
/// Faces the player by the sign of localScale.x: positive looks right, negative looks left.
/// </summary>
public class LookAtPlayerNode : Node
{
    private Transform boss;
    private Transform player;

    public LookAtPlayerNode(Transform boss, Transform player)
    {
        this.boss = boss;
        this.player = player;
    }

    public override NodeState Execute()
    {
        Vector3 scale = boss.localScale;
        scale.x = Mathf.Abs(scale.x) * (player.position.x < boss.position.x ? -1f : 1f);
        boss.localScale = scale;
        return NodeState.Success;
    }
}
