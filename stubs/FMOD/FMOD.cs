// Stand-in for the FMOD Studio API and FMODUnity: nothing sounds; event instances play on unscaled time for their
// event's length (set by the host; unknown length plays until stopped), loop if the host says so, and every start is
// recorded in RuntimeManager.playLog with its start/end times and volume; RuntimeManager.instanceCount counts the
// instances not yet released (a released instance is freed once it stops).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FMOD
{
    public enum RESULT { OK, ERR_INVALID_HANDLE }
}

namespace FMOD.Studio
{
    public enum STOP_MODE { ALLOWFADEOUT, IMMEDIATE }
    public enum PLAYBACK_STATE { PLAYING, SUSTAINING, STOPPED, STARTING, STOPPING }

    internal class EventPlayback
    {
        public string path; public float length; public bool loop;
        public PLAYBACK_STATE state = PLAYBACK_STATE.STOPPED;
        public float position, volume = 1;
        public bool released;
        public FMODUnity.RuntimeManager.PlayRecord record;
    }

    public struct EventInstance
    {
        internal EventPlayback playback;

        public bool isValid() => playback != null;

        public RESULT start()
        {
            if (playback == null) return RESULT.ERR_INVALID_HANDLE;
            FMODUnity.RuntimeManager.Start(playback);
            return RESULT.OK;
        }

        public RESULT stop(STOP_MODE mode)
        {
            if (playback == null) return RESULT.ERR_INVALID_HANDLE;
            FMODUnity.RuntimeManager.Stop(playback);
            return RESULT.OK;
        }

        public RESULT release()
        {
            if (playback == null) return RESULT.ERR_INVALID_HANDLE;
            playback.released = true;
            if (playback.state == PLAYBACK_STATE.STOPPED) FMODUnity.RuntimeManager.instances.Remove(playback);
            return RESULT.OK;
        }

        public RESULT setVolume(float volume)
        {
            if (playback == null) return RESULT.ERR_INVALID_HANDLE;
            playback.volume = volume;
            if (playback.record != null && playback.record.playing) playback.record.volume = volume;
            return RESULT.OK;
        }

        public RESULT getTimelinePosition(out int position)
        {
            position = playback == null ? 0 : (int)(playback.position * 1000f);
            return playback == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }

        public RESULT getPlaybackState(out PLAYBACK_STATE state)
        {
            state = playback?.state ?? PLAYBACK_STATE.STOPPED;
            return playback == null ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
        }
    }
}

namespace FMODUnity
{
    using FMOD.Studio;

    [Serializable]
    public struct EventReference
    {
        public string Path;
        public bool IsNull => string.IsNullOrEmpty(Path);
        public override bool Equals(object obj) => obj is EventReference r && (Path ?? "") == (r.Path ?? "");
        public override int GetHashCode() => (Path ?? "").GetHashCode();
        public override string ToString() => Path ?? "";
        /// <summary>Host API: a reference to the event at a path, e.g. "event:/SFX/Hit".</summary>
        public static EventReference Find(string path) => new EventReference { Path = path };
    }

    public class EventNotFoundException : Exception
    {
        public EventNotFoundException(string message) : base(message) { }
    }

    public static class RuntimeManager
    {
        /// <summary>Host API: one start of an event instance; endTime is -1 while it plays (times are Time.unscaledTime).</summary>
        public class PlayRecord
        {
            public string path; public float volume = 1;
            public float startTime, endTime = -1;
            public bool playing => endTime < 0;
            public float duration => (playing ? Time.unscaledTime : endTime) - startTime;
        }

        /// <summary>Host API: every event start, in order (cleared on Host.Reset).</summary>
        public static readonly List<PlayRecord> playLog = new List<PlayRecord>();
        static readonly Dictionary<string, (float length, bool loop)> events = new Dictionary<string, (float, bool)>();
        static readonly HashSet<EventPlayback> playing = new HashSet<EventPlayback>();
        internal static readonly HashSet<EventPlayback> instances = new HashSet<EventPlayback>();

        /// <summary>Host API: event instances created and not yet freed by release.</summary>
        public static int instanceCount => instances.Count;

        static RuntimeManager()
        {
            Host.OnFrame += Tick;
            Host.OnReset += () => { playLog.Clear(); events.Clear(); playing.Clear(); instances.Clear(); };
        }

        /// <summary>Host API: the length of an event's timeline in seconds and whether it loops (events not set here play until stopped).</summary>
        public static void SetEventLength(string path, float seconds, bool loop = false) => events[path] = (seconds, loop);

        public static EventInstance CreateInstance(EventReference eventReference)
        {
            if (eventReference.IsNull) throw new EventNotFoundException("[FMOD] Event not found: " + eventReference);
            var p = new EventPlayback { path = eventReference.Path, length = -1 };
            if (events.TryGetValue(p.path, out var e)) { p.length = e.length; p.loop = e.loop; }
            instances.Add(p);
            return new EventInstance { playback = p };
        }

        internal static void Start(EventPlayback p)
        {
            End(p);
            p.position = 0;
            p.state = PLAYBACK_STATE.PLAYING;
            p.record = new PlayRecord { path = p.path, volume = p.volume, startTime = Time.unscaledTime };
            playLog.Add(p.record);
            playing.Add(p);
        }

        internal static void Stop(EventPlayback p)
        {
            End(p);
            p.state = PLAYBACK_STATE.STOPPED;
            playing.Remove(p);
            if (p.released) instances.Remove(p);
        }

        static void End(EventPlayback p) { if (p.record != null && p.record.playing) p.record.endTime = Time.unscaledTime; }

        static void Tick()
        {
            foreach (var p in playing.ToList())
            {
                p.position += Time.unscaledDeltaTime;
                if (p.length < 0 || p.position < p.length) continue;
                if (p.loop && p.length > 0) p.position %= p.length;
                else Stop(p);
            }
        }
    }
}
