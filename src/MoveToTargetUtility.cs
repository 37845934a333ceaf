/*
 * Moves the transform toward target at movementSpeed units per second once StartMove is called.
 * When it comes within reachDistance, it raises both an inspector event and a callback registered
 * from code.
 */
using UnityEngine;
using UnityEngine.Events;

namespace CyneTro
{
    public class MoveToTargetUtility : MonoBehaviour
    {
        /// <summary>
        /// Stats
        /// </summary>
        
        public float movementSpeed;
        public Transform target;
        public bool doMove;

        public float reachDistance;

        public UnityEvent onReachTarget;
        /// <summary>
        /// Holds a single callback; RegisterOnReachTargetAction replaces it instead of adding to
        /// it.
        /// </summary>
        public UnityAction onReachTargetAction;

        public void RegisterOnReachTargetAction(UnityAction onReachTargetAction)
        {
            this.onReachTargetAction = onReachTargetAction;
        }

        public void StartMove()
        {
            doMove = true;
        }
        private void Update()
        {
            if (doMove && target)
            {
                // Move the object towards the target position at the specified speed
                transform.position = Vector3.MoveTowards(transform.position, target.position,
                    movementSpeed * Time.deltaTime);
                // The comparison is strict, so a reachDistance of 0 never triggers it. doMove
                // stays set, so both callbacks fire on every frame while the object is inside the
                // radius.
                if (Vector3.Distance(transform.position, target.position) < reachDistance)
                {
                    onReachTarget?.Invoke();
                    onReachTargetAction?.Invoke();
                }
            }
        }
    }
}
