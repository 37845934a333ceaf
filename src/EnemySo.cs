/*
 * Enemy asset: base HP, the EnemyController prefab to spawn, and its difficulty.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenuAttribute(menuName = "Character/Enemy So")]
    public class EnemySo : BaseSo
    {
        public long hp;
        public EnemyController enemyObj;
        public EnemyDifficultySo enemyDifficultySo;
    }
}
