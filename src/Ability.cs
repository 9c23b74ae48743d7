using UnityEngine;

/// <summary>
/// A boss ability that a behaviour tree casts through an AbilityNode.
/// </summary>
public abstract class Ability : MonoBehaviour
{
    public string PreAttackAnimationName;
    protected Cooldown cooldown;

    public virtual void OnEnable()
    {
    }

    public abstract void Activate();

    public abstract bool CanUse();
}
