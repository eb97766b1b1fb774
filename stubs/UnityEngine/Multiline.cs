// Stand-in for Unity's MultilineAttribute (UnityEngine): inspector layout only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MultilineAttribute : Attribute
    {
    }
}
