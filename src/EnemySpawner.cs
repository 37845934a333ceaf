/*
 * Keeps one enemy alive at its spot within an area. AreaObj calls Init, which picks the area's
 * EnemySo for this spawner's difficulty, replaces anything under enemyParent with one instance,
 * and spawns it. On death the instance is hidden and removed from the area's active list. After
 * the difficulty's respawnDelay it is reset and shown again, reusing the same instance instead of
 * creating a new one.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using UnityEngine;
using Random = UnityEngine.Random;

namespace CyneTro
{
    public class EnemySpawner : MonoBehaviour
    {
        public Transform enemyParent;
        public ParticleSystem deadVfx;

        public EnemyDifficultySo enemyDifficultySo;

        public AreaObj areaObj;
        public AreaSo areaSo;
        public EnemyController enemyObj;
        public EnemySo enemySo;

        public void Init(AreaObj areaObj)
        {
            this.areaObj = areaObj;
            areaSo = areaObj.areaSo;
            // If no EnemySo in the area has this difficulty, the area's first enemy is used.
            enemySo = areaSo.GetEnemySo(enemyDifficultySo);
            // Clears leftover children so that repeated Init calls leave a single enemy.
            UtilityCode.DestroyChild(enemyParent);
            enemyObj = null;
            
            enemyObj = Instantiate(enemySo.enemyObj, enemyParent);
            enemyObj.transform.localPosition = Vector3.zero;
            enemyObj.transform.localEulerAngles = Vector3.zero;
            // Subscribed once per instance. Because the instance is reused across respawns,
            // OnEnemyDead is not added again.
            enemyObj.baseHealth.onDead.AddListener(OnEnemyDead);
            RespawnEnemy();
        }

        public void SetRandomRot()
        {
            if (enemyDifficultySo.enemyType == EnemyType.BOSS) //boss can't have random rot
            {
                return;
            }
            // The int overload of Random.Range excludes its max, so the yaw is a whole degree from
            // 0 to 359.
            enemyObj.transform.localEulerAngles = Vector3.up * Random.Range(0, 360);
        }
        
        public void RespawnEnemy()
        {
            // HP is restored before the object is shown again.
            enemyObj.baseHealth.ResetHp();
            enemyObj.gameObject.SetActive(true);
            SetRandomRot();
            // Paired with the Remove in OnEnemyDead, so the area list holds this enemy while it is
            // alive.
            areaObj.allActiveEnemies.Add(enemyObj);
        }

        public void OnEnemyDead()
        {
            deadVfx.Play();
            enemyObj.gameObject.SetActive(false);
            areaObj.allActiveEnemies.Remove(enemyObj);
            // MEC coroutine, which does not depend on this component staying enabled, only on it
            // not being destroyed.
            Timing.RunCoroutine(_RespawnEnemy());
        }

        IEnumerator<float> _RespawnEnemy()
        {
            yield return Timing.WaitForSeconds(enemyDifficultySo.respawnDelay);
            // The spawner may have been destroyed (scene unloaded) during the delay.
            if (this)
                RespawnEnemy();
        }
    }
}
