// Stand-in for Unity's UnityEventBase (UnityEngine.Events).
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
    }
}
