using UnityEngine;
using UnityEngine.InputSystem;

/// <summary>
/// Something the player interacts with: DoInteract runs when the interact action is performed while
/// the Player is inside this object's trigger.
/// </summary>
public abstract class Interaction : MonoBehaviour
{
    public InputActionReference interactAction;
    private bool playerInRange;

    private void OnEnable()
    {
        interactAction.action.performed += OnInteract;
        interactAction.action.Enable();
    }

    private void OnDisable()
    {
        interactAction.action.performed -= OnInteract;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
            playerInRange = true;
    }

    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.CompareTag("Player"))
            playerInRange = false;
    }

    private void OnInteract(InputAction.CallbackContext context)
    {
        if (playerInRange)
            DoInteract(context);
    }

    public abstract void DoInteract(InputAction.CallbackContext callBackContext);
}
