/// <summary>
/// Passes on the child's result; its first Success or Failure sets a flag that skips the child on
/// every later call, while Running leaves the flag unset.
/// </summary>
public class OneShotNode : Node
{
    private Node child;
    private bool hasExecuted = false;

    public OneShotNode(Node child)
    {
        this.child = child;
    }

    public override NodeState Execute()
    {
        if (hasExecuted)
            return NodeState.Failure; // 子节点已经执行过一次，后续返回失败

        var state = child.Execute();
        if (state == NodeState.Success || state == NodeState.Failure)
            hasExecuted = true;

        return state;
    }
}
