using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shown when the player dies; its restart button loads the scene it was given again.
/// </summary>
public class GameOverScreem : MonoBehaviour
{
    private int sceneIndex;

    public void Setup(int buildIndex)
    {
        sceneIndex = buildIndex;
        gameObject.SetActive(true);
    }

    public void RestartButton()
    {
        SceneManager.LoadScene(sceneIndex);
    }
}
