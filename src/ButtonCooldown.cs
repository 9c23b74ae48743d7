/*
 * Each click disables the button, fades it to half alpha, waits cooldownTime, then fades it back
 * to full alpha and re-enables it.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class ButtonCooldown : MonoBehaviour
{
    public Button myButton;
    public float cooldownTime = 1.0f;


    void Start()
    {
        myButton.onClick.AddListener(() =>
        {
            StartCoroutine(DisableButtonWithFade());
            
        });

    }

    IEnumerator DisableButtonWithFade()
    {
        myButton.interactable = false;
        myButton.image.DOFade(0.5f, .2f);

        // With the default 1.0, clicks are blocked for one second after each press.
        yield return new WaitForSeconds(cooldownTime);

        myButton.image.DOFade(1f, .2f);
        myButton.interactable = true;
    }
}
