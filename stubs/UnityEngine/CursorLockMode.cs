// Stand-in for Unity's CursorLockMode (UnityEngine).
namespace UnityEngine
{
    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }
}
