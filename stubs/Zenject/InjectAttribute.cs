// Replaces Zenject's InjectAttribute: marks a field that the SceneContext fills.
using System;

namespace Zenject
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class InjectAttribute : Attribute
    {
    }
}
