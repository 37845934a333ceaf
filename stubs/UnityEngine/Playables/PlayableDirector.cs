// Stand-in for Unity's PlayableDirector and PlayableAsset: Play runs the asset over frames (scaled game time unless
// timeUpdateMode says otherwise) for its duration, firing a TimelineAsset's signals as the time passes them; wrap mode
// Hold/Loop/None at the end; setting time jumps (skipped signals fire only if retroactive).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Timeline;

namespace UnityEngine.Playables
{
    public enum PlayState { Paused, Playing }
    public enum DirectorWrapMode { Hold, Loop, None }
    public enum DirectorUpdateMode { DSPClock, GameTime, UnscaledGameTime, Manual }

    public abstract class PlayableAsset : ScriptableObject
    {
        public virtual double duration => 0;
    }

    public class PlayableDirector : Behaviour
    {
        static readonly HashSet<PlayableDirector> running = new HashSet<PlayableDirector>();
        static PlayableDirector()
        {
            Host.OnFrame += Tick;
            Host.OnReset += running.Clear;
        }

        [SerializeField] PlayableAsset m_PlayableAsset;
        [SerializeField] bool m_PlayOnAwake = true;
        [SerializeField] DirectorWrapMode m_WrapMode = DirectorWrapMode.Hold;
        [SerializeField] DirectorUpdateMode m_TimeUpdateMode = DirectorUpdateMode.GameTime;
        double t;
        readonly HashSet<TimelineSignal> fired = new HashSet<TimelineSignal>();

        public PlayableAsset playableAsset
        {
            get => m_PlayableAsset;
            set { if (value == m_PlayableAsset) return; Stop(); m_PlayableAsset = value; }
        }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public PlayState state { get; private set; } = PlayState.Paused;
        public double duration => m_PlayableAsset ? m_PlayableAsset.duration : 0;

        public double time
        {
            get => t;
            set
            {
                foreach (var s in Signals())
                    if (value > t && !s.retroactive && s.time < value) fired.Add(s);
                    else if (value < t && s.time > value) fired.Remove(s);
                t = value;
            }
        }

        IEnumerable<TimelineSignal> Signals() => (m_PlayableAsset as TimelineAsset)?.signals.OrderBy(s => s.time).ToList() ?? new List<TimelineSignal>();

        public void Play(PlayableAsset asset) { playableAsset = asset; Play(); }
        public void Play()
        {
            if (!m_PlayableAsset || state == PlayState.Playing) return;
            if (gameObject == null || !gameObject.activeInHierarchy || !enabled) return;
            fired.Clear();
            foreach (var s in Signals()) if (!s.retroactive && s.time < t) fired.Add(s);
            state = PlayState.Playing;
            running.Add(this);
        }

        public void Stop()
        {
            state = PlayState.Paused;
            t = 0;
            fired.Clear();
            running.Remove(this);
        }

        internal override void OnEnabledChanged(bool on)
        {
            if (!on) Stop();
            else if (m_PlayOnAwake) Play();
        }

        void FireDue()
        {
            var asset = m_PlayableAsset;
            foreach (var s in Signals())
            {
                if (m_PlayableAsset != asset || state != PlayState.Playing) return;
                if (s.time > t || fired.Contains(s)) continue;
                fired.Add(s);
                try { s.reaction?.Invoke(); } catch (Exception e) { Debug.LogException(e); }
            }
        }

        static void Tick()
        {
            foreach (var d in running.ToList())
            {
                if (d.destroyed) { running.Remove(d); continue; }
                if (d.state != PlayState.Playing) continue;
                switch (d.m_TimeUpdateMode)
                {
                    case DirectorUpdateMode.GameTime: d.t += Time.deltaTime; break;
                    case DirectorUpdateMode.Manual: break;
                    // DSPClock also lands here and advances by unscaled frame time; Unity drives
                    // that mode from the audio DSP clock.
                    default: d.t += Time.unscaledDeltaTime; break;
                }
                d.FireDue();
                double dur = d.duration;
                if (d.state != PlayState.Playing || d.t < dur) continue;
                switch (d.m_WrapMode)
                {
                    case DirectorWrapMode.None: d.Stop(); break;
                    case DirectorWrapMode.Hold: d.t = dur; break;
                    case DirectorWrapMode.Loop:
                        d.t = dur > 0 ? d.t % dur : 0;
                        d.fired.Clear();
                        d.FireDue();
                        break;
                }
            }
        }
    }
}
