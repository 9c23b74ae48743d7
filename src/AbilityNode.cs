/*
 * Casts a boss ability over several frames: the first run checks CanUse and starts the pre-attack
 * animation, later runs report Running until Time.time reaches castEndTime, and that run activates
 * the ability and reports Success. With a delay of 0 the same run that starts the cast also
 * activates it.
 */
using UnityEngine;

/// <summary>
/// Plays the ability's pre-attack animation, waits delay seconds (Running), then activates it.
/// </summary>
public class AbilityNode : Node
{
    private Ability ability;
    private Animator animator;
    private string animationName;
    private float delay;
    private bool isCasting;
    private float castEndTime;

    public AbilityNode(BehaviourTree tree, Ability ability, Animator animator, string animationName, float delay)
    {
        this.ability = ability;
        this.animator = animator;
        this.animationName = animationName;
        this.delay = delay;
    }

    public override NodeState Execute()
    {
        if (!isCasting)
        {
            if (!ability.CanUse())
            {
                return NodeState.Failure;
            }

            isCasting = true;
            castEndTime = Time.time + delay;
            animator.Play(animationName);
        }

        if (Time.time < castEndTime)
        {
            return NodeState.Running;
        }

        // Cleared before Activate, so the next run checks CanUse again.
        isCasting = false;
        ability.Activate();
        return NodeState.Success;
    }
}
