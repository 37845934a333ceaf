// Stand-in for Unity's Input: keys, axes and the mouse are set by the host (typed commands); a key down lasts one frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow,
        RightShift = 303, LeftShift = 304, RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325,
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        public static Vector3 mousePosition { get; set; }

        /// <summary>Host API: presses a key for one frame (down this frame, up the next).</summary>
        public static void PressKey(KeyCode k) { down.Add(k); held.Add(k); releaseNext.Add(k); }
        static readonly HashSet<KeyCode> releaseNext = new HashSet<KeyCode>();
        /// <summary>Host API: holds or releases a key.</summary>
        public static void SetKey(KeyCode k, bool isHeld) { if (isHeld) { if (held.Add(k)) down.Add(k); } else if (held.Remove(k)) up.Add(k); }
        /// <summary>Host API: sets an axis such as Horizontal or Vertical (-1..1).</summary>
        public static void SetAxis(string name, float value) => axes[name] = Mathf.Clamp(value, -1, 1);

        internal static void EndFrame()
        {
            up.Clear();
            down.Clear();
            foreach (var k in releaseNext) { held.Remove(k); up.Add(k); }
            releaseNext.Clear();
        }
        internal static void ResetAll() { held.Clear(); down.Clear(); up.Clear(); axes.Clear(); releaseNext.Clear(); mousePosition = Vector3.zero; }

        public static bool GetKeyDown(KeyCode k) => down.Contains(k);
        public static bool GetKey(KeyCode k) => held.Contains(k);
        public static bool GetKeyUp(KeyCode k) => up.Contains(k);
        public static bool GetMouseButtonDown(int b) => down.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButton(int b) => held.Contains(KeyCode.Mouse0 + b);
        public static bool GetMouseButtonUp(int b) => up.Contains(KeyCode.Mouse0 + b);
        public static float GetAxisRaw(string name) => axes.TryGetValue(name, out var v) ? Math.Sign(v) : 0;
        public static float GetAxis(string name) => axes.TryGetValue(name, out var v) ? v : 0;
    }
}
