// Stand-in for Unity's KeyCode (UnityEngine).
namespace UnityEngine
{
    public enum KeyCode
    {
        None,
        Mouse0
    }
}
