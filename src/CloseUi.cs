/*
 * Close deactivates the assigned UI GameObject.
 */
using UnityEngine;

public class CloseUi : MonoBehaviour
{
    [SerializeField] private GameObject targetUi;

    public void Close()
    {
        targetUi.SetActive(false);
    }
}
