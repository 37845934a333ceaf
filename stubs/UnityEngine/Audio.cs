// Stand-in for Unity's AudioClip and AudioSource: nothing sounds; sources play clips for their length on unscaled
// time (times pitch) and record every play in AudioSource.playLog.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public float length { get; private set; }
        AudioClip() { }
        /// <summary>Host API: a blank clip with a name and a length in seconds.</summary>
        public static AudioClip Create(string name, float lengthSeconds) => new AudioClip { name = name, length = Math.Max(0f, lengthSeconds) };
    }

    public class AudioSource : Behaviour
    {
        /// <summary>Host API: one played clip; endTime is -1 while it still plays (times are Time.unscaledTime).</summary>
        public class PlayRecord
        {
            public AudioSource source; public AudioClip clip; public bool oneShot; public float volumeScale = 1;
            public float startTime, endTime = -1;
            public bool playing => endTime < 0;
            public float duration => (playing ? Time.unscaledTime : endTime) - startTime;
            internal float position;
        }

        /// <summary>Host API: every clip played by any source, in order (cleared on Host.Reset).</summary>
        public static readonly List<PlayRecord> playLog = new List<PlayRecord>();
        static readonly HashSet<AudioSource> sounding = new HashSet<AudioSource>();

        static AudioSource()
        {
            Host.OnFrame += Tick;
            Host.OnReset += () => { playLog.Clear(); sounding.Clear(); };
        }

        [SerializeField] AudioClip m_clip;
        [SerializeField] float m_volume = 1, m_pitch = 1;
        [SerializeField] bool m_loop, m_mute, m_playOnAwake = true;
        PlayRecord main;
        readonly List<PlayRecord> shots = new List<PlayRecord>();
        bool paused;

        public AudioClip clip { get => m_clip; set => m_clip = value; }
        public float volume { get => m_volume; set => m_volume = Mathf.Clamp01(value); }
        public float pitch { get => m_pitch; set => m_pitch = Mathf.Clamp(value, -3f, 3f); }
        public bool loop { get => m_loop; set => m_loop = value; }
        public bool mute { get => m_mute; set => m_mute = value; }
        public bool playOnAwake { get => m_playOnAwake; set => m_playOnAwake = value; }
        public bool isPlaying => !paused && (main != null || shots.Count > 0);
        public float time
        {
            get => main?.position ?? 0f;
            set { if (main != null) main.position = Mathf.Clamp(value, 0f, m_clip ? m_clip.length : 0f); }
        }

        bool CanPlay(string what)
        {
            if (gameObject != null && gameObject.activeInHierarchy && enabled) return true;
            Debug.LogWarning("Can not " + what + " a disabled audio source");
            return false;
        }

        PlayRecord Begin(AudioClip c, bool oneShot, float scale)
        {
            var r = new PlayRecord { source = this, clip = c, oneShot = oneShot, volumeScale = scale, startTime = Time.unscaledTime };
            playLog.Add(r);
            sounding.Add(this);
            return r;
        }

        static void End(PlayRecord r) { if (r != null && r.playing) r.endTime = Time.unscaledTime; }

        public void Play()
        {
            if (!CanPlay("play")) return;
            End(main); main = null;
            paused = false;
            if (m_clip) main = Begin(m_clip, false, 1);
        }

        public void PlayOneShot(AudioClip clip) => PlayOneShot(clip, 1f);
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!clip) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            if (!CanPlay("play")) return;
            shots.Add(Begin(clip, true, volumeScale));
        }

        public void Stop()
        {
            End(main); main = null;
            foreach (var s in shots) End(s);
            shots.Clear();
            paused = false;
            sounding.Remove(this);
        }

        public void Pause() => paused = true;
        public void UnPause() => paused = false;

        internal override void OnEnabledChanged(bool on)
        {
            if (!on) Stop();
            else if (m_playOnAwake && m_clip) Play();
        }

        static void Tick()
        {
            foreach (var s in sounding.ToList())
            {
                if (s.destroyed) { s.Stop(); continue; }
                if (s.paused) continue;
                // A negative pitch only sets the speed in this stub, and the position always moves
                // forward, unlike Unity, which plays the clip backwards.
                float dt = Time.unscaledDeltaTime * Math.Abs(s.m_pitch);
                if (s.main != null)
                {
                    float len = s.main.clip ? s.main.clip.length : 0f;
                    s.main.position += dt;
                    if (s.main.position >= len)
                    {
                        if (s.m_loop && len > 0) s.main.position %= len;
                        else { End(s.main); s.main = null; }
                    }
                }
                foreach (var r in s.shots.ToList())
                {
                    r.position += dt;
                    if (r.position >= (r.clip ? r.clip.length : 0f)) { End(r); s.shots.Remove(r); }
                }
                if (s.main == null && s.shots.Count == 0) sounding.Remove(s);
            }
        }
    }
}
