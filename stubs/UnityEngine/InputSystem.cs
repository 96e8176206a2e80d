// Stand-in for the Unity engine (plain own code, not Unity's): the Input System's keyboard, mouse and actions.
using System.Collections.Generic;

namespace UnityEngine.InputSystem
{
    public class ButtonControl
    {
        bool _down;
        int _pressFrame = -1;
        public bool isPressed => _down;
        public bool wasPressedThisFrame => _pressFrame == Time.frameCount;

        /// <summary>The host's key or button state; a press counts for the next frame.</summary>
        internal void Set(bool down)
        {
            if (down && !_down) _pressFrame = Time.frameCount + 1;
            _down = down;
        }
    }

    public class Vector2Control
    {
        internal Vector2 value;
        public Vector2 ReadValue() => value;
    }

    public class Mouse
    {
        public static Mouse current { get; internal set; } = new Mouse();
        public Vector2Control position { get; } = new Vector2Control();
        public ButtonControl leftButton { get; } = new ButtonControl();
    }

    public class Keyboard
    {
        public static Keyboard current { get; internal set; } = new Keyboard();
        readonly Dictionary<string, ButtonControl> _keys = new Dictionary<string, ButtonControl>();

        /// <summary>A key by its name, such as "w".</summary>
        public ButtonControl this[string key] => _keys.TryGetValue(key, out var control) ? control : _keys[key] = new ButtonControl();
    }

    public enum InputActionType { Value, Button }

    /// <summary>An action bound to "&lt;Keyboard&gt;/KEY" or "&lt;Mouse&gt;/leftButton", or to a 2DVector composite.</summary>
    public class InputAction
    {
        readonly string _binding;
        readonly Dictionary<string, string> _parts = new Dictionary<string, string>();
        public bool enabled { get; private set; }

        public InputAction(string name = null, InputActionType type = InputActionType.Value, string binding = null)
        {
            _binding = binding;
        }

        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public struct CompositeSyntax
        {
            readonly InputAction _action;
            internal CompositeSyntax(InputAction action) { _action = action; }

            public CompositeSyntax With(string name, string binding)
            {
                _action._parts[name] = binding;
                return this;
            }
        }

        public void Enable() => enabled = true;

        /// <summary>The composite's Up, Down, Left and Right as one normalised vector.</summary>
        public TValue ReadValue<TValue>() where TValue : struct
        {
            if (!enabled) return default;
            var value = new Vector2(Part("Right") - Part("Left"), Part("Up") - Part("Down"));
            return (TValue)(object)value.normalized;
        }

        public bool WasPressedThisFrame() => enabled && Control(_binding).wasPressedThisFrame;

        float Part(string part) => _parts.TryGetValue(part, out var path) && Control(path).isPressed ? 1 : 0;

        static ButtonControl Control(string path) =>
            path == "<Mouse>/leftButton" ? Mouse.current.leftButton : Keyboard.current[path.Substring("<Keyboard>/".Length)];
    }
}
