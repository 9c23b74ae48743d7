/*
 * Shows the sprite only when the loaded save reports this boss type as defeated, and looks for a
 * SpriteRenderer on the same object if none is assigned.
 */
using UnityEngine;

public class CheckMask : MonoBehaviour
{
    public BossType bosstype;
    public SpriteRenderer sprite;

    private void Start()
    {
        if(sprite == null)
        {
            try
            {
                sprite = GetComponent<SpriteRenderer>();
               
            } catch
            {
                Debug.Log("Objeto Precisa de um Sprite Renderer");
            }
        }
        // Loads the save each time Start runs.
        sprite.enabled = SaveSystem.Load().IsBossDefeated(bosstype);
    }
}
