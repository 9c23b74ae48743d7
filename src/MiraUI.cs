/*
 * Turns this object every frame so that its local +x axis points at the mouse cursor in 2D world
 * space. The mouse position is kept in a field so that the editor gizmo can draw it.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class MiraUI : MonoBehaviour
{
    [SerializeField] public Camera _maincamera;

    private Vector3 mousePos;

    // Update is called once per frame
    void Update()
    {
        // Obter posição do mouse no mundo 2D
        mousePos = _maincamera.ScreenToWorldPoint(Mouse.current.position.ReadValue());
        Vector2 mousePosition = new Vector2(transform.position.x - mousePos.x, transform.position.y - mousePos.y).normalized;
        Vector3 direction = transform.position - mousePos;
        // The direction runs from the mouse to the object, so the +180 turns it around to face the
        // mouse: with the mouse straight to the right, atan2(0, -d) gives 180, and 180 + 180 =
        // 360, which faces +x.
        float angle = Mathf.Atan2(direction.y, direction.x) * Mathf.Rad2Deg;
        transform.rotation = Quaternion.Euler(0, 0, angle + 180);
    }

    private void OnDrawGizmos()
    {
        // Draws only in the editor, marking the last world point read from the mouse.
        Gizmos.color = Color.red;
        Gizmos.DrawSphere(mousePos, 0.1f);
    }

}
