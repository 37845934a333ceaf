/*
 * Moves the transform's local scale toward targetScale at speed units per second once DoChangeSize
 * sets the flag.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class ChangeSizeUtility : MonoBehaviour
    {
        public float speed;
        public Vector3 targetScale;
        public bool doChangeSize;

        public UnityEvent onReachTarget;

        public void DoChangeSize()
        {
            doChangeSize = true;
        }

        private void Update()
        {
            if (doChangeSize)
            {
                transform.localScale =
                    Vector3.MoveTowards(transform.localScale, targetScale, speed * Time.deltaTime);
                // MoveTowards lands exactly on the target, so this equality becomes true;
                // doChangeSize is not cleared, so the event is raised again on each later frame.
                if (transform.localScale - targetScale == Vector3.zero)
                    onReachTarget?.Invoke();
            }
        }
    }
}
