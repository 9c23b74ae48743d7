/*
 * Behaviour-tree leaf that places the given mask at the boss and activates it. It fails only when
 * no mask was supplied.
 */
using UnityEngine;

public class DropMask : Node
{
    private GameObject mask;
    private Transform bossPosition;

    public DropMask(GameObject mask, Transform bossPosition)
    {
        this.mask = mask;
        this.bossPosition = bossPosition;
    }

    public override NodeState Execute()
    {
        if (mask == null)
        {
            return NodeState.Failure;
        }

        // Local coordinates are copied, so the mask lines up with the boss only when both share
        // the same parent space.
        mask.transform.localPosition = bossPosition.localPosition;
        mask.SetActive(true);
        return NodeState.Success;
    }
}
