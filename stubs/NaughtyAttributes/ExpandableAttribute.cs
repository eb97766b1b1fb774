// Replaces NaughtyAttributes' ExpandableAttribute: an inspector aid only.
using System;

namespace NaughtyAttributes
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class ExpandableAttribute : Attribute
    {
    }
}
