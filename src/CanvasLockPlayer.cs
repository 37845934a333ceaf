using UnityEngine;

namespace CyneTro
{
    /// <summary>
    /// Marks a canvas that locks the player while it is shown; it registers with UIManager on
    /// enable and leaves on disable. pauseTime also stops time while it is open.
    /// </summary>
    public class CanvasLockPlayer : MonoBehaviour
    {
        public bool pauseTime;

        void OnEnable()
        {
            if (UIManager.I)
            {
                UIManager.I.RegisterCanvasLockPlayer(this);
            }
        }

        void OnDisable()
        {
            if (UIManager.I)
            {
                UIManager.I.UnregisterCanvasLockPlayer(this);
            }
        }
    }
}
