/*
 * Forwards requests to switch, load and unload scenes to MySceneManager, with overloads that take
 * either a SceneSO asset or a scene name string.
 */
using UnityEngine;

namespace CyneTro
{
    public class SceneLoadUtility : MonoBehaviour
    {
        /// <summary>
        /// Unlike the load overloads, this request goes to SwitchScene rather than LoadSceneAsync.
        /// </summary>
        public void SwitchScene(SceneSO sceneName)
        {
            MySceneManager.I.SwitchScene(sceneName);
        }
        
        public void LoadScene(SceneSO scene)
        {
            MySceneManager.I.LoadSceneAsync(scene);
        }

        public void LoadScene(string sceneName)
        {
            MySceneManager.I.LoadSceneAsync(sceneName);
        }

        public void UnloadScene(string sceneName)
        {
            MySceneManager.I.UnloadSceneAsync(sceneName);
        }
        
        public void UnloadScene(SceneSO sceneName)
        {
            MySceneManager.I.UnloadSceneAsync(sceneName);
        }
    }
}
