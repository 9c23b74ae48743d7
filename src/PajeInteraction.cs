/*
 * Interacting switches on the assigned UI object; the callback context is not read.
 */
using System.Security.Cryptography;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;
public class PajeInteraction : Interaction
{
    [SerializeField] private GameObject ui;
    public override void DoInteract(InputAction.CallbackContext callBackContext)
    {
        ui.SetActive(true);
    }
}
