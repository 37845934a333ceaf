/*
 * Keeps curEnemyTarget on the nearest active enemy in the player's current area. FindEnemy runs
 * every half second from Start, and also when the current target dies, through a listener on that
 * target's onDead event. The listener moves to each new target. StopFindEnemy removes it, stops
 * the polling and clears the target.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CyneTro {
    public class PlayerFindEnemy : MonoBehaviour
    {
        PlayerMovement playerMovement;
        public EnemyController curEnemyTarget;
        private void Awake() {
            playerMovement = GetComponent<PlayerMovement>();
        }

        void Start()
        {
            InvokeRepeating(nameof(FindEnemy), 0, 0.5f);
        }

        public void StopFindEnemy() {
            CancelInvoke(nameof(FindEnemy));
            if (curEnemyTarget)
            {
                curEnemyTarget.baseHealth.onDead.RemoveListener(FindEnemy);
                curEnemyTarget = null;
            }
        }
        public void FindEnemy() {
            // Unhooking the old target first stops an abandoned enemy from calling FindEnemy
            // later. The same enemy may be hooked again just below.
            if (curEnemyTarget != null)
            {
                curEnemyTarget.baseHealth.onDead.RemoveListener(FindEnemy);
            }
            curEnemyTarget = GetFindEnemy();
            if (curEnemyTarget != null)
            {
                curEnemyTarget.baseHealth.onDead.AddListener(FindEnemy);
            }
        }
        public EnemyController GetFindEnemy() {
            // With no current area there is nothing to search, and the target becomes null.
            if (AreaManager.I.curAreaobj) {

            return FindNearestEnemy(AreaManager.I.curAreaobj.allActiveEnemies);
            }
            return null;
        }

        public EnemyController FindNearestEnemy(List<EnemyController> listObjs) {
            EnemyController closestObject = null;
            // Any finite distance beats the starting value, so the first enemy is always taken and
            // an empty list returns null.
            var closestDistanceSqr = float.PositiveInfinity;
            var currentPosition = transform.position;
            
            foreach (EnemyController potentialTarget in listObjs) {

                print("For Loop " + transform.name);

                var directionToTarget = potentialTarget.transform.position - currentPosition;
                // Squared distances sort in the same order as real distances, so no square root is
                // needed: enemies 3 and 4 units away compare as 9 and 16.
                var dSqrToTarget = directionToTarget.sqrMagnitude;
                // Strict less-than keeps the earlier enemy when two are tied.
                if (dSqrToTarget < closestDistanceSqr) {
                    closestDistanceSqr = dSqrToTarget;
                    closestObject = (EnemyController) potentialTarget;
                }
            }
            return closestObject;
        }
    }

}
