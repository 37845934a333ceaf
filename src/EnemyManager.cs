/*
 * Singleton that holds the enemy and difficulty databases and looks up a difficulty asset by enemy
 * type.
 */
using System.Linq;
using UnityEngine;

namespace CyneTro
{
    public class EnemyManager : MonoBehaviour
    {
        public static EnemyManager I;

        public BaseDatabaseSo databaseEnemySo;
        public BaseDatabaseSo databaseEnemyDifficultySo;

        void Awake()
        {
            I = this;
        }

        public EnemyDifficultySo GetEnemyDifficultySo(EnemyType enemyType)
        {
            // Returns the first match in the dictionary's enumeration order. The foreach casts
            // every value, so an entry that is not an EnemyDifficultySo throws.
            foreach (EnemyDifficultySo item in databaseEnemyDifficultySo.baseItemList.Values)
            {
                if (item.enemyType == enemyType)
                {
                    return item;
                }
            }

            // With no match, falls back to the first entry. An empty database makes First throw
            // InvalidOperationException.
            return databaseEnemyDifficultySo.baseItemList.First().Value as EnemyDifficultySo;
        }
        
    }
}
