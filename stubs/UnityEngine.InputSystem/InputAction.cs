// Replaces the Input System's InputAction: bound to key paths, the mouse delta or a 2D-vector composite.
// A button performs on press and cancels on release; a value performs when it changes from zero and
// cancels when it returns to zero. A disabled action reads its default and fires nothing; disabling one in
// progress cancels it.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public class InputAction
    {
        private readonly InputActionType type;
        private readonly List<string> bindings = new List<string>();
        private readonly Dictionary<string, string> composite = new Dictionary<string, string>();
        private Vector2 value;
        private int pressedFrame = -1;
        private int releasedFrame = -1;

        public InputAction(string name, InputActionType type, string binding)
        {
            this.name = name;
            this.type = type;
            if (binding != null)
            {
                bindings.Add(binding);
            }
        }

        public string name { get; }
        public bool enabled { get; private set; }

        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>
        /// The composite name is ignored here: any composite is read as a 2D vector from its Up,
        /// Down, Left and Right parts. The Input System instead chooses the composite type by that
        /// name.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public TValue ReadValue<TValue>() where TValue : struct
        {
            Vector2 v = enabled ? value : Vector2.zero;
            return typeof(TValue) == typeof(Vector2) ? (TValue)(object)v : (TValue)(object)v.x;
        }

        public bool WasPressedThisFrame() => enabled && pressedFrame == Time.frameCount;

        public bool WasReleasedThisFrame() => enabled && releasedFrame == Time.frameCount;

        public void Enable()
        {
            if (!enabled)
            {
                enabled = true;
                value = Current();
                InputSystem.actions.Add(this);
            }
        }

        public void Disable()
        {
            if (!enabled)
            {
                return;
            }

            enabled = false;
            InputSystem.actions.Remove(this);
            if (value != Vector2.zero)
            {
                value = Vector2.zero;
                canceled?.Invoke(default);
            }
        }

        private Vector2 Current()
        {
            if (composite.Count > 0)
            {
                var v = new Vector2(Key("Right") - Key("Left"), Key("Up") - Key("Down"));
                return v.magnitude > 1 ? v.normalized : v;
            }

            if (bindings.Contains("<Mouse>/delta"))
            {
                return InputSystem.MouseDelta;
            }

            return new Vector2(bindings.Max(InputSystem.Read), 0);
        }

        private float Key(string part) => composite.TryGetValue(part, out string path) ? InputSystem.Read(path) : 0f;

        internal void Update()
        {
            Vector2 previous = value;
            value = Current();
            if (previous == value)
            {
                return;
            }

            if (previous == Vector2.zero)
            {
                pressedFrame = Time.frameCount;
                performed?.Invoke(default);
            }
            else if (value == Vector2.zero)
            {
                releasedFrame = Time.frameCount;
                canceled?.Invoke(default);
            }
            else if (type == InputActionType.Value)
            {
                performed?.Invoke(default);
            }
        }

        /// <summary>
        /// This context is empty and every event passes default. The Input System's CallbackContext
        /// carries the action, its phase and ReadValue.
        /// </summary>
        public struct CallbackContext
        {
        }

        public class CompositeSyntax
        {
            private readonly InputAction action;

            internal CompositeSyntax(InputAction action)
            {
                this.action = action;
            }

            public CompositeSyntax With(string name, string binding)
            {
                action.composite[name] = binding;
                return this;
            }
        }
    }
}
