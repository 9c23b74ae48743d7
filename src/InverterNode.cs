/// <summary>
/// Runs its child on each call and swaps Success and Failure; any other child state, such as
/// Running, is reported as Running.
/// </summary>
public class InverterNode : Node
{
    private Node child;

    public InverterNode(Node child)
    {
        this.child = child;
    }

    public override NodeState Execute()
    {
        var state = child.Execute();
        if (state == NodeState.Success)
            return NodeState.Failure;
        if (state == NodeState.Failure)
            return NodeState.Success;
        return NodeState.Running;
    }
}
