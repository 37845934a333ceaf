/*
 * Loads and unloads Unity scenes additively and hides each change behind a fade from
 * CanvasFadeSceneManager. Start calls LoadFirstScene, which fades in, can load
 * overrideFirstLoadScene, and then fades out. SwitchScene swaps the scene held in currentSceneSo
 * for a new one on a Unity coroutine. LoadSceneAsync and UnloadSceneAsync run on MEC coroutines
 * that stop with this object and report back through optional callbacks. The fields
 * isLoadingSceneAsync and currentlyLoadingSceneName are shared by all loads, and
 * CheckLoadSceneAsync reads them to turn away a second load of a scene that is already on its way
 * in.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.ResourceManagement.ResourceProviders;
using UnityEngine.SceneManagement;

namespace CyneTro
{
    public class MySceneManager : MonoBehaviour
    {
        /// <summary>
        /// Set to this component in Awake, so other scripts can reach it once Awake has run; a
        /// later instance's Awake replaces it.
        /// </summary>
        public static MySceneManager I;

        public SceneSO firstScene;
        public SceneSO sceneMenu;
        public SceneSO sceneGameplay;
        /// <summary>
        /// Set by SwitchScene and read on the next switch as the scene to unload; when it is null
        /// nothing is unloaded.
        /// </summary>
        public SceneSO currentSceneSo;
        /// <summary>
        /// Only one name is tracked: a second load of a different scene overwrites it, and
        /// whichever load finishes first clears it back to an empty string.
        /// </summary>
        public string currentlyLoadingSceneName;
        public bool isLoadingSceneAsync;

        [HideInInspector]
        public AsyncOperation loadSceneAsyncOperationSwitchScene;
        [HideInInspector]
        public AsyncOperation unloadSceneAsyncOperationSwitchScene;
        [HideInInspector]
        public SceneInstance currentLoadedScene;
        [HideInInspector]
        public SceneInstance previousLoadedScene;
        [HideInInspector]
        public AsyncOperation loadSceneAsyncOperation;
        [HideInInspector]
        public AsyncOperation unloadSceneAsyncOperation;

        /// <summary>
        /// Invoked at the end of every SwitchScene, after the caller's own callback and before the
        /// fade out.
        /// </summary>
        public UnityEvent onFinishSwitchScene;
        public bool autoLoadFirstScene;
        public SceneSO overrideFirstLoadScene;

        private void Awake()
        {
            I = this;
        }
        private void Start()
        {
            LoadFirstScene();
        }
        public void LoadFirstScene()
        {
            // Everything after the fade in runs inside the callback passed to DoFadeIn, so nothing
            // loads until that call runs it.
            CanvasFadeSceneManager.I.animFadeInOutUtility.DoFadeIn(0, () => 
            {
                if (autoLoadFirstScene)
                {
                    // Passing false turns off LoadSceneAsync's own fade, so it does not fade a
                    // second time over the fade already shown.
                    LoadSceneAsync(overrideFirstLoadScene, () =>
                    {
                        // Makes the loaded scene the active one, where Unity places newly created
                        // objects, before the screen is revealed.
                        SceneManager.SetActiveScene(SceneManager.GetSceneByName(overrideFirstLoadScene.nameText.stringText));
                        CanvasFadeSceneManager.I.animFadeInOutUtility.DoFadeOut(1);
                    }, false);
                }
                else
                {
                    CanvasFadeSceneManager.I.animFadeInOutUtility.DoFadeOut(1);
                }
            });
        }

        //restart
        public void RestartScene()
        {
            // Music is reset before the unload starts.
            AudioManager.I.ResetMusic();
            // Unloads and reloads only the active scene, so the scene that holds this object stays.
            var sceneName = SceneManager.GetActiveScene().name;
            // Loading waits for the unload callback, so CheckLoadSceneAsync then sees the scene as
            // not loaded and lets the reload through.
            UnloadSceneAsync(sceneName, () => LoadSceneAsync(sceneName, () => SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneName))));
        }

        //Switch Scene
        public void SwitchScene(SceneSO sceneToLoad, UnityAction onSceneLoadedAction = null, bool resetMusic = false, bool useLoadingScreen = true)
        {
            // Runs as a Unity coroutine, so it stops if this object is disabled or destroyed
            // partway through the switch.
            StartCoroutine(SwitchSceneCo());

            IEnumerator SwitchSceneCo()
            {
                _ = UIManager.I;

                if (useLoadingScreen)
                {
                    CanvasFadeSceneManager.I.animFadeInOutUtility.DoFadeIn(.5f);
                    // The wait uses real time and matches the 0.5 second fade, so it still passes
                    // when the time scale is zero.
                    yield return new WaitForSecondsRealtime(.5f);
                }


                // The old scene is captured before currentSceneSo is overwritten, because it can
                // only be unloaded once the new scene has finished loading.
                var prevScene = currentSceneSo;

                currentSceneSo = sceneToLoad;
                if (resetMusic)
                {
                    AudioManager.I.ResetMusic();
                }
                // The new scene loads before the old one unloads, so for a while both are loaded,
                // behind the fade when useLoadingScreen is true.
                // Each switch waits on its own operation, since another switch may replace or clear
                // the shared fields.
                var loadOperation = loadSceneAsyncOperationSwitchScene = SceneManager.LoadSceneAsync(sceneToLoad.name, LoadSceneMode.Additive);
                yield return new WaitUntil(() => loadOperation.isDone);
                print("Current active scene: " + currentSceneSo.nameText.stringText);

                if (prevScene != null)
                {
                    var unloadOperation = unloadSceneAsyncOperationSwitchScene = SceneManager.UnloadSceneAsync(prevScene.nameText.stringText);
                    yield return new WaitUntil(() => unloadOperation.isDone);
                }


                // After a short real-time pause the new scene becomes active, the callbacks run,
                // and unused assets are freed while the screen is still faded.
                yield return new WaitForSecondsRealtime(.2f);
                SceneManager.SetActiveScene(SceneManager.GetSceneByName(sceneToLoad.nameText.stringText));
                onSceneLoadedAction?.Invoke();
                onFinishSwitchScene?.Invoke();
                Resources.UnloadUnusedAssets();

                unloadSceneAsyncOperationSwitchScene = null;
                loadSceneAsyncOperationSwitchScene = null;

                if (useLoadingScreen)
                {
                    CanvasFadeSceneManager.I.animFadeInOutUtility.DoFadeOut(.5f);
                }
            }
        }


        //Load Scene
        public void LoadSceneAsync(SceneSO sceneName, UnityAction onSceneLoaded = null, bool useLoadIndicator = true)
        {
            // Forwards the ScriptableObject's own name as the scene name.
            LoadSceneAsync(sceneName.name, onSceneLoaded, useLoadIndicator);
        }
        public void LoadSceneAsync(string sceneName, UnityAction onSceneLoaded = null, bool useLoadIndicator = true)
        {
            // When the check fails nothing starts and onSceneLoaded is never invoked, so callers
            // that wait on it get no call.
            if (CheckLoadSceneAsync(sceneName))
            {
                // CancelWith ties the coroutine to this object, so it stops when the object is
                // destroyed.
                Timing.RunCoroutine(loadSceneCoroutine().CancelWith(gameObject));
            }

            IEnumerator<float> loadSceneCoroutine()
            {
                _ = UIManager.I;

                isLoadingSceneAsync = true;
                currentlyLoadingSceneName = sceneName;

                if (useLoadIndicator)
                {
                    CanvasFadeSceneManager.I.animFadeInOutUtility.DoFadeIn(.5f);
                    yield return Timing.WaitForSeconds(.5f);
                }


                loadSceneAsyncOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive);
                yield return Timing.WaitUntilDone(loadSceneAsyncOperation);
                loadSceneAsyncOperation = null;

                // The callback runs before the flags are cleared and before the fade out, so a
                // scene it makes active is still hidden.
                onSceneLoaded?.Invoke();

                isLoadingSceneAsync = false;
                currentlyLoadingSceneName = "";

                if (useLoadIndicator)
                {
                    CanvasFadeSceneManager.I.animFadeInOutUtility.DoFadeOut(.5f);
                    yield return Timing.WaitForSeconds(.5f);
                }
            }
        }
        /// <summary>
        /// Returns false when a load of the same name is under way or that scene is already loaded,
        /// and true otherwise; a load of a different name is not blocked.
        /// </summary>
        public bool CheckLoadSceneAsync(string sceneName)
        {
            if (isLoadingSceneAsync && currentlyLoadingSceneName == sceneName)
            {
                return false;
            }
            if (SceneManager.GetSceneByName(sceneName).isLoaded)
            {
                return false;
            }
            return true;
        }

        //Unload Scene
        public void UnloadSceneAsync(SceneSO sceneName, UnityAction onSceneUnloaded = null)
        {
            UnloadSceneAsync(sceneName.name, onSceneUnloaded);
        }
        public void UnloadSceneAsync(string sceneName, UnityAction onSceneUnloaded = null)
        {
            // A scene that is not loaded is skipped, and in that case onSceneUnloaded is not
            // invoked.
            if (!SceneManager.GetSceneByName(sceneName).isLoaded) { return; }
            Timing.RunCoroutine(unloadSceneCoroutine().CancelWith(gameObject));

            IEnumerator<float> unloadSceneCoroutine()
            {
                // Each unload overwrites the shared field, so when two unloads overlap the field
                // only holds the later one.
                unloadSceneAsyncOperation = SceneManager.UnloadSceneAsync(sceneName);
                yield return Timing.WaitUntilDone(unloadSceneAsyncOperation);
                unloadSceneAsyncOperation = null;

                onSceneUnloaded?.Invoke();
                // Frees assets that the unloaded scene was the last to reference.
                Resources.UnloadUnusedAssets();
            }
        }
    }

}
