using UnityEngine;

/// <summary>
/// Tests the life it was given when built, not the boss's current life.
/// </summary>
public class IsDeadNode : Node
{
    private int life;

    public IsDeadNode(int life, Transform transform)
    {
        this.life = life;
    }

    public override NodeState Execute()
    {
        return life <= 0 ? NodeState.Success : NodeState.Failure;
    }
}
