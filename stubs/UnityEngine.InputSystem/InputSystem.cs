// Replaces the Input System's device state: the keys held and the mouse delta, fed by the host, and the
// per-frame update of every enabled action.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public static class InputSystem
    {
        internal static readonly List<InputAction> actions = new List<InputAction>();
        private static readonly HashSet<string> held = new HashSet<string>();
        private static Vector2 mouseDelta;

        internal static float Read(string path) => held.Contains(path) ? 1f : 0f;

        internal static Vector2 MouseDelta => mouseDelta;

        internal static void SetKey(string path, bool down)
        {
            if (down)
            {
                held.Add(path);
            }
            else
            {
                held.Remove(path);
            }
        }

        internal static void SetMouseDelta(Vector2 delta)
        {
            mouseDelta = delta;
        }

        internal static void Update()
        {
            foreach (InputAction action in actions.ToList())
            {
                action.Update();
            }
        }

        internal static void Reset()
        {
            actions.Clear();
            held.Clear();
            mouseDelta = Vector2.zero;
        }
    }
}
