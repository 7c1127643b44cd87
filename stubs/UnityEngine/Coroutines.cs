// Stand-in for Unity (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForEndOfFrame,
// AsyncOperation): run by PlayerLoop.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    // The networking stand-in finishes its own operations with Finish(); scene loads finish on a later frame.
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public event Action<AsyncOperation> completed;
        internal void Finish()
        {
            isDone = true; progress = 1;
            completed?.Invoke(this);
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        float until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Ready(PlayerLoop.Phase phase)
        {
            if (done) return false;
            if (wait is WaitForEndOfFrame) return phase == PlayerLoop.Phase.EndOfFrame;
            if (phase != PlayerLoop.Phase.Update || Time.frameCount <= frame) return false;
            switch (wait)
            {
                case WaitForSeconds _: return Time.time >= until;
                case Coroutine c: return c.done;
                case AsyncOperation a: return a.isDone;
                default: return true;
            }
        }

        internal void Resume()
        {
            while (!done)
            {
                var top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more)
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                if (top.Current is IEnumerator nested) { stack.Push(nested); continue; }
                wait = top.Current;
                frame = Time.frameCount;
                if (wait is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
        }
    }
}
