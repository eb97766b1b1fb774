// Replaces Zenject's ZenjectException.
using System;

namespace Zenject
{
    /// <summary>
    /// An exception that carries only a message.
    /// </summary>
    public class ZenjectException : Exception
    {
        public ZenjectException(string message) : base(message)
        {
        }
    }
}
