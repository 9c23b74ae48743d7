/*
 * Applies the inspector-chosen game state through the GameStateManager singleton when this object
 * awakes. When no instance exists, it logs a warning instead.
 */
using UnityEngine;

public class SceneState : MonoBehaviour
{
    [Tooltip("Estado do jogo que será definido ao entrar nesta cena.")]
    public GameState state;

    private void Awake()
    {
        if (GameStateManager.Instance != null)
        {
            GameStateManager.Instance.SetState(state);
            Debug.Log($"[SceneStateSetter] GameState definido como: {state}");
        }
        else
        {
            Debug.LogWarning("GameStateManager.Instance não encontrado na cena.");
        }
    }
}
