// Stand-in for More Effective Coroutines (MEC): IEnumerator<float> coroutines on the host's frames (scaled time);
// a yielded float is the time to resume at, WaitUntilDone waits for an operation, CancelWith ends with its object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace MEC
{
    public struct CoroutineHandle
    {
        internal int id;
        public bool IsValid => id != 0;
        public bool IsRunning => Timing.IsRunning(this);
        public static bool operator ==(CoroutineHandle a, CoroutineHandle b) => a.id == b.id;
        public static bool operator !=(CoroutineHandle a, CoroutineHandle b) => a.id != b.id;
        public override bool Equals(object o) => o is CoroutineHandle h && h.id == id;
        public override int GetHashCode() => id;
    }

    public class Timing
    {
        class Routine { public int id; public IEnumerator<float> e; public float resumeAt; public Func<bool> until; public int frame; }
        static readonly List<Routine> routines = new List<Routine>();
        static Func<bool> nextCondition;
        static int nextId;

        public const float WaitForOneFrame = float.NegativeInfinity;
        public static float LocalTime => Time.time;
        public static float DeltaTime => Time.deltaTime;

        static Timing()
        {
            Host.OnFrame += Tick;
            Host.OnReset += () => routines.Clear();
        }

        /// <summary>
        /// Only this single-argument form exists; MEC's overloads that take a Segment or a tag are
        /// not here, so every routine runs in this one per-frame loop on scaled time.
        /// </summary>
        public static CoroutineHandle RunCoroutine(IEnumerator<float> coroutine)
        {
            var r = new Routine { id = ++nextId, e = coroutine };
            routines.Add(r);
            Advance(r);
            return new CoroutineHandle { id = r.id };
        }

        public static float WaitForSeconds(float waitTime) => LocalTime + waitTime;
        public static float WaitUntilDone(AsyncOperation operation) { nextCondition = () => operation == null || operation.isDone; return float.NaN; }
        public static float WaitUntilDone(CoroutineHandle otherCoroutine) { nextCondition = () => !IsRunning(otherCoroutine); return float.NaN; }
        public static bool IsRunning(CoroutineHandle h) => routines.Any(r => r.id == h.id);
        public static int KillCoroutines(CoroutineHandle h) => routines.RemoveAll(r => r.id == h.id);
        public static int KillCoroutines() { int n = routines.Count; routines.Clear(); return n; }

        static void Advance(Routine r)
        {
            bool moved;
            nextCondition = null;
            try { moved = r.e.MoveNext(); }
            catch (Exception ex) { Debug.LogException(ex); moved = false; }
            if (!moved) { routines.Remove(r); return; }
            float y = r.e.Current;
            r.until = float.IsNaN(y) ? nextCondition : null;
            r.resumeAt = float.IsNaN(y) ? 0 : y;
            r.frame = Time.frameCount;
        }

        static void Tick()
        {
            foreach (var r in routines.ToList())
            {
                if (!routines.Contains(r) || r.frame == Time.frameCount) continue;
                if (r.until != null ? !r.until() : r.resumeAt > LocalTime) continue;
                Advance(r);
            }
        }
    }

    public static class MECExtensionMethods
    {
        /// <summary>Ends the coroutine once the object is inactive or destroyed.</summary>
        public static IEnumerator<float> CancelWith(this IEnumerator<float> coroutine, GameObject gameObject)
        {
            while (gameObject && gameObject.activeInHierarchy && coroutine.MoveNext()) yield return coroutine.Current;
        }
    }
}
