// Stand-in for Unity (UnityEngine.Coroutine, YieldInstruction, WaitForSeconds, WaitForSecondsRealtime, WaitForEndOfFrame,
// WaitForFixedUpdate, CustomYieldInstruction, WaitUntil, WaitWhile, AsyncOperation): run by PlayerLoop.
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
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        readonly float seconds; float until = -1;
        public WaitForSecondsRealtime(float time) { seconds = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + seconds;
                if (Time.realtimeSinceStartup < until) return true;
                until = -1;
                return false;
            }
        }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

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
        internal readonly IEnumerator first;
        internal readonly string methodName;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        object wait;
        float until;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            this.owner = owner; first = routine; this.methodName = methodName;
            stack.Push(routine);
        }

        internal bool Ready(PlayerLoop.Phase phase)
        {
            if (done) return false;
            switch (wait)
            {
                case WaitForEndOfFrame _: return phase == PlayerLoop.Phase.EndOfFrame;
                case WaitForFixedUpdate _: return phase == PlayerLoop.Phase.Fixed;
            }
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
