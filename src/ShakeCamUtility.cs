/*
 * Forwards camera-shake requests to MainCamera, using the strength field when shaking on enable
 * and the argument, which defaults to 1, otherwise.
 */
using UnityEngine;

namespace CyneTro
{
    public class ShakeCamUtility : MonoBehaviour
    {
        public float strength = 1f;
        public bool shakeOnEnable;

        private void OnEnable()
        {
            if (shakeOnEnable)
                ShakeCam(strength);
        }

        public void ShakeCam(float strenght = 1f)
        {
            MainCamera.I.ShakeCam(strenght);
        }
    }
}
