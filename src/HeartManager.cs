/*
 * Drives a UI Slider as a life bar, setting its maximum and current value.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartManager : MonoBehaviour
{
    public Slider slider;

    public void SetMaxLife(int life)
    {
        slider.maxValue = life;
        slider.value = life;
    }

    public void SetLife(int life)
    {
        slider.value = life;
    }

}
