// Stand-in for Unity's FindObjectsSortMode (UnityEngine).
namespace UnityEngine
{
    public enum FindObjectsSortMode
    {
        None,
        InstanceID
    }
}
