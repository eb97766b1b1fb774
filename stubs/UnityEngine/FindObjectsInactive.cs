// Stand-in for Unity's FindObjectsInactive (UnityEngine).
namespace UnityEngine
{
    public enum FindObjectsInactive
    {
        Exclude,
        Include
    }
}
