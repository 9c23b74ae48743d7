/// <summary>
/// Success once the given health's CurrentLife is 0 or below, else Failure; read fresh on every
/// run.
/// </summary>
public class CheckDeathNode : Node
{
    private BossHealth health;

    public CheckDeathNode(BossHealth health)
    {
        this.health = health;
    }

    public override NodeState Execute()
    {
        return health.CurrentLife <= 0 ? NodeState.Success : NodeState.Failure;
    }
}
