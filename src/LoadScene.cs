using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Loads sceneName from a button, or as a portal when the Player walks in. The scene left is kept
/// in PlayerPrefs "PreviousScene", which LobbyCam reads.
/// </summary>
public class LoadScene : MonoBehaviour
{
    public string sceneName;

    public void Load()
    {
        PlayerPrefs.SetString("PreviousScene", SceneManager.GetActiveScene().name);
        SceneManager.LoadScene(sceneName);
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
            Load();
    }
}
