/*
 * Difficulty tier asset: enemy type, theme colour, a respawn delay in seconds used by
 * EnemySpawner, and an HP multiplier.
 */
using UnityEngine;

namespace CyneTro
{
    [CreateAssetMenu(menuName = "Enemy Difficulty So")]
    public class EnemyDifficultySo : BaseSo
    {
        public EnemyType enemyType;
        public Color32 colorMood;
        public float respawnDelay;
        public float hpMultiplier = 1f;
    }
}
