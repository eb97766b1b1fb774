// Stand-in for Unity's EventTrigger: the pointer enter and exit entries a scene wires to methods.
using UnityEngine.Events;

namespace UnityEngine.EventSystems
{
    public class EventTrigger : MonoBehaviour
    {
        internal static EventTrigger hovered;

        public UnityEvent onPointerEnter = new UnityEvent();
        public UnityEvent onPointerExit = new UnityEvent();
    }
}
