/*
 * Shows or hides the pause menu by switching its own object.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour
{
    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
