/*
 * Builds the game's two input maps in code: Player, with a WASD movement composite, mouse look and
 * the gameplay keys, and UI, with Tab and Escape. Every binding is fixed when the wrapper is
 * constructed. The wrapper keeps one object for each map for its whole lifetime. Enable and
 * Disable switch both maps together, and each map object's own Enable and Disable switch that map
 * alone. Callers read the exposed InputAction properties, by polling or through their events, and
 * these report input only while their map is enabled.
 */
using UnityEngine.InputSystem;

/// <summary>
/// Stands for the class that the Input System generates from the game's input actions asset:
/// a Player map and a UI map with their bindings.
/// </summary>
public class GameInput
{
    public PlayerActions Player { get; } = new PlayerActions();
    public UIActions UI { get; } = new UIActions();

    /// <summary>
    /// Turns on Player and then UI. With both maps on, a Tab press reaches both MindMap actions,
    /// and Escape reaches both Pause and Escape.
    /// </summary>
    public void Enable()
    {
        Player.Enable();
        UI.Enable();
    }

    public void Disable()
    {
        Player.Disable();
        UI.Disable();
    }

    public class PlayerActions
    {
        private readonly InputActionMap map = new InputActionMap("Player");

        public InputAction Move { get; }
        public InputAction RotateCamera { get; }
        public InputAction Jump { get; }
        public InputAction SwitchSitting { get; }
        public InputAction HoldSitting { get; }
        public InputAction Pause { get; }
        public InputAction Run { get; }
        public InputAction Interact { get; }
        public InputAction MindMap { get; }

        public PlayerActions()
        {
            Move = map.AddAction("Move", InputActionType.Value);
            // Move is added without a single binding, so its value comes only from this composite.
            // Holding W and D together gives (1, 1), which is read as about (0.71, 0.71) because a
            // diagonal is scaled back to length one.
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w")
                .With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a")
                .With("Right", "<Keyboard>/d");
            // This is a Value action, so every change in the mouse delta is reported, not only the
            // first movement.
            RotateCamera = map.AddAction("RotateCamera", InputActionType.Value, "<Mouse>/delta");
            Jump = map.AddAction("Jump", InputActionType.Button, "<Keyboard>/space");
            SwitchSitting = map.AddAction("SwitchSitting", InputActionType.Button, "<Keyboard>/c");
            HoldSitting = map.AddAction("HoldSitting", InputActionType.Button, "<Keyboard>/leftCtrl");
            Pause = map.AddAction("Pause", InputActionType.Button, "<Keyboard>/escape");
            Run = map.AddAction("Run", InputActionType.Button, "<Keyboard>/leftShift");
            Interact = map.AddAction("Interact", InputActionType.Button, "<Keyboard>/e");
            MindMap = map.AddAction("MindMap", InputActionType.Button, "<Keyboard>/tab");
        }

        public void Enable()
        {
            map.Enable();
        }

        public void Disable()
        {
            map.Disable();
        }
    }

    public class UIActions
    {
        private readonly InputActionMap map = new InputActionMap("UI");

        public InputAction MindMap { get; }
        public InputAction Escape { get; }

        public UIActions()
        {
            MindMap = map.AddAction("MindMap", InputActionType.Button, "<Keyboard>/tab");
            Escape = map.AddAction("Escape", InputActionType.Button, "<Keyboard>/escape");
        }

        public void Enable()
        {
            map.Enable();
        }

        public void Disable()
        {
            map.Disable();
        }
    }
}
