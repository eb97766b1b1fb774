// Stand-in for Unity's WaitWhile: resumes once the predicate is false.
using System;

namespace UnityEngine
{
    public sealed class WaitWhile
    {
        internal readonly Func<bool> predicate;

        public WaitWhile(Func<bool> predicate)
        {
            this.predicate = predicate;
        }
    }
}
