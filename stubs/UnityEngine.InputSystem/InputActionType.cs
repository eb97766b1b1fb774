// Replaces the Input System's InputActionType.
namespace UnityEngine.InputSystem
{
    public enum InputActionType
    {
        Value,
        Button
    }
}
