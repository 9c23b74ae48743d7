/*
 * Keeps a row of child RectTransforms as a carousel whose middle slot is shown enlarged. OnEnable
 * collects the children in order and doubles the scale of the middle one, and OnDisable puts every
 * scale back to one so the next enable starts again from 1. Each shift call tweens the elements
 * one slot along, swaps which element is enlarged, moves the element at the far end to the
 * opposite end at once, and rotates the list to match.
 */
using DG.Tweening;
using NaughtyAttributes;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BossSelectionHUD : MonoBehaviour
{
    

    /// <summary>
    /// Filled in OnEnable in child order, so index order matches the on-screen order; the shift
    /// methods keep it that way by rotating the list after each move.
    /// </summary>
    [ReadOnly]
    [SerializeField] private List<RectTransform> elements;
    
    public float animationDuration = 0.5f;
    public ButtonScaleAnimation animationScale;
    private void OnEnable()
    {
        elements = new List<RectTransform>();

        for (int i = 0; i < transform.childCount; i++)
        {
            RectTransform rect = transform.GetChild(i).GetComponent<RectTransform>();
            if(rect != null)
            {
                elements.Add(rect);
                // Integer division picks the middle child: 5 children give index 2, and 4 children
                // give index 1, the left of the two middles.
                if(i == (transform.childCount - 1) / 2)
                {
                    animationScale.Bigger(elements[i], animationDuration);
                }
            }
        }
    }

    private void OnDisable()
    {
        foreach(RectTransform element in elements)
        {
            element.localScale = Vector3.one;
        }
    }

    [Button]
    public void AnimateElementsLeft()
    {
        for (int i = 1; i < elements.Count; i++)
        {
            elements[i].DOAnchorPosX(elements[i - 1].anchoredPosition.x, animationDuration, false).SetEase(Ease.InOutQuad);
            // With 5 elements the middle is index 2: element 3 grows as it slides into the centre
            // and element 2 shrinks as it leaves.
            if (i == (elements.Count - 1 )/ 2)
            {
                animationScale.Bigger(elements[i + 1], animationDuration);
                animationScale.Smaller(elements[i], animationDuration);
            }
        }

        // The last element's tween has only been queued here, so it still reports its old
        // position, and the first element takes the far slot immediately.
        elements[0].position = elements[elements.Count - 1].position;
        RectTransform firstElement = elements[0];

        elements.RemoveAt(0);
        elements.Add(firstElement);
    }

    [Button]
    public void AnimateElementsRight()
    {
        Vector2 firstElementPosition = elements[0].position;
        RectTransform lastElement = elements[elements.Count - 1];

        for (int i = 0; i < elements.Count - 1; i++)
        {
            elements[i].DOAnchorPosX(elements[i + 1].anchoredPosition.x, animationDuration, false).SetEase(Ease.InOutQuad);
            if (i == (elements.Count - 1) / 2)
            {
                // With 5 elements, i = 2 enlarges element 1, which is sliding into the centre; the
                // modulo keeps the index valid when i is 0.
                animationScale.Bigger(elements[(i - 1 + elements.Count) % elements.Count], animationDuration);
                animationScale.Smaller(elements[i], animationDuration);
            }
        }

        // Assigned before the list changes, so the outgoing last element takes the first slot
        // saved before the loop, and Insert(0) then puts it at the front of the list.
        elements[elements.Count - 1].position = firstElementPosition;
        elements.RemoveAt(elements.Count - 1);
        elements.Insert(0,lastElement);
    }
}
