// Stand-in for Unity's Addressables ResourceManager types: SceneInstance (only held by the game) and
// AsyncOperationHandle, a yieldable operation that completes on the frame loop.
using System.Collections;

namespace UnityEngine.ResourceManagement.ResourceProviders
{
    public struct SceneInstance { }
}

namespace UnityEngine.ResourceManagement.AsyncOperations
{
    public struct AsyncOperationHandle : IEnumerator
    {
        readonly System.Func<bool> isDone;
        internal AsyncOperationHandle(System.Func<bool> isDone) { this.isDone = isDone; }
        public bool IsDone => isDone == null || isDone();
        object IEnumerator.Current => null;
        bool IEnumerator.MoveNext() => !IsDone;
        void IEnumerator.Reset() { }
    }
}
