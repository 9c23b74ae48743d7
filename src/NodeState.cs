/// <summary>
/// Result of one node run: still working, succeeded or failed.
/// </summary>
public enum NodeState
{
    Running,
    Success,
    Failure
}
