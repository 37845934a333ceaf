// Stand-in for Unity's VideoClip and VideoPlayer: nothing is shown; a player plays its clip for the clip's length on
// unscaled time and raises loopPointReached at the end (then loops or stops).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        public double length { get; private set; }
        VideoClip() { }
        /// <summary>Host API: a blank clip with a name and a length in seconds.</summary>
        public static VideoClip Create(string name, double lengthSeconds) => new VideoClip { name = name, length = Math.Max(0, lengthSeconds) };
    }

    public class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);
        public event EventHandler loopPointReached;

        static readonly HashSet<VideoPlayer> playing = new HashSet<VideoPlayer>();
        static VideoPlayer()
        {
            Host.OnFrame += Tick;
            Host.OnReset += playing.Clear;
        }

        [SerializeField] VideoClip m_clip;
        [SerializeField] bool m_isLooping, m_playOnAwake = true;

        public VideoClip clip
        {
            get => m_clip;
            set { if (value == m_clip) return; Stop(); m_clip = value; }
        }
        public bool isLooping { get => m_isLooping; set => m_isLooping = value; }
        public bool playOnAwake { get => m_playOnAwake; set => m_playOnAwake = value; }
        public bool isPlaying { get; private set; }
        public double time { get; set; }

        public void Play()
        {
            // Playback begins at once in this stub; Unity's VideoPlayer first prepares the clip,
            // which can take several frames.
            if (!m_clip || gameObject == null || !gameObject.activeInHierarchy || !enabled) return;
            if (time >= m_clip.length) time = 0;
            isPlaying = true;
            playing.Add(this);
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
            playing.Remove(this);
        }

        internal override void OnEnabledChanged(bool on)
        {
            if (!on) Stop();
            else if (m_playOnAwake) Play();
        }

        static void Tick()
        {
            foreach (var v in playing.ToList())
            {
                if (v.destroyed || !v.m_clip) { v.Stop(); continue; }
                v.time += Time.unscaledDeltaTime;
                if (v.time < v.m_clip.length) continue;
                if (v.m_isLooping) v.time = v.m_clip.length > 0 ? v.time % v.m_clip.length : 0;
                else { v.time = v.m_clip.length; v.isPlaying = false; playing.Remove(v); }
                try { v.loopPointReached?.Invoke(v); } catch (Exception e) { Debug.LogException(e); }
            }
        }
    }
}
