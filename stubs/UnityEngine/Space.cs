// Stand-in for Unity's SpaceAttribute (UnityEngine): inspector layout only.
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SpaceAttribute : Attribute
    {
    }
}
