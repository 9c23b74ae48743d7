using UnityEngine;

/// <summary>
/// Base of the boss trees: the tree is built on Start and its root runs once a frame.
/// </summary>
public abstract class BehaviourTree : MonoBehaviour
{
    public BossHealth health;
    public Animator animator;
    public GameObject mask;
    public GameObject portal;

    protected Node rootNode;

    protected virtual void Start()
    {
        InitializeTree();
    }

    protected virtual void Update()
    {
        rootNode.Execute();
    }

    protected abstract void InitializeTree();

    public abstract void Vanish();
}
