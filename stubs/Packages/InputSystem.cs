// Stand-in for Unity's Input System package, written for this project: a device stand-in. The host
// presses and releases actions (with a value where the action reads one), points the mouse and adds
// joysticks and a gamepad; a disabled action sends nothing.
using System;
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        public readonly string name;
        public bool enabled { get; private set; }
        bool pressed;
        object value;

        public InputAction(string name = null) { this.name = name; }

        public event Action<CallbackContext> started, performed, canceled;

        public void Enable() => enabled = true;
        /// <summary>An action in progress is canceled first.</summary>
        public void Disable()
        {
            if (enabled && pressed) Release();
            enabled = false;
        }

        public bool IsPressed() => enabled && pressed;
        public T ReadValue<T>() where T : struct => value is T v ? v : default;

        /// <summary>The host's part: the bound control goes down; started, then performed.</summary>
        public void Press(object value = null)
        {
            if (!enabled) return;
            pressed = true;
            this.value = value;
            started?.Invoke(new CallbackContext(this, 0));
            performed?.Invoke(new CallbackContext(this, 1));
        }

        /// <summary>The host's part: the bound control is let go; canceled.</summary>
        public void Release()
        {
            pressed = false;
            value = null;
            if (enabled) canceled?.Invoke(new CallbackContext(this, 2));
        }

        public struct CallbackContext
        {
            readonly InputAction action;
            readonly int phase;
            internal CallbackContext(InputAction action, int phase) { this.action = action; this.phase = phase; }
            public bool started => phase == 0;
            public bool performed => phase == 1;
            public bool canceled => phase == 2;
            public T ReadValue<T>() where T : struct => action.ReadValue<T>();
        }
    }

    public class InputActionReference : Object
    {
        public InputAction action { get; private set; }
        public static InputActionReference Create(InputAction action) => new InputActionReference { action = action };
    }

    public class Vector2Control
    {
        /// <summary>The host's part: where the control points now.</summary>
        public Vector2 value;
        public Vector2 ReadValue() => value;
    }

    public class Mouse
    {
        public static Mouse current { get; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
    }

    public class Gamepad
    {
        /// <summary>The host's part: the gamepad last used, if any.</summary>
        public static Gamepad current;
        public bool wasUpdatedThisFrame;
    }

    public class Joystick
    {
        /// <summary>The host's part: the connected joysticks.</summary>
        public static readonly List<Joystick> all = new List<Joystick>();
        public bool wasUpdatedThisFrame;
        public string displayName;
        public int deviceId;
    }
}
