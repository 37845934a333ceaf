// Stand-in for Unity's TimelineAsset: a blank timeline with a duration and signals (time + a scene-wired UnityEvent)
// that a PlayableDirector fires as its time passes them.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Playables;

namespace UnityEngine.Timeline
{
    public class TimelineSignal
    {
        public double time;
        public UnityEvent reaction;
        public bool retroactive;
    }

    public class TimelineAsset : PlayableAsset
    {
        [SerializeField] double m_FixedDuration;
        internal readonly List<TimelineSignal> signals = new List<TimelineSignal>();

        public override double duration => m_FixedDuration;

        /// <summary>Host API: a blank timeline asset with a name and a duration in seconds.</summary>
        public static TimelineAsset Create(string name, double durationSeconds)
        {
            var a = CreateInstance<TimelineAsset>();
            a.name = name;
            a.m_FixedDuration = durationSeconds;
            return a;
        }

        /// <summary>Host API: a signal at a time whose reaction is invoked when the director's time passes it (a skip over it fires it only if retroactive).</summary>
        public TimelineSignal AddSignal(double time, UnityEvent reaction, bool retroactive = false)
        {
            var s = new TimelineSignal { time = time, reaction = reaction, retroactive = retroactive };
            signals.Add(s);
            return s;
        }
    }
}
