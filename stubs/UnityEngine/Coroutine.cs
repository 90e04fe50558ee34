// Stand-in for Unity's UnityEngine.Coroutine (engine not available here).
using System;
using System.Collections;

namespace UnityEngine
{
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        object wait;
        float waitUntil;
        int waitFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal void Stop()
        {
            done = true;
        }

        // Runs the routine up to its next yield.
        internal void Step()
        {
            try
            {
                if (!routine.MoveNext())
                {
                    done = true;
                    return;
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                done = true;
                return;
            }
            wait = routine.Current;
            waitFrame = Time.frameCount;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null)
                waitUntil = Time.time + seconds.seconds;
            IEnumerator nested = wait as IEnumerator;
            if (nested != null)
                wait = owner.StartCoroutine(nested);
        }

        // Whether the wait is over, in the coroutine phase or (endOfFrame) after LateUpdate.
        internal bool Ready(bool endOfFrame)
        {
            if (done)
                return false;
            if (wait is WaitForEndOfFrame)
                return endOfFrame;
            if (endOfFrame || Time.frameCount == waitFrame)
                return false;
            WaitForSeconds seconds = wait as WaitForSeconds;
            if (seconds != null)
                return Time.time >= waitUntil;
            Coroutine inner = wait as Coroutine;
            if (inner != null)
                return inner.done;
            CustomYieldInstruction custom = wait as CustomYieldInstruction;
            if (custom != null)
                return !custom.keepWaiting;
            // Any other yielded value, null included, waits here only for a later frame's
            // coroutine phase. Unity gives some of its own instructions, such as
            // WaitForFixedUpdate or an AsyncOperation, their own resume points.
            return true;
        }
    }
}
