// Stand-in for the Unity player loop (host API): registers scenes, builds and activates them, steps frames,
// sends lifecycle messages by name, runs Invoke and end-of-frame destroys, and resets the world for tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        internal class Invocation { public MonoBehaviour owner; public string method; public float at, rate; }
        internal static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<(Object obj, float at)> destroys = new List<(Object, float)>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<SceneData> scenes = new List<SceneData>();
        internal static readonly List<(string name, Action build)> registered = new List<(string, Action)>();
        internal static SceneData activeScene, buildScene, dontDestroyScene;
        internal static int building, assetMode, frame;
        static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();

        /// <summary>Length of one frame in real seconds.</summary>
        public static float FrameSeconds = 1f / 30f;
        public static bool QuitRequested { get; internal set; }
        /// <summary>Runs once per frame after Update and coroutines (tweens, MEC).</summary>
        public static event Action OnFrame;
        /// <summary>Runs when the world is reset, so stand-ins clear their static state.</summary>
        public static event Action OnReset;
        public static int ErrorCount;

        public static void RegisterScene(string name, Action build) => registered.Add((name, build));

        /// <summary>Objects built inside <paramref name="build"/> are assets (prefabs): no scene, no lifecycle.</summary>
        public static T Asset<T>(Func<T> build) { assetMode++; try { return build(); } finally { assetMode--; } }

        public static void LoadFirstScene() => SceneManager.LoadNow(0, LoadSceneMode.Single);

        public static void Reset()
        {
            foreach (var s in scenes.ToList()) foreach (var g in s.roots.ToList()) DestroyNow(g);
            scenes.Clear(); registered.Clear(); invokes.Clear(); destroys.Clear(); behaviours.Clear();
            Coroutine.all.Clear(); SceneManager.pending.Clear();
            activeScene = buildScene = dontDestroyScene = null;
            QuitRequested = false; ErrorCount = 0; frame = 0;
            Time.ResetClock(); Input.ResetAll(); Physics.ResetState();
            OnReset?.Invoke();
        }

        public static void Step(int frames = 1) { for (int i = 0; i < frames && !QuitRequested; i++) StepOne(); }
        public static void Wait(float seconds) => Step(Math.Max(1, (int)Math.Ceiling(seconds / FrameSeconds - 1e-4)));

        static void StepOne()
        {
            frame++;
            Time.Advance(FrameSeconds);
            SceneManager.ProcessPending();
            foreach (var b in behaviours.ToList())
                if (b.enabledState && !b.started && !b.destroyed) { b.started = true; CallStart(b); }
            // Physics is stepped exactly once per frame here. Unity runs zero or more fixed steps
            // per frame, depending on Time.fixedDeltaTime.
            Physics.Simulate();
            foreach (var b in behaviours.ToList()) if (b.enabledState && !b.destroyed) Call(b, "Update", null);
            foreach (var inv in invokes.ToList())
            {
                if (!invokes.Contains(inv) || Time.time < inv.at) continue;
                if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
                if (inv.rate < 0) invokes.Remove(inv); else inv.at += Math.Max(inv.rate, 1e-4f);
                Call(inv.owner, inv.method, null);
            }
            Coroutine.Tick(false);
            OnFrame?.Invoke();
            foreach (var b in behaviours.ToList()) if (b.enabledState && !b.destroyed) Call(b, "LateUpdate", null);
            Coroutine.Tick(true);
            // Objects enabled during this frame start before the next frame's input, as in Unity.
            foreach (var b in behaviours.ToList())
                if (b.enabledState && !b.started && !b.destroyed) { b.started = true; CallStart(b); }
            Input.EndFrame();
            foreach (var d in destroys.ToList())
                if (Time.time >= d.at) { destroys.Remove(d); DestroyNow(d.obj); }
        }

        static void CallStart(Behaviour b)
        {
            var r = Call(b, "Start", null);
            if (r is System.Collections.IEnumerator e && b is MonoBehaviour mb) mb.StartCoroutine(e);
        }

        /// <summary>Sends a message by name to one object, as Unity does (private methods too). Errors are logged.</summary>
        public static object Call(object target, string name, object[] args)
        {
            args = args ?? new object[0];
            var m = FindMethod(target.GetType(), name, args.Length);
            if (m == null && args.Length == 1) m = FindMethod(target.GetType(), name, 0);
            if (m == null) return null;
            try { return m.Invoke(target, m.GetParameters().Length == 0 ? null : args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
        }

        internal static void LogException(Exception e)
        {
            ErrorCount++;
            Console.Error.WriteLine("Exception: " + e);
        }

        internal static MethodInfo FindMethod(Type t, string name, int argc)
        {
            if (methods.TryGetValue((t, name, argc), out var m)) return m;
            for (var k = t; k != null && m == null; k = k.BaseType)
                m = k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == argc && !x.IsGenericMethodDefinition);
            return methods[(t, name, argc)] = m;
        }

        // ---- lifecycle ----
        internal static void Wake(Component c)
        {
            if (!(c is Behaviour b) || c.destroyed) return;
            if (!behaviours.Contains(b)) behaviours.Add(b);
            if (!b.awoken) { b.awoken = true; if (b is MonoBehaviour) Call(b, "Awake", null); }
            if (b.enabled && !b.enabledState && b.gameObject.activeInHierarchy && !b.destroyed)
            {
                b.enabledState = true;
                if (b is MonoBehaviour) Call(b, "OnEnable", null);
                b.OnEnabledChanged(true);
            }
        }

        internal static void Disable(Component c)
        {
            if (!(c is Behaviour b) || !b.enabledState) return;
            b.enabledState = false;
            if (b is MonoBehaviour) Call(b, "OnDisable", null);
            b.OnEnabledChanged(false);
        }

        internal static void ActivateTree(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (var c in g.components.ToList()) { if (!g.activeInHierarchy) return; Wake(c); }
            foreach (var t in g.transform.children.ToList()) ActivateTree(t.gameObject);
        }

        internal static void DeactivateTree(GameObject g)
        {
            foreach (var c in g.components.ToList()) Disable(c);
            foreach (var t in g.transform.children.ToList()) DeactivateTree(t.gameObject);
        }

        // ---- scenes and roots ----
        internal static void AddRoot(GameObject g)
        {
            var s = buildScene ?? activeScene;
            if (s == null) { s = new SceneData { name = "Untitled", buildIndex = -1, loaded = true }; scenes.Add(s); activeScene = s; }
            g.sceneData = s;
            if (!s.roots.Contains(g)) s.roots.Add(g);
        }
        internal static void RemoveRoot(GameObject g) => g.sceneData?.roots.Remove(g);

        internal static void DontDestroyOnLoad(Object o)
        {
            var g = o as GameObject ?? (o as Component)?.gameObject;
            if (g == null) return;
            g = g.transform.root.gameObject;
            if (dontDestroyScene == null) { dontDestroyScene = new SceneData { name = "DontDestroyOnLoad", buildIndex = -1, loaded = true }; scenes.Add(dontDestroyScene); }
            RemoveRoot(g);
            g.sceneData = dontDestroyScene;
            dontDestroyScene.roots.Add(g);
        }

        /// <summary>Every live root object of every loaded scene, in load order.</summary>
        public static IEnumerable<GameObject> Roots() => scenes.ToList().SelectMany(s => s.roots.ToList()).Where(r => !r.destroyed);

        internal static IEnumerable<GameObject> LiveObjects()
        {
            foreach (var s in scenes.ToList()) foreach (var r in s.roots.ToList()) foreach (var g in Tree(r)) yield return g;
        }
        internal static IEnumerable<GameObject> Tree(GameObject g)
        {
            if (g.destroyed) yield break;
            yield return g;
            foreach (var c in g.transform.children.ToList()) foreach (var x in Tree(c.gameObject)) yield return x;
        }

        /// <summary>Finds a live GameObject by its path from a scene root, e.g. "UIManager/PopUpMessage/OK";
        /// "Name#2" is the second of several siblings (or roots) with that name.</summary>
        public static GameObject Find(string path)
        {
            IEnumerable<GameObject> level = Roots();
            GameObject found = null;
            foreach (var part in path.Trim('/').Split('/'))
            {
                int hash = part.LastIndexOf('#'), nth = 1;
                string name = hash > 0 && int.TryParse(part.Substring(hash + 1), out nth) ? part.Substring(0, hash) : part;
                if (hash <= 0 || name == part) nth = 1;
                found = level.Where(g => g.name == name).Skip(nth - 1).FirstOrDefault();
                if (found == null) return null;
                level = found.transform.children.Select(c => c.gameObject).Where(g => !g.destroyed).ToList();
            }
            return found;
        }

        public static string PathOf(GameObject g)
        {
            var p = g.transform.parent;
            var siblings = p == null ? Roots().ToList() : p.children.Select(c => c.gameObject).Where(x => !x.destroyed).ToList();
            int nth = siblings.Where(x => x.name == g.name).ToList().IndexOf(g) + 1;
            string self = nth > 1 ? g.name + "#" + nth : g.name;
            return p == null ? self : PathOf(p.gameObject) + "/" + self;
        }

        // ---- destroy ----
        internal static void QueueDestroy(Object o, float t) => destroys.Add((o, Time.time + t));

        internal static void DestroyNow(Object o)
        {
            if (o == null) return;
            // A Transform passed here matches none of the branches below and is left as it is,
            // with no message. Unity logs an error when a Transform component is destroyed.
            if (o is GameObject g)
            {
                if (g.activeInHierarchy && g.IsLive) DeactivateTree(g);
                foreach (var x in Tree(g).ToList()) foreach (var c in x.components.ToList()) Kill(c);
                foreach (var x in Tree(g).ToList()) x.destroyed = true;
                if (g.transform.parentT != null) g.transform.parentT.children.Remove(g.transform); else RemoveRoot(g);
            }
            else if (o is Component c && !(o is Transform)) { Disable(c); Kill(c); c.gameObject.components.Remove(c); }
            else if (!(o is Component)) o.destroyed = true;
        }

        static void Kill(Component c)
        {
            if (c.destroyed) return;
            if (c is MonoBehaviour mb && mb.awoken) Call(mb, "OnDestroy", null);
            c.destroyed = true;
            if (c is Behaviour b) behaviours.Remove(b);
            invokes.RemoveAll(i => i.owner == c);
        }

        /// <summary>Application.Quit: OnApplicationQuit on every live behaviour, then the host stops.</summary>
        internal static void Quit()
        {
            // Only OnApplicationQuit is sent, and Step stops before the next frame. No OnDisable
            // or OnDestroy follow, whereas Unity sends both while tearing the scene down after
            // quitting.
            foreach (var b in behaviours.ToList()) if (b.awoken && !b.destroyed) Call(b, "OnApplicationQuit", null);
            QuitRequested = true;
        }
    }
}
