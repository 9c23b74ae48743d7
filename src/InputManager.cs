/*
 * Holds the game's input actions in two maps, Player and UI; each InputManager makes its own
 * action objects once, and its properties always return those same objects. Enable and Disable
 * switch every action of both maps together.
 */
using UnityEngine.InputSystem;

/// <summary>
/// The game's input actions, as the Input System generates them from its action asset: the Player
/// map and the UI map.
/// </summary>
public class InputManager
{
    public PlayerActions Player { get; } = new PlayerActions();
    public UIActions UI { get; } = new UIActions();

    public class PlayerActions
    {
        public InputAction Movement { get; } = new InputAction("Movement");
        public InputAction Mira { get; } = new InputAction("Mira");
        public InputAction Attack { get; } = new InputAction("Attack");
        public InputAction Click { get; } = new InputAction("Click");
        public InputAction Dash { get; } = new InputAction("Dash");
        public InputAction holdAttack { get; } = new InputAction("holdAttack");

        /// <summary>
        /// A new array on each read, holding the same action objects, so Enable and Disable reach
        /// all six Player actions.
        /// </summary>
        public InputAction[] All => new[] { Movement, Mira, Attack, Click, Dash, holdAttack };
    }

    public class UIActions
    {
        public InputAction NextSentence { get; } = new InputAction("NextSentence");
        public InputAction Pause { get; } = new InputAction("Pause");

        public InputAction[] All => new[] { NextSentence, Pause };
    }

    public void Enable()
    {
        foreach (InputAction action in Player.All) action.Enable();
        foreach (InputAction action in UI.All) action.Enable();
    }

    public void Disable()
    {
        foreach (InputAction action in Player.All) action.Disable();
        foreach (InputAction action in UI.All) action.Disable();
    }
}
