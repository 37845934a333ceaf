// Stand-in for Unity's Camera (a plain perspective camera for ScreenPointToRay), Animator (states with clip lengths
// and animation events sent like SendMessage) and ParticleSystem (records play and colour).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60f;
        public static Camera main => Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
        /// <summary>
        /// The ray starts at the camera's position, unlike Unity, which starts it on the near clip
        /// plane. The viewport rect plays no part here.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 p)
        {
            float t = (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2), aspect = (float)Screen.width / Screen.height;
            var dir = new Vector3((2 * p.x / Screen.width - 1) * t * aspect, (2 * p.y / Screen.height - 1) * t, 1);
            return new Ray(transform.position, transform.rotation * dir);
        }
    }

    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public object argument;
    }

    public class AnimatorState
    {
        public string name;
        public float length;
        public List<AnimationEvent> events = new List<AnimationEvent>();
    }

    public class Animator : Behaviour
    {
        /// <summary>Host API: the states this animator knows (the controller's clips).</summary>
        public List<AnimatorState> states = new List<AnimatorState>();
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
        public float speed = 1;
        public string currentState { get; private set; }
        float stateTime;
        bool hooked, fresh;

        /// <summary>Host API: adds a state with its clip length and animation events (time, function, argument).</summary>
        public AnimatorState AddState(string name, float length, params (float time, string function, object arg)[] events)
        {
            var s = new AnimatorState { name = name, length = length };
            foreach (var e in events) s.events.Add(new AnimationEvent { time = e.time, functionName = e.function, argument = e.arg });
            states.Add(s);
            return s;
        }

        /// <summary>
        /// layer and normalizedTime are ignored, so the state always restarts at time 0, where
        /// Unity starts it at the normalized time passed in.
        /// </summary>
        public void Play(string stateName, int layer = -1, float normalizedTime = 0) { currentState = stateName; stateTime = 0; fresh = true; Hook(); }
        /// <summary>
        /// Switches at once: duration is ignored and nothing blends, unlike Unity's cross-fade over
        /// that time.
        /// </summary>
        public void CrossFade(string stateName, float duration, int layer = -1) => Play(stateName);
        public void CrossFadeInFixedTime(string stateName, float duration) => Play(stateName);
        public void SetBool(string name, bool v) => parameters[name] = v;
        public bool GetBool(string name) => parameters.TryGetValue(name, out var v) && (bool)v;
        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters.Remove(name);
        public void SetFloat(string name, float v) => parameters[name] = v;
        public float GetFloat(string name) => parameters.TryGetValue(name, out var v) ? (float)v : 0;
        public void SetInteger(string name, int v) => parameters[name] = v;
        public int GetInteger(string name) => parameters.TryGetValue(name, out var v) ? (int)v : 0;

        void Hook()
        {
            if (hooked) return;
            hooked = true;
            Host.OnFrame += Tick;
        }

        void Tick()
        {
            if (destroyed) { Host.OnFrame -= Tick; return; }
            if (!isActiveAndEnabled || currentState == null) return;
            var s = states.FirstOrDefault(x => x.name == currentState);
            float before = stateTime;
            bool first = fresh;
            stateTime += Time.deltaTime * speed;
            fresh = false;
            if (s == null) return;
            // stateTime never wraps at the clip length, so each event fires at most once per Play,
            // where Unity fires a looping clip's events on every loop.
            foreach (var e in s.events.ToList())
                if (e.time >= before && e.time < stateTime || first && e.time == 0)
                    gameObject.SendMessage(e.functionName, e.argument);
        }
    }

    public class ParticleSystem : Component
    {
        public struct MinMaxGradient
        {
            public Color color;
            public MinMaxGradient(Color c) { color = c; }
            public static implicit operator MinMaxGradient(Color c) => new MinMaxGradient(c);
        }
        public struct MainModule
        {
            internal ParticleSystem ps;
            public MinMaxGradient startColor { get => ps.color; set => ps.color = value; }
        }
        internal MinMaxGradient color = new MinMaxGradient(Color.white);
        public MainModule main => new MainModule { ps = this };
        public bool isPlaying { get; private set; }
        public int playCount { get; private set; }
        public void Play() { isPlaying = true; playCount++; }
        public void Stop() => isPlaying = false;
    }
}
