/*
 * Measures how long the bound input action has been held and shows it on screen as a percentage.
 * OnEnable subscribes to the action and enables it, and OnDisable undoes both. Update adds up the
 * time while the action is pressed. The performed and canceled callbacks set the timer back to
 * zero.
 */
using System.Runtime.CompilerServices;
using UnityEngine;
using UnityEngine.InputSystem;

public class MouseHoldPress : MonoBehaviour
{
    public InputActionReference holdAttackAction;
    private float holdTime = 0f;
    private const float maxHoldTime = 2f;

    private void OnEnable()
    {
        holdAttackAction.action.performed += OnHoldPerformed;
        holdAttackAction.action.canceled += OnHoldCanceled;
        holdAttackAction.action.Enable();
    }

    private void OnDisable()
    {
        holdAttackAction.action.performed -= OnHoldPerformed;
        holdAttackAction.action.canceled -= OnHoldCanceled;
        holdAttackAction.action.Disable();
    }

    private void Update()
    {
        if (holdAttackAction.action.IsPressed())
        {
            holdTime += Time.deltaTime;
            // The clamp stops the timer at 2 seconds, so the percentage stays between 0 and 100.
            holdTime = Mathf.Clamp(holdTime, 0f, maxHoldTime); 
            
        }
    }

    private void OnHoldPerformed(InputAction.CallbackContext context)
    {
        holdTime = 0f;
    }

    private void OnHoldCanceled(InputAction.CallbackContext context)
    {
        holdTime = 0f; 
    }

    public float GetHoldPercentage()
    {
        // One second of holding gives 1 / 2 * 100 = 50.
        return (holdTime / maxHoldTime) * 100f;
    }

    private void OnGUI()
    {
        // Runs on each immediate-mode GUI pass and prints the value with two decimals.
        GUILayout.Label($"Hold Percentage: {GetHoldPercentage():F2}%");
    }
}
