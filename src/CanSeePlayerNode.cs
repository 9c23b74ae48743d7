using UnityEngine;

/// <summary>
/// Sees the player anywhere within range: an InRangeNode from 0 to range.
/// </summary>
public class CanSeePlayerNode : InRangeNode
{
    public CanSeePlayerNode(Transform boss, Transform player, float range) : base(boss, player, 0f, range)
    {
    }
}
