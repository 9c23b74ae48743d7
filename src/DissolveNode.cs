/// <summary>
/// Calls the tree's Vanish once, on its first run, and reports Success on that run and every later
/// one.
/// </summary>
public class DissolveNode : Node
{
    private BehaviourTree tree;
    private bool hasVanished;

    public DissolveNode(BehaviourTree tree)
    {
        this.tree = tree;
    }

    public override NodeState Execute()
    {
        if (!hasVanished)
        {
            hasVanished = true;
            tree.Vanish();
        }
        return NodeState.Success;
    }
}
