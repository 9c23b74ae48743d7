/*
 * Fills the dash skill icon: it is full while dashing, and otherwise it shows the remaining share
 * of the player's dash cooldown.
 */
using UnityEngine;
using UnityEngine.UI;

public class skill : MonoBehaviour
{
   public PlayerInputActions player;
   public Image skillImage;
   public Cooldown skillCooldown;

    public void Start()
    {
        skillCooldown = player.cooldown;
    }


    public void Update()
    {
        isDashSkill();
    }
    public void isDashSkill()
    {
        if (player.isDash)
        {
            skillImage.fillAmount = 1;
        }
        else
        {
            // For example, 0.5 s remaining of a 2 s cooldown gives a fill of 0.25.
            skillImage.fillAmount = skillCooldown.RemainingTime / skillCooldown.cooldownTime;
        }
    }

}
