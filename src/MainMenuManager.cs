/*
 * Publishes a static instance, set by the latest Awake, whose Play method raises
 * onFinishLoadGameplay for its listeners and then logs.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class MainMenuManager : MonoBehaviour
    {
        public static MainMenuManager Instance;
		public UnityEvent onFinishLoadGameplay;
        

        void Awake()
		{
			Instance = this;
        }

        public void OpenGameobjectWithLoading(GameObject objectToLoad, GameObject objectToUnload)
		{

        }

		public void Play() 
		{
			onFinishLoadGameplay?.Invoke();
			print("PLAY");
		}
    }
}
