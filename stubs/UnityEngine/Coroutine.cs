// Stand-in for Unity's Coroutine: an iterator stack and what it waits for.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private object wait;
        private int frame;
        private float until;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal void Wait(object instruction)
        {
            wait = instruction;
            frame = Time.frameCount;
            if (instruction is WaitForSeconds s)
            {
                until = Time.time + s.seconds;
            }
            else if (instruction is WaitForSecondsRealtime r)
            {
                until = Time.unscaledTime + r.seconds;
            }
        }

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame)
            {
                return endOfFrame;
            }

            if (endOfFrame || frame >= Time.frameCount)
            {
                return false;
            }

            switch (wait)
            {
                case WaitForSeconds _:
                    return Time.time >= until - 1e-5f;
                case WaitForSecondsRealtime _:
                    return Time.unscaledTime >= until - 1e-5f;
                case WaitWhile w:
                    return !w.predicate();
                // Any other yielded object resumes in the next frame here, including a Coroutine
                // or an AsyncOperation, whereas Unity waits for a yielded Coroutine to finish and
                // for an AsyncOperation to complete.
                default:
                    return true;
            }
        }
    }
}
