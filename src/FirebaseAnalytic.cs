using Firebase;

using UnityEngine;

    public class FirebaseAnalytic : MonoBehaviour
    {
        private Firebase.FirebaseApp app;

        // When the app starts, check to make sure that we have
        // the required dependencies to use Firebase, and if not,
        // add them if possible.
        void Start()
        {
            // The continuation can run off the main thread, so it touches only the app field and
            // logging.
            Firebase.FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                var dependencyStatus = task.Result;
                // app stays null unless dependencies resolve as Available.
                if (dependencyStatus == Firebase.DependencyStatus.Available)
                {
                    // Create and hold a reference to your FirebaseApp,
                    // where app is a Firebase.FirebaseApp property of your application class.
                    app = Firebase.FirebaseApp.DefaultInstance;
                }
                else
                {
                    Debug.LogError(string.Format(
                        "Couldn't resolve all Firebase dependencies: {0}", dependencyStatus));
                    // Firebase Unity SDK is not safe to use here.
                }
            });
        }
    }
