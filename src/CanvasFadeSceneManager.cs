using UnityEngine;

namespace CyneTro
{
    /// <summary>
    /// Holds the full-screen fade used for scene loading, reached through I.
    /// </summary>
    public class CanvasFadeSceneManager : MonoBehaviour
    {
        public static CanvasFadeSceneManager I;

        public AnimFadeInOutUtility animFadeInOutUtility;

        void Awake()
        {
            I = this;

            if (!animFadeInOutUtility)
            {
                animFadeInOutUtility = GetComponentInChildren<AnimFadeInOutUtility>();
            }
        }
    }
}
