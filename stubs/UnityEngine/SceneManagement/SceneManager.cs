// Stand-in for UnityEngine.SceneManagement: scenes registered by the host (build index = order), loaded over a frame,
// additive or single (single keeps only DontDestroyOnLoad objects), unloaded by destroying their objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.SceneManagement
{
    internal class SceneData
    {
        public string name; public int buildIndex; public bool loaded;
        public readonly List<GameObject> roots = new List<GameObject>();
    }

    public enum LoadSceneMode { Single, Additive }

    public struct Scene
    {
        internal readonly SceneData data;
        internal Scene(SceneData d) { data = d; }
        public string name => data?.name;
        public int buildIndex => data?.buildIndex ?? -1;
        public bool isLoaded => data != null && data.loaded;
        public bool IsValid() => data != null;
        public GameObject[] GetRootGameObjects() => data?.roots.Where(r => !r.destroyed).ToArray() ?? new GameObject[0];
        public static bool operator ==(Scene a, Scene b) => a.data == b.data;
        public static bool operator !=(Scene a, Scene b) => a.data != b.data;
        public override bool Equals(object o) => o is Scene s && s.data == data;
        public override int GetHashCode() => data?.GetHashCode() ?? 0;
    }

    public static class SceneManager
    {
        internal static readonly List<(AsyncOperation op, Action run)> pending = new List<(AsyncOperation, Action)>();

        public static Scene GetActiveScene() => new Scene(Host.activeScene);
        public static bool SetActiveScene(Scene s) { if (!s.isLoaded) return false; Host.activeScene = s.data; return true; }
        public static Scene GetSceneByName(string name) => new Scene(Host.scenes.LastOrDefault(s => s.name == name && s.loaded));

        static int IndexOf(string name)
        {
            // An unregistered name throws here, where Unity logs this error and loads nothing, and
            // LoadSceneAsync then returns null.
            int i = Host.registered.FindIndex(r => r.name == name);
            if (i < 0) throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
            return i;
        }

        public static void LoadScene(string name, LoadSceneMode mode = LoadSceneMode.Single) => LoadScene(IndexOf(name), mode);
        public static void LoadScene(int index, LoadSceneMode mode = LoadSceneMode.Single) => Queue(new AsyncOperation(), () => LoadNow(index, mode));
        public static AsyncOperation LoadSceneAsync(string name, LoadSceneMode mode = LoadSceneMode.Single) => LoadSceneAsync(IndexOf(name), mode);
        public static AsyncOperation LoadSceneAsync(int index, LoadSceneMode mode = LoadSceneMode.Single)
        {
            var op = new AsyncOperation();
            return Queue(op, () => LoadNow(index, mode));
        }
        public static AsyncOperation UnloadSceneAsync(string name) => UnloadSceneAsync(GetSceneByName(name));
        public static AsyncOperation UnloadSceneAsync(int index) => UnloadSceneAsync(new Scene(Host.scenes.LastOrDefault(s => s.buildIndex == index && s.loaded)));
        public static AsyncOperation UnloadSceneAsync(Scene scene)
        {
            // Any loaded scene can be unloaded here, even the last one, which Unity refuses.
            if (!scene.isLoaded) return null;
            return Queue(new AsyncOperation(), () => Unload(scene.data));
        }

        static AsyncOperation Queue(AsyncOperation op, Action run) { pending.Add((op, run)); return op; }

        internal static void ProcessPending()
        {
            foreach (var p in pending.ToList())
            {
                if (!p.op.allowSceneActivation) { p.op.progress = 0.9f; continue; }
                pending.Remove(p);
                p.run();
                p.op.Finish();
            }
        }

        static void Unload(SceneData s)
        {
            foreach (var r in s.roots.ToList()) Host.DestroyNow(r);
            s.loaded = false;
            Host.scenes.Remove(s);
            if (Host.activeScene == s) Host.activeScene = Host.scenes.FirstOrDefault(x => x.loaded && x != Host.dontDestroyScene);
        }

        internal static void LoadNow(int index, LoadSceneMode mode)
        {
            var (name, build) = Host.registered[index];
            if (mode == LoadSceneMode.Single)
                foreach (var s in Host.scenes.ToList()) if (s != Host.dontDestroyScene) Unload(s);
            var data = new SceneData { name = name, buildIndex = index };
            Host.scenes.Add(data);
            var prev = Host.buildScene;
            Host.buildScene = data;
            Host.building++;
            try { build(); }
            finally { Host.building--; Host.buildScene = prev; }
            data.loaded = true;
            if (mode == LoadSceneMode.Single || Host.activeScene == null) Host.activeScene = data;
            foreach (var r in data.roots.ToList()) Host.ActivateTree(r);
        }
    }
}

namespace UnityEngine
{
    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; private set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public event Action<AsyncOperation> completed;
        internal void Finish() { isDone = true; progress = 1; completed?.Invoke(this); }
    }
}
