/*
 * Tweens a RectTransform to double or half of its scale at the moment of the call, over the given
 * duration.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonScaleAnimation : MonoBehaviour
{
    public void Bigger(RectTransform animation, float duration)
    {
        animation.DOScale(animation.localScale * 2, duration);
    }

    public void Smaller(RectTransform animation, float duration)
    {
        animation.DOScale(animation.localScale / 2, duration);
    }
}
