// Stand-in for Unity's AudioMixer: exposed parameters set by SetFloat are stored (and readable by GetFloat); nothing is mixed.
using System.Collections.Generic;

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>Host API: the values set so far, by exposed parameter name.</summary>
        public readonly Dictionary<string, float> values = new Dictionary<string, float>();
        public bool SetFloat(string name, float value) { values[name] = value; return true; }
        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
