/*
 * The first instance to wake stores itself in Instance; any later copy destroys its own
 * GameObject.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{

    public static T Instance;

    public virtual void Awake()
    {
        if (Instance == null) Instance = GetComponent<T>();
        else Destroy(gameObject);
    }
}
