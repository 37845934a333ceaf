// Stand-in for the Firebase app SDK: the dependency check answers Available and the default app is a plain object.
using System.Threading.Tasks;
using UnityEngine;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableOther }

    public sealed class FirebaseApp
    {
        static FirebaseApp defaultInstance;
        /// <summary>Host API: how many dependency checks the game asked for (cleared on Host.Reset).</summary>
        public static int DependencyChecks { get; private set; }

        static FirebaseApp() { Host.OnReset += () => { defaultInstance = null; DependencyChecks = 0; }; }

        FirebaseApp() { }
        public static FirebaseApp DefaultInstance => defaultInstance ??= new FirebaseApp();

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
        {
            DependencyChecks++;
            return Task.FromResult(DependencyStatus.Available);
        }
    }
}
