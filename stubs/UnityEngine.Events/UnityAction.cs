// Stand-in for Unity's UnityAction (UnityEngine.Events).
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
