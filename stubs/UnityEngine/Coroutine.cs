// Stand-in for Unity coroutines and yield instructions: run on the owner's frame loop, stop when it is inactive or destroyed.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }
    /// <summary>
    /// WaitForFixedUpdate has no case in Advance, so it waits one frame like yield return null and
    /// resumes after Update. In Unity it resumes after the next physics step.
    /// </summary>
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        public float waitTime { get; set; }
        float until = -1;
        public WaitForSecondsRealtime(float time) { waitTime = time; }
        public override bool keepWaiting
        {
            get
            {
                if (until < 0) until = Time.realtimeSinceStartup + waitTime;
                if (Time.realtimeSinceStartup < until - 1e-5f) return true;
                until = -1; return false;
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

    public sealed class Coroutine : YieldInstruction
    {
        internal static readonly List<Coroutine> all = new List<Coroutine>();
        internal MonoBehaviour owner;
        internal IEnumerator root;
        internal bool done;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        object wait;
        int readyFrame;
        float readyTime;
        bool endOfFrame;

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            var c = new Coroutine { owner = owner, root = routine };
            if (routine == null) { c.done = true; return c; }
            if (!owner.gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"); c.done = true; return c; }
            c.stack.Push(routine);
            all.Add(c);
            c.Advance();
            return c;
        }

        bool Ready()
        {
            if (Host.frame < readyFrame || Time.time < readyTime - 1e-5f) return false;
            if (wait is CustomYieldInstruction cy) { if (cy.keepWaiting) return false; }
            else if (wait is AsyncOperation op) { if (!op.isDone) return false; }
            else if (wait is Coroutine co) { if (!co.done) return false; }
            wait = null;
            return true;
        }

        void Advance()
        {
            while (!done && stack.Count > 0)
            {
                var top = stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Host.LogException(e); done = true; break; }
                if (!moved) { stack.Pop(); continue; }
                object y = top.Current;
                readyFrame = Host.frame + 1; readyTime = 0;
                switch (y)
                {
                    case WaitForSeconds w: readyTime = Time.time + w.seconds; break;
                    case WaitForEndOfFrame _: endOfFrame = true; readyFrame = Host.frame; break;
                    case CustomYieldInstruction cy: wait = cy; _ = cy.keepWaiting; break; // checked at the yield, as Unity does: a realtime wait starts now
                    case AsyncOperation op: wait = op; readyFrame = Host.frame; break;
                    case Coroutine co: wait = co; readyFrame = Host.frame; break;
                    case IEnumerator nested: stack.Push(nested); continue;
                }
                return;
            }
            done = true;
        }

        internal static void Tick(bool endOfFrameStage)
        {
            foreach (var c in all.ToList())
            {
                if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { c.done = true; all.Remove(c); continue; }
                if (c.endOfFrame != endOfFrameStage) continue;
                if (endOfFrameStage) c.endOfFrame = false;
                if (c.Ready()) c.Advance();
                if (c.done) all.Remove(c);
            }
        }
    }
}
