/*
 * Times a reuse delay against Time.time: StartCooldown puts the next use cooldownTime seconds
 * ahead and IsCoolingDown holds until then; before any start it is false.
 */
using UnityEngine;

[System.Serializable]
public class Cooldown
{
    public float cooldownTime;
    private float nextUseTime;

    public Cooldown(float cooldownTime)
    {
        this.cooldownTime = cooldownTime;
    }

    public bool IsCoolingDown => Time.time < nextUseTime;

    // Seconds left, never below 0.
    public float RemainingTime => Mathf.Max(0f, nextUseTime - Time.time);

    public void StartCooldown()
    {
        nextUseTime = Time.time + cooldownTime;
    }
}
